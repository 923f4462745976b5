/*
 * Shows a case's file-system tree next to a grid of the selected node's items, and links both to
 * the rest of the application through MvvmLight Messenger messages registered in the constructor.
 * When a tree node is selected, its children (or a flattened list) go to the view model's
 * MultiViewItemsSource, and a FileViewerMessage describes the file for the viewer. Check and
 * flatten clicks run ResourceManagerLogic.Single work on a background task, then refresh the tree
 * on the UI dispatcher. The flattened root (CurrentFlatFileX) and its list (FlatItemsSource) live
 * in that shared singleton, so selection and flatten handlers depend on each other's state.
 * Context-menu handlers pack the selected or checked nodes into InvokeArgs for logic singletons,
 * or raise the mirror and add-device events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Messages;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.ExternalCore;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Utility;
using DORREVEX.DF.DeviceService;

namespace DORREVEX.DF.Presentation.Flow
{
	/// <summary>
	/// ResourceManager.xaml 的交互逻辑
	/// </summary>
	public partial class ResourceManager : BaseUserControl, IView
	{
		#region private field

		/// <summary>
		/// 文件记录
		/// </summary>
		private Case _Case;
		
		#endregion

		#region public Property

		/// <summary>
		/// 文件记录
		/// </summary>
		public Case Case
		{
			get { return this._Case; }
			set {
				this._Case = value;
				// The tree control gets the same Case, so the tree and the handlers here that read
				// this.Case work on one object; Case must be set before any menu or selection
				// handler runs.
				this.treeMulitiView.Case = value;
			}
		}

		#endregion

		#region cons

		/// <summary>
		/// Overrides the base member with no action.
		/// </summary>
		public override void DeleteDatas()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceManager"/> class.
		/// </summary>
		public ResourceManager()
		{
			// Runs before the registrations because every handler below reaches treeMulitiView,
			// which the generated InitializeComponent creates.
			InitializeComponent();

			Messenger.Default.Register<ResourceManagerRefreshTreeMessage>(this, this._DoResourceManagerRefreshTreeMessage);

			// remove_click sends this message after a device is removed, so this control also
			// receives its own message and empties the grid columns.
			Messenger.Default.Register<RemoveDeviceMessage>(this, d =>
			{
				var vm = ControlExtension.GetViewModel<ResourceManagerViewModel>(this);
				if (vm.MultiViewColumnSource != null)
				{
					(vm.MultiViewColumnSource as IList).Clear();
				}
			});

			
			Messenger.Default.Register<ResourceManagerTreeSetSelectMessage>(this, this._DoResourceManagerTreeSetSelectMessage);

			// Only msg.Files[0] is searched for; each root in the tree's ItemsSource is searched
			// through its Nodes for a FileX whose FullPath or RecoveryPath equals it, and the
			// first match ends the loop.
			Messenger.Default.Register<MenuToShowAssociatedFileMessage>(this, msg =>
			{
				
				if (msg.Files.IsInvalid())
				{
					return;
				}

				try
				{
					var treeView = this.treeMulitiView.GetTreeView();
					// Collapsing first leaves only the branch down to the match expanded.
					treeView.CollapseAll();
					List<string> files = new List<string>();
					FileX tempx = null;
					foreach (var x in treeView.ItemsSource)
					{

						if (x is FileX cx)
						{

							tempx = cx.FirstOrDefaultEx(m => m.Nodes.Cast<FileX>(), m => (string.IsNullOrWhiteSpace(m.FullPath) == false && m.FullPath.Equals(msg.Files[0])) ||
							(string.IsNullOrWhiteSpace(m.RecoveryPath) == false && m.RecoveryPath.Equals(msg.Files[0])));
							if (tempx!= null)
							{
								files.Add(tempx.FullPath);
								ExpandTreeNodeByContent(tempx);
								// The parent is selected rather than the match, so the replayed
								// selection change fills the grid with the match and its siblings.
								treeView.SelectedItem = tempx.Parent;
								this.treeMulitiView_OnTreeViewSelectedChanged(null, new SelectedItemChangedEventArgs(null, null, this.treeMulitiView.SelectedItem));
								break;
							}

						}

					}
					// Sent even without a match; files then holds no path, and at most one path
					// otherwise. If an exception is thrown while searching, it is caught and
					// nothing is sent.
					Messenger.Default.Send<ThirdMenuToShowAssociatedFileMessage>(new ThirdMenuToShowAssociatedFileMessage { Files = files });
				}
				catch (Exception) { }
			});

		}
		#endregion

		#region Method


		/// <summary>
		/// Determines whether the specified Path is full Path
		/// </summary>
		/// <param name="path0"></param>
		/// <param name="path1"></param>
		private bool IsFullPathEqual(string path0,string path1)
		{
			//C:\xx\rr
			//  xx\\rr
			if (path0.Split(':').LastOrDefault().Equals(path1.Split(':').LastOrDefault()))
				return true;
			// Only the text after the last colon is compared, so "C:\xx\rr" and "D:\xx\rr" count
			// as equal, and a path without a colon is compared whole.
			return false;
		}

		/// <summary>
		/// Expands the tree node by content.
		/// </summary>
		/// <param name="fx">The fx.</param>
		private void ExpandTreeNodeByContent(DFTreeNode fx)
		{

			if (fx == null)
				return;

			// Recursing before expanding opens the outermost ancestor first and fx last, so every
			// level above fx is open.
			if (fx.Parent != null)
				this.ExpandTreeNodeByContent(fx.Parent);

			this.treeMulitiView.GetTreeView().Expand(fx);
		}

		#endregion

		#region private event handle
		/// <summary>
		/// _s the d_ resource manager refresh tree message.
		/// </summary>
		/// <param name="message">The message.</param>
		void _DoResourceManagerRefreshTreeMessage(ResourceManagerRefreshTreeMessage message)
		{
			this.treeMulitiView.GetTreeView().Refresh();
		}

		/// <summary>
		/// _s the d_ resource manager tree set select message.
		/// </summary>
		/// <param name="message">The message.</param>
		void _DoResourceManagerTreeSetSelectMessage(ResourceManagerTreeSetSelectMessage message)
		{
			if (message.FileX == null)
				return;

			if (message.FileX.Parent != null)
			{
				// Only the direct parent is expanded, not every ancestor as
				// ExpandTreeNodeByContent does.
				this.treeMulitiView.GetTreeView().Expand(message.FileX.Parent);
			}
			this.treeMulitiView.GetTreeView().SetSelectedValue(message.FileX);
		}


		#endregion

		#region 树的选择改变事件
		/// <summary>
		/// Handles the OnTreeViewSelectedChanged event of the treeMulitiView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.Xpf.Grid.SelectedItemChangedEventArgs"/> instance containing the event data.</param>
		private void treeMulitiView_OnTreeViewSelectedChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
		{
			FileX curfileX = e.NewItem as FileX;

			// Selections that are not FileX nodes change neither the grid nor the viewer.
			if (curfileX == null)
			{
				return;
			}

			ResourceManagerViewModel vm = this.GetViewModel<ResourceManagerViewModel>();
			var FileItemsSource = new List<FileX>();

			// While a flattened view is active and CurrentFlatFileX.IsParentFileX(curfileX) holds,
			// the grid keeps the flattened list instead of switching to curfileX's children.
			if (ResourceManagerLogic.Single.CurrentFlatFileX != null &&
				ResourceManagerLogic.Single.CurrentFlatFileX.IsParentFileX(curfileX))
			{
				vm.MultiViewItemsSource = ResourceManagerLogic.Single.FlatItemsSource;
			}
			else
			{
				// Copies the children into a fresh list, so the grid does not hold curfileX.Nodes
				// itself.
				foreach (var m in curfileX.Nodes)
				{
					FileItemsSource.Add((FileX)m);
				}

				vm.MultiViewItemsSource = FileItemsSource;
			}

			FileViewerMessage message = new FileViewerMessage();
			message.Type = FileViewerArgsType.Path;
			message.Path = curfileX.FullPath;
			message.DisplayPath = curfileX.DisplayPath;

			if (curfileX.Extension.IsNullOrEmptyOrWhiteSpace() == false)
			{
				// For example, an Extension of " JPG " becomes ".jpg".
				message.Extension = string.Concat(".", curfileX.Extension.ToLower().Trim());
			}

			message.ModuleToken = ModuleLinkedToken.ForensicsResults;
			message.FileX = curfileX;

			if (curfileX.IsNeedRecovery)//需要恢复
			{
				// 1024 * 1024 * 60 is 62,914,560 bytes. Below that, the file is recovered to disk
				// once, only when RecoveryPath is still empty, and the viewer opens RecoveryPath.
				// At or above it, the viewer gets a BytesStream over the FileX, and Path stays
				// FullPath.
				if (curfileX.Size < 1024 * 1024 * 60)
				{
					if (curfileX.RecoveryPath.IsNullOrEmptyOrWhiteSpace())
					{
						this.Case.RecoveryFile(curfileX);
					}
					message.Path = curfileX.RecoveryPath;
				}
				else
				{
					message.Type = FileViewerArgsType.BytesStream;
					message.Stream = new SysStream(curfileX);
				}
			}

			Messenger.Default.Send<FileViewerMessage>(message);
		}
		#endregion


		/// <summary>
		/// 列表勾选change事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbSelect_Click(object sender, RoutedEventArgs e)
		{
			// The loading dialog is closed only inside the dispatcher callback, so it stays up
			// until the tree and grid have been refreshed.
			var loading = DorrevexMessageBox.ShowLoading(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiJiaZai_QingShaoHou"), true, null);
			CheckBox cbox = e.Source as CheckBox;

			EditGridCellData data = cbox.DataContext as EditGridCellData;
			FileX fx = data.RowData.Row as FileX;
			// The check state is read on the UI thread before the task starts, so the worker never
			// touches the CheckBox.
			bool isChecked = cbox.IsChecked.Value;
			Task.Factory.StartNew(() =>
			{
				ResourceManagerLogic.Single.SetChecked(fx, isChecked);
				DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
				{
					this.treeMulitiView.GetTreeView().Refresh();
					// The grid refresh carries the clicked row's children as its SelectedValue.
					var message = new ResourceManagerRefreshGridViewMessage
					{
						SelectedValue = fx.Nodes
					};
					Messenger.Default.Send<ResourceManagerRefreshGridViewMessage>(message);
					loading.Close();
				}));

			});
		}

       /// <summary>
       /// 物理扁平切换事件
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void cbFlat_Click(object sender, RoutedEventArgs e)
        {
			CheckBox cbox = e.Source as CheckBox;

			EditGridCellData data = cbox.DataContext as EditGridCellData;
			FileX fileX = data.RowData.Row as FileX;
			bool isChecked = cbox.IsChecked.Value;
			
			ResourceManagerViewModel vm = this.GetViewModel<ResourceManagerViewModel>();
			var loading = DorrevexMessageBox.ShowLoading(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiJiaZai_QingShaoHou"), true, null);
			Task.Factory.StartNew(() =>
			{
				// The previous flattened root is always cleared first, so at most one node is
				// flattened at a time; a null CurrentFlatFileX is passed through as it stands.
				ResourceManagerLogic.Single.SetFlatItemsSource(ResourceManagerLogic.Single.CurrentFlatFileX, false);
				if (isChecked)
				{
					// CurrentFlatFileX is stored before the list is built, because later selection
					// changes test it to decide between flat and plain children.
					ResourceManagerLogic.Single.CurrentFlatFileX = fileX;
					ResourceManagerLogic.Single.SetFlatItemsSource(fileX, true);
					DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
					{
						this.treeMulitiView.GetTreeView().Refresh();
						loading.Close();
					}));
					vm.MultiViewItemsSource = ResourceManagerLogic.Single.FlatItemsSource;
				}
				else
				{
					ResourceManagerLogic.Single.CurrentFlatFileX = null;
					DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
					{
						this.treeMulitiView.GetTreeView().Refresh();
						loading.Close();
					}));
					// Unchecking returns the grid to the row's own children.
					vm.MultiViewItemsSource = fileX.Nodes;
				}
			});
        }

		private void bookmark_click(object sender, RoutedEventArgs e)
		{
            var p = new InvokeArgs();
            // The selected node and every checked FileX in the whole tree are passed to
            // AddBookMarkLogic.Single.
            p["Data"] = this.treeMulitiView.GetTreeView().GetSelectedValue();
            p["Type"] = BookmarkType.File;
            p["SourceType"] = AddBookMarkSourceType.FileSystemTree;

            var fileXItems = this.Case.FileSystemTree.GetNodes(m => m.Checked == true, true).Cast<FileX>();
            p["FileXItems"] = fileXItems;
            // Count() enumerates the lazy Cast query separately from any later use of FileXItems.
            p["Count"] = fileXItems.Count();

            var logic = AddBookMarkLogic.Single;
            logic.Execute(Case, this, p);
		}

		/// <summary>
		/// 导出镜像
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mirror_click(object sender, RoutedEventArgs e)
		{
			var args = new ResourceManagerEventArgs();
			
			// With no subscribers, nothing happens; FileX is null when the selection is not a
			// FileX.
			if (mirror != null)
			{
				args.FileX = this.treeMulitiView.GetTreeView().GetSelectedValue() as FileX;
				mirror(sender, args);
			}
		}

		/// <summary>
		/// Backing delegate for OnMirrorClik; its add and remove accessors combine handlers into
		/// this field.
		/// </summary>
		private EventHandler<ResourceManagerEventArgs> mirror;

		/// <summary>
		/// Occurs when [on mirror click].
		/// </summary>
		public event EventHandler<ResourceManagerEventArgs> OnMirrorClik
		{

			add { this.mirror += value; }
			remove { this.mirror -= value; }
		}

		/// <summary>
		/// 删除设备(只删除树节点，原始文件留存)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void remove_click(object sender, RoutedEventArgs e)
		{
			var fileX = this.treeMulitiView.GetTreeView().GetSelectedValue() as FileX;
			if (fileX == null)
			{
				return;
			}
			// Removal only runs for nodes that ResourceManagerLogic.Single.IsLogicDisk accepts;
			// other nodes return silently.
			if (ResourceManagerLogic.Single.IsLogicDisk(fileX))
			{
				var loading = DorrevexMessageBox.ShowLoading(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiYiChuSheBei_QingShaoHou"), true, null);
				Task.Factory.StartNew(() =>
				{
					// Removal and the reload run on the worker; every message below is sent on the
					// UI dispatcher afterwards.
					this.Case.RemoveDevices(fileX);
					LoadService loadService = new LoadService();
					loadService.Async = new DefaultAsynNotify();
					loadService.AsyncLoad();
					DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
					{
						var message = new ResourceManagerRefreshTreeMessage();
						Messenger.Default.Send<ResourceManagerRefreshTreeMessage>(message);

						var vm = ControlExtension.GetViewModel<ResourceManagerViewModel>(this);
						// Clears the children of the first item the grid still shows, so rows from
						// the removed device are not left displayed.
						var fx = vm.MultiViewItemsSource.FindFirst() as FileX;
						if (fx != null)
						{
							fx.Nodes.Clear();
						}

						// When the tree has no nodes left, the flattened list is dropped and
						// ResetEnableButton is broadcast.
						if (!this.Case.FileSystemTree.Nodes.Any())
						{
							ResourceManagerLogic.Single.FlatItemsSource = null;
							var resetButton = Singleton<ResetEnableButton>.GetInstance();
							Messenger.Default.Send<ResetEnableButton>(resetButton);
						}

						var gridMessage = new ResourceManagerRefreshGridViewMessage();
						Messenger.Default.Send<ResourceManagerRefreshGridViewMessage>(gridMessage);

						var autoForensicMsg = new AutoForensicsManagerRefreshTreeMessage();
						Messenger.Default.Send<AutoForensicsManagerRefreshTreeMessage>(autoForensicMsg);

						var msgAoutRemove = new AutoForensicsManagerRefreshGridViewMessage();
						// IsClearAllData asks the auto-forensics grid to drop everything, not just
						// refresh.
						msgAoutRemove.IsClearAllData = true;
						Messenger.Default.Send<AutoForensicsManagerRefreshGridViewMessage>(msgAoutRemove);

						var viewmsgClear = new FileViewerMessage();
						viewmsgClear.Behavior = FileViewerMessageBehavior.Clear;
						Messenger.Default.Send<FileViewerMessage>(viewmsgClear);

						Messenger.Default.Send<RemoveDeviceMessage>(new RemoveDeviceMessage());

						FileViewerManager.MessagePool.Clear();

						loading.Close();

						// Checked states are recomputed from the remaining children once the other
						// UI updates are done; this calls DFTreeNodeLogic.Single, not the method
						// below.
						DFTreeNodeLogic.Single.UpdateCheckedFromChildren(this.Case.FileSystemTree);
					}));
				});
				// Runs on its own next to the removal task without waiting for it; it pauses 1.5
				// seconds and then forces a garbage collection.
				Task.Factory.StartNew(() =>
				{
					Thread.Sleep(1500);
					GC.Collect();
				});
			}

		}

        /// <summary>
        /// child：更新父类状态（选中)
        /// </summary>
        /// <param name="node"></param>
        public void UpdateCheckedFromChildren(DFTreeNode node)
        {
            // Post-order walk: deeper levels are settled first, so a node's state is derived from
            // children that are already up to date.
            foreach (var item in node.Nodes)
            {
                if (item.Nodes.IsValid())
                {
                    UpdateCheckedFromChildren(item);
                }
            }
            // Every node this reaches takes its Checked value from its children through
            // GetNodeState; nodes with no children are never passed in by the loop, so they keep
            // their own value.
            node.Checked = node.Nodes.GetNodeState<DFTreeNode>(p => p.Checked);
        }

		/// <summary>
		/// 打开注册表；
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void registry_click(object sender, RoutedEventArgs e)
		{
			// Finds the Device that owns the selected FileX among Case.Devices and passes it under
			// the "Partition" key.
			Device device = DeviceInfo.GetDeviceFromFilexID(treeMulitiView.GetTreeView().GetSelectedValue() as FileX, this.Case.Devices);

			var p = new InvokeArgs();
			p["Partition"] = device;
			RegistryLogic.Single.Execute(Case, null, p);
		}

		/// <summary>
		/// 输出分类结果
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void outPut_Click(object sender, RoutedEventArgs e)
		{
            InvokeArgs p = new InvokeArgs();
            p["Data"] = this.treeMulitiView.GetTreeView().GetSelectedValue();
            // Both the count of checked sub-nodes and a materialized list of the checked FileX
            // nodes are passed, along with the selected node.
            int checkedCount = this.Case.FileSystemTree.GetSubNodeCount(s => s.Checked == true);
            p["CheckedCount"] = checkedCount;
            p["Items"] = this.Case.FileSystemTree.GetNodes(s => s.Checked == true, true).Cast<FileX>().ToList();
            p["Type"] = ResourceOutPutType.FileX;
            p["ExportType"] = ResourceExportType.File;
            var logic = ResourceOutPutLogic.Single;
            logic.Execute(Case, this, p);
		}

		private void add_click(object sender, RoutedEventArgs e)
		{
			// With no OnAddDeviceClick subscribers, the click does nothing.
			if (addDevice == null)
			{
				return;
			}

			var args = new ResourceManagerEventArgs();
			args.FileX = this.treeMulitiView.GetTreeView().GetSelectedValue() as FileX;
			
			addDevice(sender, args);
		}

		/// <summary>
		/// Backing delegate for OnAddDeviceClick.
		/// </summary>
		private EventHandler<ResourceManagerEventArgs> addDevice;

		/// <summary>
		/// Occurs when [on add device click].
		/// </summary>
		public event EventHandler<ResourceManagerEventArgs> OnAddDeviceClick
		{

			add { this.addDevice += value; }
			remove { this.addDevice -= value; }
		}

		/// <summary>
		/// Handles the Opened event of the ContextMenu control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			var fileX = this.treeMulitiView.GetTreeView().GetSelectedValue() as FileX;

			if (fileX == null) { return; }

			bool isExistOS = false;
			Device partition = DeviceInfo.GetDeviceFromFilexID(fileX, this.Case.Devices);
			// Registry is offered only when the owning device is a Partition with IsExistOS set.
			if (partition is Partition && (partition as Partition).IsExistOS == true)
			{
				isExistOS = true;
			}

			// Collects the Tag values of the items to enable. For example, a selected folder that
			// has a parent and is not a logic disk enables Bookmark and Fileoutput, plus E01Mirror
			// if any checked node is a File.
			List<string> list = new List<string>();
			//需加载的按钮
			if (fileX.Type == FileItemType.Logic)
			{
				list.Add("Add");
			}
			if (fileX.Parent != null)
			{
				list.AddRange(new string[] { "Bookmark" });
			}
			if (ResourceManagerLogic.Single.IsLogicDisk(fileX))
			{
				list.AddRange(new string[] { "Mirror", "Remove" });
			}
			if (isExistOS == true)
			{
				list.AddRange(new string[] { "Registry" });
			}
			if (fileX.Type == FileItemType.Folder || fileX.Type == FileItemType.File)
			{
				list.Add("Fileoutput");
			}
			if (fileX.Type == FileItemType.File)
			{
				list.Add("E01Mirror");
			}
			else if (this.Case.FileSystemTree.GetNodes(m => m.Checked == true, false).Any(m => (m as FileX).Type == FileItemType.File))
			{
				list.Add("E01Mirror");
			}

			var cm = sender as System.Windows.Controls.ContextMenu;
			this.SetMenuItemEmabled(cm.Items, list);
		}

		/// <summary>
		/// sets the menu item emabled.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <param name="tags">The tags.</param>
		private void SetMenuItemEmabled(ItemCollection items, IEnumerable<string> tags)
		{
			foreach (MenuItem item in items)
			{
				// Each item is enabled only when its Tag, via ToSafeString, is in the list; all
				// others are disabled. The loop casts each item to MenuItem.
				item.IsEnabled = tags.Contains(item.Tag.ToSafeString());
			}
		}

		/// <summary>
		/// Handles the Loaded event of the UserControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Expands the tree at level 0 as soon as the control has loaded.
			this.treeMulitiView.GetTreeView().Expand(0);
		}

		/// <summary>
		/// E01 Mirror
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void e01_Click(object sender, RoutedEventArgs e)
		{
			var selectFilex = this.treeMulitiView.GetTreeView().GetSelectedValue() as FileX;

			if (selectFilex == null) { return; }

			InvokeArgs args = new InvokeArgs();
			// Passes the checked sub-node count with the selected FileX; a null selection returns
			// before E01MirrorLogic runs.
			args["CheckedCount"] = this.Case.FileSystemTree.GetSubNodeCount(s => s.Checked == true);

			args["SelectionFileX"] = selectFilex;

			var logic = E01MirrorLogic.Single;
			logic.Execute(Case, this, args);
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Replays the selection handler with the tree's current item, so clicking a node that
            // is already selected sends its viewer message again.
            treeMulitiView_OnTreeViewSelectedChanged(sender, new SelectedItemChangedEventArgs(null, null,this.treeMulitiView.SelectedItem));
        }

	}
}
