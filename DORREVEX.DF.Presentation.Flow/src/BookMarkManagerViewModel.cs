/*
 * Registers two views of the bookmark module with the multi-view base. One is a report backed by
 * BookMarkReport in the Report container, the other a table backed by BookMarkTable in the
 * GridView container. Both share the BookMark link token.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using DORREVEX.DF.DeviceService;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.DF.Presentation.ViewControl;
    using DORREVEX.XDD.Control;
    using DORREVEX.XDD.ForensicService;

    public partial class BookMarkManagerViewModel : TreeMulitiViewViewModelBase
    {
        protected override void InitializeMultiViews()
        {
            base.MultiViews.Add(new MultiViewInfo
            {
                Label = Language.Get("LANGKEY_BaoGao_03380"),
                ModuleKey = ModuleContainerToken.Report,
                LinkedKey = ModuleLinkedToken.BookMark,
                ViewType = typeof(BookMarkReport)
            });
            base.MultiViews.Add(new MultiViewInfo
            {
                Label = Language.Get("LANGKEY_GeShi_00358"),
                ModuleKey = ModuleContainerToken.GridView,
                LinkedKey = ModuleLinkedToken.BookMark,
                ViewType = typeof(BookMarkTable)
            });
            // Called after both Adds, so the base works with the list already holding both views.
            base.InitializeMultiViews();
        }
    }
}
