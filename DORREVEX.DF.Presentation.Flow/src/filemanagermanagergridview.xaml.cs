/*
 * A WPF user control wraps a DevExpress grid of file entries, either MftFile or DFTreeNode rows,
 * and keeps it in step with an optional owner tree view and multi-view set by the host.
 * Double-clicking a directory row or pressing the bar's upward button moves the owner tree's
 * selection, and grid selection changes are pushed to the multi-view. Checkbox clicks set check
 * state through DFTreeNodeLogic, optionally across the selected rows, then refresh the grid, the
 * tree and the bar. A refresh message arriving through the MvvmLight Messenger re-renders the grid
 * and bar counts, and toggling all checks sends a tree-refresh message. While an owner is null,
 * the handlers that need it do nothing.
 */
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class FileAccessAnalysisManagerGridView : BaseUserControl, IViewControl, IView
	{
		/// <summary>
		/// Empties the backing lists in place rather than replacing ItemsSource, so any other view
		/// holding the same list instance also sees it empty. The grid source is tried as a
		/// DFTreeNode list first and then as an MftFile list.
		/// </summary>
		public override void DeleteDatas()
		{
			try
			{
				if (gridView.ItemsSource != null)
				{
					List<DFTreeNode> nodes = gridView.ItemsSource as List<DFTreeNode>;
					if (nodes != null)
					{
						nodes.Clear();
					}
					else
					{
						List<MftFile> files = gridView.ItemsSource as List<MftFile>;
						if (files != null)
						{
							files.Clear();
						}
					}
				}
				// The owner sources are cast with as and cleared directly, so a source of another
				// type gives null and the Clear call throws; the catch below swallows that and the
				// final Refresh is skipped.
				if (OwnerTreeView != null && OwnerTreeView.ItemsSource != null)
				{
					(OwnerTreeView.ItemsSource as List<MftFile>).Clear();
				}
				if (OwnerMultiView != null && OwnerMultiView.ItemsSource != null)
				{
					(OwnerMultiView.ItemsSource as List<MftFile>).Clear();
				}
				this.gridView.Refresh();
			}
			catch (global::System.Exception)
			{
			}
		}

		public FileAccessAnalysisManagerGridView()
		{
			this.InitializeComponent();
			// Every live instance registers itself, so one refresh message reaches every grid of
			// this type.
			Messenger.Default.Register<FileAccessAnalysisRefreshGridViewMessage>(this, _DoFileAccessAnalysisRefreshGridViewMessage);
		}

		private void _DoFileAccessAnalysisRefreshGridViewMessage(FileAccessAnalysisRefreshGridViewMessage message)
		{
			// The refresh, the checked-state update and the count update run together in one
			// queued delegate, in that order, so the bar reads the current items source.
			ControlExtension.BeginInvokeEx(delegate()
			{
				this.gridView.Refresh();
				this.gridBar.UpdateChecked();
				this.gridBar.UpdateItemsSouceCount(this.gridBar.GridView.ItemsSource);
			});
		}

		private Case _Case;

		public Case Case
		{
			get
			{
				return this._Case;
			}
			set
			{
				this._Case = value;
			}
		}

		private bool _IsDistinct;

		public bool IsDistinct
		{
			get
			{
				return this._IsDistinct;
			}
			set
			{
				this._IsDistinct = value;
			}
		}

		/// <summary>
		/// Upward navigation reads this value, and only when it is a DFTreeNode with a parent.
		/// </summary>
		private object _ItemsSourceOwner;

		public object ItemsSourceOwner
		{
			get
			{
				return this._ItemsSourceOwner;
			}
			set
			{
				this._ItemsSourceOwner = value;
			}
		}

		private TreeView _OwnerTreeView;

		public TreeView OwnerTreeView
		{
			get
			{
				return this._OwnerTreeView;
			}
			set
			{
				this._OwnerTreeView = value;
			}
		}

		public IEnumerable ItemsSource
		{
			get
			{
				return (IEnumerable)base.GetValue(FileAccessAnalysisManagerGridView.ItemsSourceProperty);
			}
			set
			{
				base.SetValue(FileAccessAnalysisManagerGridView.ItemsSourceProperty, value);
			}
		}

		public IEnumerable<IGridViewColumn> ColumnsSource
		{
			get
			{
				return (IEnumerable<IGridViewColumn>)base.GetValue(FileAccessAnalysisManagerGridView.ColumnsSourceProperty);
			}
			set
			{
				base.SetValue(FileAccessAnalysisManagerGridView.ColumnsSourceProperty, value);
			}
		}

		private MultiView _OwnerMultiView;

		public MultiView OwnerMultiView
		{
			get
			{
				return this._OwnerMultiView;
			}
			set
			{
				this._OwnerMultiView = value;
			}
		}

		private string _OwnerModuleToken;

		public string OwnerModuleToken
		{
			get
			{
				return this._OwnerModuleToken;
			}
			set
			{
				this._OwnerModuleToken = value;
			}
		}

		public void SetSyncSelected(object obj)
		{
			this.gridView.SelectedItem = obj;
		}

		private void gridBar_OnUpwardClick(object sender, EventArgs e)
		{
			// Selecting the parent in the tree is left to the tree; this grid is not repopulated
			// here.
			if (this.OwnerTreeView != null)
			{
				DFTreeNode ownerNode = this.ItemsSourceOwner as DFTreeNode;
				if (ownerNode != null && ownerNode.Parent != null)
				{
					this.OwnerTreeView.SetSelectedValue(ownerNode.Parent);
				}
			}
		}

		/// <summary>
		/// Sends an empty message so the tree can redraw after the bar changes every row's check
		/// state.
		/// </summary>
		private void gridBar_OnAllCheckdChanged(object sender, EventArgs e)
		{
			FileAccessAnalysisRefreshTreeMessage message = new FileAccessAnalysisRefreshTreeMessage
			{
			};
			Messenger.Default.Send<FileAccessAnalysisRefreshTreeMessage>(message);
		}

		/// <summary>
		/// Only non-file MftFile rows, that is directories, are passed to the tree; files and
		/// DFTreeNode rows give nothing to select.
		/// </summary>
		private void gridView_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			if (this.OwnerTreeView == null)
			{
				return;
			}
			MftFile data = this.gridView.GetSelectedValue() as MftFile;
			if (data != null && !data.IsFile)
			{
				this.OwnerTreeView.SetSelectedValue(data);
			}
		}

		private void GridView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
		{
			if (this.OwnerMultiView != null)
			{
				this.OwnerMultiView.SetSyncSelected(e.NewItem);
			}
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			// The click comes from a checkbox inside a grid cell, whose DataContext is the cell's
			// EditGridCellData and whose row is the node.
			CheckBox checkBox = e.Source as CheckBox;
			DFTreeNode clickedNode = ((EditGridCellData)checkBox.DataContext).RowData.Row as DFTreeNode;
			DFTreeNodeLogic.Single.SetChecked(clickedNode, checkBox.IsChecked.Value);
			// Shift spreads both checking and unchecking to the other selected rows, while Ctrl
			// spreads only checking. For example, with three rows selected, Shift-unchecking one
			// unchecks all three, but Ctrl-unchecking one unchecks only that one.
			if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
			{
				foreach (object item in this.gridView.SelectedItems)
				{
					DFTreeNode selectedNode = item as DFTreeNode;
					if (selectedNode != clickedNode)
					{
						DFTreeNodeLogic.Single.SetChecked(selectedNode, checkBox.IsChecked.Value);
					}
				}
			}
			else if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && checkBox.IsChecked.Value)
			{
				foreach (object item in this.gridView.SelectedItems)
				{
					DFTreeNode selectedNode = item as DFTreeNode;
					if (selectedNode != clickedNode)
					{
						DFTreeNodeLogic.Single.SetChecked(selectedNode, checkBox.IsChecked.Value);
					}
				}
			}
			// The grid and tree are redrawn before the bar recounts checks, so all three show the
			// new state.
			this.gridView.Refresh();
			if (this.OwnerTreeView != null)
			{
				this.OwnerTreeView.Refresh();
			}
			this.gridBar.UpdateChecked();
		}

		/// <summary>
		/// Both dependency properties default to null until a binding or the host sets them.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(FileAccessAnalysisManagerGridView), new UIPropertyMetadata(null));

		public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(FileAccessAnalysisManagerGridView), new UIPropertyMetadata(null));
	}
}
