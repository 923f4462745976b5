/*
 * Code-behind for a view that pairs a tree (treeMulitiView) with a grid of MftFile entries.
 * Ticking a grid row's checkbox updates that node's checked state, refreshes the tree and
 * broadcasts a grid-refresh message. A refresh-tree message received through the default Messenger
 * also refreshes the tree. Selecting a tree node, or releasing the left mouse button on the stack
 * panel, loads the node's children into the view model's MultiViewItemsSource. The case assigned
 * to this view is also given to the tree, and the export button runs the MFT export logic with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Documents;
using System.Collections;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using DORREVEX.XDD.ForensicService;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// FileAccessAnalysisManager.xaml 的交互逻辑
    /// </summary>
    public partial class FileAccessAnalysisManager : BaseUserControl, IView
    {
        public FileAccessAnalysisManager()
        {
            InitializeComponent();
            // Registering this view as the recipient lets refresh-tree messages sent from other
            // views reach _DoFileAccessAnalysisRefreshTreeMessage.
            Messenger.Default.Register<FileAccessAnalysisRefreshTreeMessage>(this, _DoFileAccessAnalysisRefreshTreeMessage);
        }

        public override void DeleteDatas() { 
        
        }

        private void _DoFileAccessAnalysisRefreshTreeMessage(FileAccessAnalysisRefreshTreeMessage message)
        {
            this.treeMulitiView.GetTreeView().Refresh();
        }

        Case _Case;

        public Case Case
        {
            get { return _Case; }
            set { _Case = value;
                // The setter passes the case on to the tree view so that both work on the same
                // case.
                this.treeMulitiView.Case = value;
            }
        }

        private void cbSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = e.Source as CheckBox;
            // The checkbox sits inside a grid cell, so its DFTreeNode is reached through the
            // cell's EditGridCellData row.
            DFTreeNode node = ((cb.DataContext as EditGridCellData).RowData.Row as DFTreeNode);

            // IsChecked.Value assumes the checkbox has two states; a null state would throw here.
            DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.Value);

            treeMulitiView.GetTreeView().Refresh();

            // After the tree is refreshed, a message is broadcast so that grid views listening for
            // it reload and show the new checked state.
            FileAccessAnalysisRefreshGridViewMessage message = new FileAccessAnalysisRefreshGridViewMessage();
            Messenger.Default.Send<FileAccessAnalysisRefreshGridViewMessage>(message);
        }

        private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            MftFile selectedFile = e.NewItem as MftFile;
            if (selectedFile == null)
            {
                return;
            }
            // A node with no children returns early and leaves the grid showing whatever it had
            // before, instead of clearing it.
            if (selectedFile.Nodes.Count == 0)
            {
                return;
            }
            FileAccessAnalysisManagerViewModel viewModel = this.GetViewModel<FileAccessAnalysisManagerViewModel>();

            // The children are copied into a new list, so the view model receives a fresh
            // reference rather than the node's own Nodes collection.
            List<MftFile> source = new List<MftFile>();
            foreach (MftFile item in selectedFile.Nodes)
            {
                source.Add(item);
            }
            viewModel.MultiViewItemsSource = source;
        }

        private void MftExport_Click(object sender, RoutedEventArgs e)
        {
            (MFTExportLogic.Single as FlowLogicBase).Execute(this.Case, this, new InvokeArgs());
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The selection handler is run again with the current selection as NewItem, so
            // clicking a node that is already selected reloads the grid.
            this.treeMulitiView_OnTreeViewSelectedChanged(sender, new DevExpress.Xpf.Grid.SelectedItemChangedEventArgs(null, null, this.treeMulitiView.SelectedItem));

        }


    }

    public class FileAccessAnalysisManagerChildNodesSelector : IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            // Only non-file entries become tree children; files appear only in the grid. An item
            // that is not an MftFile (the module node shown before a parse) has none.
            return (item as MftFile)?.Nodes.Where(f => !(f as MftFile).IsFile);
        }
    }
}
