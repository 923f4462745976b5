using System.Collections.Generic;
using GalaSoft.MvvmLight;
using System.Utility;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileEncryptManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>The encrypted files as a list (tick column, file columns) and as thumbnails.</summary>
        protected override void InitializeMultiViews()
        {
            var columns = new List<IGridViewColumn> { new GridViewColumn { FieldName = "Checked", Header = "", Width = 40, Type = GridViewColumnType.CheckBoxColumn, TemplateKey = "CheckedCellTemplate" } };
            columns.AddRange(DFGridViewHelper.GetColumns(typeof(FileX)));
            MultiViewColumnSource = columns;
            MultiViews.Add(new MultiViewInfo { Label = ModuleLinkedToken.FileEncryptFileAnalysis, LinkedKey = ModuleLinkedToken.FileEncryptFileAnalysis, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(ResourceManagerGridViewEx) });
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.FileEncryptFileAnalysis, ModuleKey = ModuleContainerToken.FileXThumbnialViewer, ViewType = typeof(FileXThumbnialViewer) });
        }

        public override void OnActivate()
        {
            // Rebinds on every activation, so the panel picks up the case's current encrypted
            // files; assumes Case is set beforehand.
            MultiViewItemsSource = Case.EncryptFiles;
        }
    }
}
