/*
 * Tells a DevExpress grid's tree view which children a row has. A DFTreeNode yields its Nodes
 * collection, and any other item yields null, meaning no children.
 */
using System.Collections.Generic;
using DORREVEX.DF.Domain;
using System.Runtime.CompilerServices;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 结构树的文件系统过滤选择器
    /// </summary>
    public class DFTreeNodeChildNodesSelector : DevExpress.Xpf.Grid.IChildNodesSelector
    {
        /// <summary>
        ///  过滤文件系统
        /// </summary>
        public bool IsFilterFinalNode { get; set; }

        public DFTreeNodeChildNodesSelector()
        {
        }

        #region IChildNodesSelector 成员
        public System.Collections.IEnumerable SelectChildren(object item)
        {
         
            if (item is DFTreeNode)
            {
              
                DFTreeNode treeNode = (DFTreeNode)item;

                // When IsFilterFinalNode is set, a node marked IsFinal reports no children, so the
                // tree stops expanding at that node.
                if (this.IsFilterFinalNode && treeNode.IsFinal)
                    return null;

                // The node's own Nodes collection is returned by reference, not copied.
                return ((DFTreeNode)item).Nodes;

    
            }
            else
                return null;
        }
        #endregion
    }
}
