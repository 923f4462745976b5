/*
 * Each time the view is activated, the case's video time analysis results become the tree
 * multi-view's items.
 */
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    public class VideoTimeManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// 添加数据的方法，必须被子类重载
        /// </summary>
        public override void OnActivate()
        {
            this.MultiViewItemsSource = this.Case.VideoTimeAnalysisResult;
        }
    }
}
