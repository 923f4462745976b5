/*
 * Supplies child rows for a DevExpress tree, where a DeviceInfo's Items become its children only
 * while IsShowPartition is set, and every other item is treated as a leaf.
 */
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 设备树子项选择器
    /// </summary>
    public class DeviceInfoChildNodesSelector : IChildNodesSelector
    {
        /// <summary>
        /// 是否显示分区
        /// </summary>
        public bool IsShowPartition { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceInfoChildNodesSelector()
        {
            // Children are shown by default, so the tree expands devices unless a caller turns the
            // flag off.
            IsShowPartition = true;
        }

        /// <summary>
        /// 子项选择逻辑
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public IEnumerable SelectChildren(object item)
        {
            // Returning null tells the grid the item has no children, so clearing the flag
            // collapses every DeviceInfo into a single row.
            if (item is DeviceInfo && IsShowPartition)
            {
                return (item as DeviceInfo).Items;
            }
            return null;
        }
    }
}
