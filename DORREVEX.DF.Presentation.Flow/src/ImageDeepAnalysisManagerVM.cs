/*
 * On activation, sets the multi-view items to the case's image deep analysis results, replacing
 * any earlier source.
 */
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ImageDeepAnalysisManagerVM : TreeMulitiViewViewModelBase
    {
        public override void OnActivate()
        {
            MultiViewItemsSource = Case.ImageDeepAnalysisResult;
        }
    }
}
