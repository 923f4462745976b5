/*
 * View model that shows the encrypted files of the current case in two views: a grid with the
 * checkable FileX columns, and thumbnails. InitializeMultiViews registers both views, and
 * OnActivate supplies their items.
 */
using GalaSoft.MvvmLight;
using System.Utility;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileEncryptManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// The encrypted files as a list (tick column, file columns) and as thumbnails.
        /// </summary>
        protected override void InitializeMultiViews()
        {
            MultiViewColumnSource = ResourceManagerViewModel.CheckedColumns(typeof(FileX));
            MultiViews.Add(new MultiViewInfo { Label = ModuleLinkedToken.FileEncryptFileAnalysis, LinkedKey = ModuleLinkedToken.FileEncryptFileAnalysis, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(ResourceManagerGridViewEx) });
            // Shares the grid entry's LinkedKey but sets no Label.
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.FileEncryptFileAnalysis, ModuleKey = ModuleContainerToken.FileXThumbnialViewer, ViewType = typeof(FileXThumbnialViewer) });
        }

        public override void OnActivate()
        {
            // Reassigned on each activation, so the views show the current case's list.
            MultiViewItemsSource = Case.EncryptFiles;
        }
    }
}
