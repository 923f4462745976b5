/*
 * Sets up a tree-and-grid screen for file access records. At first it shows one tree entry and one
 * grid view that share a module key. When a parsed MFT root exists, activation replaces both the
 * tree and the columns.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.ForensicService;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileAccessAnalysisManagerViewModel : TreeMulitiViewViewModelBase
    {
        protected override void InitTreeViewItems()
        {
            TreeViewItemsSource = new MultiViewInfo[]
            {
                new MultiViewInfo()
                {
                    // The grid view registered in InitializeMultiViews uses this key as its
                    // LinkedKey, which ties that grid to this tree entry.
                    ModuleKey = ModuleLinkedToken.FileAccessAnalysis,
                    Label = Language.Get("LANGKEY_WenJianFangWenCaiJi_03522"),
                }
            };
            Form.Columns = new GridViewColumnBase[] {
                new GridViewColumn()
                {
                    Width = 100,
                    IsDynamic = true,
                    TemplateKey = "RecordFullPath"
                }
            };
            // The form loads FileAccessRecord entities, and its single dynamic column renders each
            // one through the RecordFullPath template.
            Form.Condition.EntityType = typeof(FileAccessRecord);
        }

        protected override void InitializeMultiViews()
        {
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.FileAccessAnalysis, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(FileAccessAnalysisManagerGridView) });
        }

        /// <summary>
        /// Once the MFT is parsed the tree shows its folders and the grid the entries of the selected one.
        /// </summary>
        public override void OnActivate()
        {
            // If the tree is null or not an MftFile, the check fails and the entry and columns
            // from InitTreeViewItems stay in place.
            if (Case.MftTree is MftFile)
            {
                TreeViewItemsSource = new List<MftFile> { (MftFile)Case.MftTree };
                MultiViewColumnSource = ResourceManagerViewModel.CheckedColumns(typeof(MftFile));
            }
        }
    }
}
