/*
 * Clears and binds data for the video time analysis view. DeleteDatas empties the multi-view's
 * owner tree and clears its current selection, skipping each step whose object is missing. Setting
 * Case stores the case and passes it on to MultiView.
 */
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 视频时间分析交互逻辑
    /// </summary>
    public partial class VideoTimeAnalysisManager : BaseUserControl, IView
    {
        /// <summary>
        /// 删除视频时间分析数据
        /// </summary>
        public override void DeleteDatas()
        {
            if (null != MultiView)
            {
                if (null != MultiView.OwnerTreeView)
                    MultiView.OwnerTreeView.ClearTreeView();
                // The selection is cleared even when there is no owner tree.
                MultiView.CurrentSelectedValue = null;
            }
        }

        /// <summary>
        /// 设置绑定数据源
        /// </summary>
        private Case _Case;
        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // MultiView is used here without a null check, so it must exist before Case is
                // assigned.
                MultiView.Case = value;
            }
        }
    }
}
