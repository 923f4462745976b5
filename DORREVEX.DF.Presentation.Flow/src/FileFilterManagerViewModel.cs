/*
 * Fills the base tree multi-view's item list with the case's FileFilterResult each time the view
 * model is activated; Case must already be set.
 */
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileFilterManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// 激活关键字文件管理树关联的多项内容视图对象列表
        /// </summary>
        public override void OnActivate()
        {
            MultiViewItemsSource = Case.FileFilterResult;
        }
    }
}
