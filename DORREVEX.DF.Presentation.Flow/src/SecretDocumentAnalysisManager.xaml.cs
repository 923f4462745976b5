/*
 * A WPF control that shows a tree of nodes for a Case beside a grid whose columns and rows follow
 * the selected tree node. Selecting a node, or clicking the stack panel, rebuilds the grid through
 * the view model. For a final node, its children are shown as SecretFile rows with columns taken
 * from that type. For any other node, its children are shown with a checkbox column and a name
 * column. Ticking a row's checkbox updates the node through DFTreeNodeLogic, refreshes the tree
 * and broadcasts a grid-refresh message, while an incoming tree-refresh message just redraws the
 * tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.Flow.ReportExport;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using System.Collections.Generic;
using System.Wpf.Control;
using DORREVEX.Presentation.Core;
using GridViewColumn = DORREVEX.XDD.Control.GridViewColumn;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SecretDocumentAnalysisManager: BaseUserControl, IView
    {
        public SecretDocumentAnalysisManager()
        {
            InitializeComponent();
            // Registration is keyed on this instance, so any sender of this message makes this
            // control's tree redraw.
            Messenger.Default.Register<SecretDocumentAnalysisRefreshTreeMessage>(this, _DoSecretDocumentAnalysisRefreshTreeMessage);
        }

        private void _DoSecretDocumentAnalysisRefreshTreeMessage(SecretDocumentAnalysisRefreshTreeMessage message)
        {
            treeMulitiView.GetTreeView().Refresh();
        }

        public override void DeleteDatas()
        {
            // Only the multi view's selection is cleared; the tree and Case are left unchanged.
            MultiView view = treeMulitiView.GetMultiView();
            if (null != view) { view.CurrentSelectedValue = null; }
        }

        private Case _Case;
        public Case Case
        {
            get { return _Case; }

            set {

                // The case is kept here and also handed to the tree view, so both work from the
                // same object.
                this._Case = value;
                this.treeMulitiView.Case = value;
            }
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = e.Source as CheckBox;

            // The checkbox's data context is the grid cell, and that cell's row object is the tree
            // node the checkbox belongs to.
            var data = (((checkBox.DataContext as DevExpress.Xpf.Grid.EditGridCellData).RowData).Row as DFTreeNode);
            DFTreeNodeLogic.Single.SetChecked(data, checkBox.IsChecked.Value);

            // The tree is redrawn so it shows the checked state just set on the node.
            treeMulitiView.GetTreeView().Refresh();

            SecretDocumentAnalysisRefreshGridViewMessage message = new SecretDocumentAnalysisRefreshGridViewMessage();
            Messenger.Default.Send(message);

        }

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            var data = ((DevExpress.Xpf.Grid.CurrentItemChangedEventArgs)e).NewItem as DFTreeNode;

            var viewModel = ControlExtension.GetViewModel<SecretDocumentAnalysisManagerViewModel>(this);
            // With no selected node, only the rows are cleared and the previous columns stay.
            if (null == data)
            {
                viewModel.MultiViewItemsSource = null;
                return;
            }

            // A final node's children are expected to be SecretFile instances, because the cast
            // below throws for any other type.
            if (data.IsFinal)
            {
                 List<IGridViewColumn> gridViewColumns = new List<IGridViewColumn>();

                // The first column uses the checkbox template, with the same width of 94 as in the
                // non-final branch.
                gridViewColumns.Add(new GridViewColumn() { Header = "", Width = 94,IsDynamic = true, Type = GridViewColumnType.String, TemplateKey = "checked_data_template",IsDistinct=false});
                 gridViewColumns.AddRange(DFGridViewHelper.GetColumns(typeof(SecretFile)));
                viewModel.MultiViewColumnSource = gridViewColumns;

                var secretFiles = new List<SecretFile>();

                foreach (var node in data.Nodes)
                {
                    SecretFile secretFile = (SecretFile)node;
                    secretFiles.Add(secretFile);
                }
                viewModel.MultiViewItemsSource = secretFiles;
            }
            else
            {
                #region name colunm
                // A non-final node shows only the checkbox column plus a localized name column
                // bound to NodeText.
                List<IGridViewColumn> gridViewColumns = new List<IGridViewColumn>();

                gridViewColumns.Add(new GridViewColumn() { Header = "", Width = 94, IsDynamic = true, Type = GridViewColumnType.String, TemplateKey = "checked_data_template",IsDistinct=false });
                gridViewColumns.Add(new GridViewColumn()
                {
                    Header = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_WenJianMingCheng_03689"),
                    Width = 200,
                    IsDynamic = true,
                    Type = GridViewColumnType.String,
                    FieldName = "NodeText",
                    TemplateKey = "default_data_template",
                    IsDistinct = true
                });
                #endregion
                viewModel.MultiViewColumnSource = gridViewColumns;

                // The node's own child collection is handed to the view model directly, without
                // being copied into a new list.
                viewModel.MultiViewItemsSource = data.Nodes;
            }
        }

        private void secretDocumentAnalysisReport_click(object sender, RoutedEventArgs e)
        {
            // The report covers the case's SecretSearchResultTree, with a localized title and a
            // fixed English name.
            ReportExportUtils.ExportReport(Case, Case.SecretSearchResultTree, DORREVEX.DF.FoundationService.Localization.Language.Get("LALPYOW_TwiXfIweXxrwRjcQfJgzYca_53183"), "Secret File Analysis Report");
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The selection handler is called again with the tree's current item, so the grid is
            // rebuilt even when the selection has not changed.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs(null, null, treeMulitiView.SelectedItem));
        }
    }
}
