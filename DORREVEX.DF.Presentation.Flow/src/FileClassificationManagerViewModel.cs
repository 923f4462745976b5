/*
 * Each activation gives the inherited tree view the case's classification files as its items
 * source.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.DF.Presentation.ViewControl;
    using DORREVEX.XDD.Control;



    public class FileClassificationManagerViewModel : TreeMulitiViewViewModelBase
    {
        public override void OnActivate()
        {
            this.TreeViewItemsSource = this.Case.ClassificationFiles;
        }
    }
}
