/*
 * Presents the case's file-system tree next to two linked views, a list grid and a thumbnail
 * viewer. The tree starts at a single root node. The grid's columns begin with a checkbox column
 * followed by the columns generated for FileX.
 */
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 资源管理器
    /// </summary>
    public class ResourceManagerViewModel : TreeMulitiViewViewModelBase
    {
        /// <summary>
        /// The case goes to the base class, which supplies the Case used when the tree is built.
        /// </summary>
        public ResourceManagerViewModel(Case @case)
            : base(@case)
        {
        }

        /// <summary>
        /// The evidence tree from its root, and the file columns after the tick column.
        /// </summary>
        protected override void InitTreeViewItems()
        {
            // Wrapping the root in a one-item list makes the tree show exactly one top-level node.
            TreeViewItemsSource = new List<DFTreeNode> { Case.FileSystemTree };
            MultiViewColumnSource = CheckedColumns(typeof(FileX));
        }

        /// <summary>
        /// A tick column (CheckedCellTemplate) before the columns of the row type.
        /// </summary>
        internal static List<IGridViewColumn> CheckedColumns(System.Type rowType)
        {
            // The tick column binds to the Checked field, is 40 wide with an empty header and uses
            // the CheckedCellTemplate resource; it always comes first because the generated
            // columns are appended after it.
            var columns = new List<IGridViewColumn> { new GridViewColumn { FieldName = "Checked", Header = "", Width = 40, Type = GridViewColumnType.CheckBoxColumn, TemplateKey = "CheckedCellTemplate" } };
            columns.AddRange(DFGridViewHelper.GetColumns(rowType));
            return columns;
        }

        protected override void InitializeMultiViews()
        {
            MultiViews.Add(new MultiViewInfo { Label = Language.Get("LANGKEY_LieBiao_02836"), LinkedKey = ModuleLinkedToken.Device, ModuleKey = ModuleContainerToken.GridView, ViewType = typeof(ResourceManagerGridView) });
            // Unlike the list view, this view gets no label; both views are linked by the Device
            // key.
            MultiViews.Add(new MultiViewInfo { LinkedKey = ModuleLinkedToken.Device, ModuleKey = ModuleContainerToken.FileXThumbnialViewer, ViewType = typeof(FileXThumbnialViewer) });
        }

        public override void DeleteDatas()
        {

        }
    }
}
