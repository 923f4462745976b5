/*
 * Shows a case's timeline tree beside a grid and fills the grid from the node selected in the tree
 * or picked by a row's file or trace radio button. A TimeLineRefreshMessage sent through the MVVM
 * Light messenger rebinds the tree to the case's timeline nodes and empties the grid. Each
 * selection or click first clears the file and trace flags across the case tree, then fills the
 * grid: final nodes show their direct children, while other non-root nodes are walked on a
 * thread-pool thread and the matching entries are passed back to the UI thread. The Case property
 * must be set before any selection or click.
 */
using DevExpress.Xpf.Core;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;



namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// TimeLineManager.xaml 的交互逻辑
    /// </summary>
    public partial class TimeLineManager : UserControl, IView
	{
		void _DoTimeLineRefreshMessage(TimeLineRefreshMessage message)
		{
			// The tree is read from the view model's Case, not from this control's Case property.
			var viewModel = this.GetViewModel<TimeLineManagerViewModel>();
			viewModel.TreeViewItemsSource = viewModel.Case.TimeLineTree.Nodes;
            tree.Refresh();
            tree.ExpandAll();
			// Emptying the grid keeps rows of a previously selected node from staying on screen.
			grid.ItemsSource = null;
		}

        private Case _Case = null;
        public Case Case 
        {
            get { return _Case; }
            set { _Case = value; }
        }

        public TimeLineManager()
        {
            InitializeComponent();
            Messenger.Default.Register<TimeLineRefreshMessage>(this, _DoTimeLineRefreshMessage);
        }

        private void tree_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {

            // If the new item is not a TimeLineData, data is null and _SetGridItems returns
            // without touching the grid.
            TimeLineData data = ((CurrentItemChangedEventArgs)e).NewItem as TimeLineData;
            _ClearChecked();
            _SetGridItems(data);
            // Resets the filter radio to none, matching the unfiltered call above.
            rbNone.IsChecked = true;
        }

        /// <summary>
        /// isFileX null shows every entry, true only FileX entries, false everything except FileX
        /// entries.
        /// </summary>
        private void _SetGridItems(TimeLineData data, bool? isFileX = null)
        {
            if (data == null) return;
            if (data.IsFinal)
            {
                
                // Final nodes list only their direct children, each cast to TimeLineData.
                if(!isFileX.HasValue)
				grid.ItemsSource = data.Nodes;
                else
                    if(isFileX==true)
                        grid.ItemsSource = data.Nodes.Where(p => ((TimeLineData)p).Type == TimeLineTypeToken.FileX).ToList();
                    else
                        grid.ItemsSource = data.Nodes.Where(p => ((TimeLineData)p).Type != TimeLineTypeToken.FileX).ToList();
                return;
            }
            // A node without a parent leaves the grid as it was.
            if (data.Parent == null)
            {
                return;
            }
            loading.IsShow = true;
            System.Threading.ThreadPool.QueueUserWorkItem(
                (o) =>
                {
                    List<TimeLineData> list = new List<TimeLineData>();
                    // The walk never adds TimeLine_TreeNode entries, so only leaf-type data
                    // reaches the grid.
                    DFTreeNodeLogic.Single.Traversal(data, n =>
                        {
                            TimeLineData tld = n as TimeLineData;
                            if (isFileX.HasValue && isFileX == false)
                            {
                                if (tld.Type != TimeLineTypeToken.FileX && tld.Type != TimeLineTypeToken.TimeLine_TreeNode)
                                    list.Add(tld);

                            }
                            else if ((isFileX.HasValue && isFileX == true))
                            {
                                // Keeps only FileX entries.
                                if (tld.Type == TimeLineTypeToken.FileX && tld.Type != TimeLineTypeToken.TimeLine_TreeNode)
                                    list.Add(tld);
                            }
                            else if (!isFileX.HasValue)
                            {
                                if (tld.Type != TimeLineTypeToken.TimeLine_TreeNode)
                                    list.Add(tld);
                            }
                        });
                    // The list is built off the UI thread, so the grid and the loading indicator
                    // are updated through BeginInvokeEx.
                    this.BeginInvokeEx(() =>
                        {
                            grid.ItemsSource = list;
                            loading.IsShow = false;
                        });
                });
        }

        private void rb_File_Click(object sender, RoutedEventArgs e)
        {
            // The clicked row's data comes from the grid cell bound to the button's DataContext.
            var rb = e.Source as System.Windows.Controls.RadioButton;
            TimeLineData data = ((EditGridCellData)rb.DataContext).RowData.Row as TimeLineData;
            _ClearChecked();
            // Set after clearing so that only this row shows as checked.
            data.IsFileChecked = true;
            _SetGridItems(data, true);
        }
        private void rb_Trace_Click(object sender, RoutedEventArgs e)
        {
            var rb = e.Source as System.Windows.Controls.RadioButton;
            TimeLineData data = ((EditGridCellData)rb.DataContext).RowData.Row as TimeLineData;
            _ClearChecked();
            data.IsTraceChecked = true;
            _SetGridItems(data, false);
        }

        private void _ClearChecked()
        {
            // Clears both flags on the tree's nodes, using each node's Nodes as its children.
            Case.TimeLineTree.SetValueEx<TimeLineData>(p => p.Nodes.Cast<TimeLineData>(), q =>
            {
                q.IsFileChecked = false;
                q.IsTraceChecked = false;

            });
        }

    }
    public class TimeLineRefreshMessage { }
}
