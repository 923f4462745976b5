/*
 * Code-behind for a keyword manager with a tree of SearchWord folders and a grid. Selecting a tree
 * node points the view model's GridViewItemsSource at that node's Nodes, so the grid lists its
 * children. Context-menu and checkbox handlers change the search-word tree of Case, then refresh
 * both controls, since both display nodes from that tree. Changes to the checked state go through
 * DFTreeNodeLogic.Single. Each menu's Opened handler rebuilds, by name, the list of items to
 * enable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using System.Wpf.Control;
using DevExpress.Xpf.Grid;
using DORREVEX.DF.Domain;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Data;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class KeyWordManager : UserControl, IView
	{

		/// <summary>
		/// The case whose search-word tree, rooted at GetSearchWords(), every handler reads and
		/// changes; handlers dereference it without a null check, so it must be set before the view
		/// is used.
		/// </summary>
		public Case Case
		{
			get;
			set;
		}

		#region CheckBox 点击操作

		/// <summary>
		/// Acts on the tree's selected node, not on the row that owns the clicked checkbox; a null
		/// (indeterminate) IsChecked is passed as false, and with no selection neither control is
		/// refreshed.
		/// </summary>
		private void cbSelect_Click(object sender, RoutedEventArgs e)
		{
			var pSearchWord = tree.GetSelectedValue() as SearchWord;
			var cb = sender as CheckBox;

			if (pSearchWord != null)
			{
				DFTreeNodeLogic.Single.SetChecked(pSearchWord, cb.IsChecked ?? false);

				tree.Refresh();
			}
			else
			{
				return;
			}

			grid.Refresh();
		}

		/// <summary>
		/// Same as the tree checkbox but driven by the grid selection; the tree is refreshed too
		/// because the node also appears there.
		/// </summary>
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			var pSearchWord = grid.GetSelectedValue() as SearchWord;
			var cb = sender as CheckBox;

			if (pSearchWord == null)
			{
				return;
			}

			DFTreeNodeLogic.Single.SetChecked(pSearchWord, cb.IsChecked ?? false);

			tree.Refresh();

			grid.Refresh();
		}

		#endregion

		#region tree上右键菜单
		/// <summary>
		/// 更细树上右键菜单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeCM_Opened(object sender, RoutedEventArgs e)
		{
			var pSearchWord = tree.GetSelectedValue() as SearchWord;
			var cm = sender as ContextMenu;
			var pLstMenu = new List<string>();

			// The root is compared by reference with Case.GetSearchWords(), so it can never be
			// offered for deletion.
			if (pSearchWord != null && pSearchWord != Case.GetSearchWords())
			{
				pLstMenu.Add("Delete");				
			}

			if (pSearchWord != null)
			{
				pLstMenu.Add("AddFloder");
				pLstMenu.Add("Rename");
				pLstMenu.Add("AddKeyWord");

			}

			// DeleteChecked is enabled for two or more checked sub nodes, or exactly one while the
			// root itself is unchecked; for example, a checked root with one checked child gives a
			// count of 1 and leaves it disabled.
			int nSubCheckedNodeCount = Case.GetSearchWords().GetSubNodeCount(n => n.Checked == true);

			if (nSubCheckedNodeCount > 1 || (nSubCheckedNodeCount == 1 && Case.GetSearchWords().Checked != true))
			{
				pLstMenu.Add("DeleteChecked");
			}

			// The strings must match the item names that SetContextMenuEnabled looks up.
			cm.SetContextMenuEnabled(pLstMenu.ToArray());
		}

		private void treeMIAddFloder_Click(object sender, RoutedEventArgs e)
		{
			var pSearchWord = tree.GetSelectedValue() as SearchWord;

			if (pSearchWord != null)
			{
				string sName = null;
				// The current Key is the default text; the validator shows a notice and returns
				// false for blank or whitespace names, and only an accepted input reaches the add
				// below.
				if (DorrevexMessageBox.ShowInput(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuXinJianWenJianJiaMing_03413"), pSearchWord.Key, ref sName, s =>
				{
					if (s.IsNullOrEmptyOrWhiteSpace())
					{
						DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingChengBuNengWeiKong_03414"));
						return false;
					}

					return true;

				}))
				{
					// The folder is created under the selected node, and UpdateCheckedWithAdd is
					// then called on that parent node.
					Case.AddSearchWordFolder(pSearchWord, sName);

					DFTreeNodeLogic.Single.UpdateCheckedWithAdd(pSearchWord);

					tree.Refresh();
					grid.Refresh();
				}
			}
		}

		private void treeMIAddKeyWord_Click(object sender, RoutedEventArgs e)
		{
			InvokeArgs pInvokeArgs = new InvokeArgs();

			var pSelectedSearchWord = tree.GetSelectedValue() as SearchWord;

			if (pSelectedSearchWord == null)
			{
				return;
			}

			// AddKeyWordLogic reads the parent from the "Parent" key.
			pInvokeArgs["Parent"] = pSelectedSearchWord;

			AddKeyWordLogic.Single.Execute(Case, this, pInvokeArgs);

			// Runs whatever Execute did, since its outcome is not checked here.
			DFTreeNodeLogic.Single.UpdateCheckedWithAdd(pSelectedSearchWord);

			tree.Refresh();
			grid.Refresh();
		}

		private void treeMIRename_Click(object sender, RoutedEventArgs e)
		{
			var pSearchWord = tree.GetSelectedValue() as SearchWord;
			string sName = null;

			if (pSearchWord == null)
			{
				return;
			}

			if (DorrevexMessageBox.ShowInput(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuWenJianJiaXinMingChen_03415"), pSearchWord.Key, ref sName, s =>
			{
				if (s.IsNullOrEmptyOrWhiteSpace())
				{
					DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingChengBuNengWeiKong_03416"));
					return false;
				}

				return true;

			}))
			{
				// A rename leaves the checked state untouched, so no DFTreeNodeLogic call follows.
				Case.RenameSearchWordFolder(pSearchWord, sName);

				tree.Refresh();
				grid.Refresh();
			}
		}

		private void treeMIDelete_Click(object sender, RoutedEventArgs e)
		{
			// The question is asked before the selection is checked, so confirming with nothing or
			// the root selected does nothing.
			if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03417"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03418"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03419")))
			{
				var pSearchWord = tree.GetSelectedValue() as SearchWord;

				if (pSearchWord == null || pSearchWord == Case.GetSearchWords())
				{
					return;
				}

				Case.DeleteSearchWord(pSearchWord);

				// Called after the node has already been removed from Case.
				DFTreeNodeLogic.Single.UpdateChekcedWithDelete(pSearchWord);

				tree.Refresh();
				grid.Refresh();
			}
		}

		private void treeMIDeleteChecked_Click(object sender, RoutedEventArgs e)
		{
			if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03420"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03421"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03422")))
			{
				// Collects checked nodes with false as the second argument; the root is filtered
				// out by reference below, and every remaining node is cast to SearchWord.
				IEnumerable<DFTreeNode> pSelectedNodes = Case.GetSearchWords().GetNodes(n => n.Checked == true, false);

				Case.DeleteSearchWord(pSelectedNodes.Where(p => p != Case.GetSearchWords()).Select(p => (SearchWord)p).ToArray());

				// Unchecking the root afterwards clears the check state left on it.
				DFTreeNodeLogic.Single.SetChecked(Case.GetSearchWords(), false);

				tree.Refresh();
				grid.Refresh();
			}
		}

		#endregion



		#region grid 右键菜单

		private void gridMIAddKeyWord_Click(object sender, RoutedEventArgs e)
		{
			InvokeArgs pInvokeArgs = new InvokeArgs();

			// The parent is the tree's selection, which may be null; unlike the tree handler, no
			// UpdateCheckedWithAdd follows.
			pInvokeArgs["Parent"] = tree.GetSelectedValue();

			AddKeyWordLogic.Single.Execute(Case, this, pInvokeArgs);

			tree.Refresh();
			grid.Refresh();
		}

		private void gridMIEdit_Click(object sender, RoutedEventArgs e)
		{
			var pSearchWord = grid.GetSelectedValue() as SearchWord;
			string sName = null;

			if (pSearchWord == null)
			{
				return;
			}

			//如果编辑的是文件夹，检查文件夹名是否合法
			if (pSearchWord.IsContainer)
			{
				if (DorrevexMessageBox.ShowInput(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuWenJianJiaXinMingChen_03423"), pSearchWord.Key, ref sName, s =>
				{
					if (s.IsNullOrEmptyOrWhiteSpace())
					{
						DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingChengBuNengWeiKong_03424"));
						return false;
					}

					return true;

				}))
				{

					Case.RenameSearchWordFolder(pSearchWord, sName);

					tree.Refresh();
					// Uses _UpdateGrid rather than Refresh so the edited row is rebuilt while
					// staying selected.
					_UpdateGrid();
				}
			}
			else //编辑关键字
			{
				InvokeArgs pInvokeArgs = new InvokeArgs();
				pInvokeArgs["Current"] = pSearchWord;
				EditKeyWordLogic.Single.Execute(Case, this, pInvokeArgs);

				tree.Refresh();
				_UpdateGrid();

			}
		}

		/// <summary>
		/// Detaches the item source, refreshes, and reattaches the same collection to make the grid
		/// reload its rows. The selection is read first because clearing the source loses it, and
		/// it is restored once the source is back.
		/// </summary>
		private void _UpdateGrid()
		{
			var vm = this.GetViewModel<KeyWordManagerViewModel>();
			var pItemSource = vm.GridViewItemsSource;
			var pSelectedValue = grid.GetSelectedValue();

			vm.GridViewItemsSource = null;
			grid.Refresh();

			vm.GridViewItemsSource = pItemSource;

			grid.SetSelectedValue(pSelectedValue);
		}

		private void gridMIDelete_Click(object sender, RoutedEventArgs e)
		{
			if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03425"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03426"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03427")))
			{
				var pSearchWord = grid.GetSelectedValue() as SearchWord;

				if (pSearchWord == null)
				{
					return;
				}

				Case.DeleteSearchWord(pSearchWord);

				DFTreeNodeLogic.Single.UpdateChekcedWithDelete(pSearchWord);

				tree.Refresh();
				grid.Refresh();
			}
		}

		private void gridMIDeleteChecked_Click(object sender, RoutedEventArgs e)
		{
			if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03428"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03429"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03430")))
			{
				SearchWord[] pSelectedNodes = null;

				// Unlike the tree version, this passes true to GetSubNodes, skips the call when
				// nothing is checked, and does not clear check marks afterwards.
				pSelectedNodes = Case.GetSearchWords().GetSubNodes(n => n.Checked == true, true).Cast<SearchWord>().ToArray();

				if (pSelectedNodes.Any())
				{
					Case.DeleteSearchWord(pSelectedNodes);
				}

				tree.Refresh();
				grid.Refresh();
			}
		}

		private void gridCM_Opened(object sender, RoutedEventArgs e)
		{
			var pSearchWord = grid.GetSelectedValue() as SearchWord;
			var cm = sender as ContextMenu;

			var pLstMenu = new List<string>();

			// Adding is always enabled; Edit and Delete need a grid selection.
			pLstMenu.Add("AddKeyWord");

			if (pSearchWord != null)
			{
				pLstMenu.Add("Edit");
				pLstMenu.Add("Delete");
			}

			int nSubCheckedNodeCount = Case.GetSearchWords().GetSubNodeCount(n => n.Checked == true);

			if (nSubCheckedNodeCount > 1 || (nSubCheckedNodeCount == 1 && Case.GetSearchWords().Checked != true))
			{
				pLstMenu.Add("DeleteChecked");
			}

			cm.SetContextMenuEnabled(pLstMenu.ToArray());
		}

		#endregion


		#region 其他事件处理

		private void tree_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
		{
			// Selections that are not SearchWord leave the grid showing its previous list.
			SearchWord pSearchWord = (e as CurrentItemChangedEventArgs).NewItem as SearchWord;

			if (pSearchWord == null)
			{
				return;
			}

			this.GetViewModel<KeyWordManagerViewModel>().GridViewItemsSource = pSearchWord.Nodes;
		}

		private void tree_OnNodeChanged(object sender, TreeListNodeChangedEventArgs e)
		{
			// Only expansion events adjust the expand button.
			if (e.ChangeType != NodeChangeType.Expand)
			{
				return;
			}

			var data = e.Node.Content as SearchWord;

			if (data == null)
			{
				return;
			}

			// A node whose Nodes fails IsInvalid gets no expand button.
			if (data.Nodes.IsInvalid<DFTreeNode>())
			{
				e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.False;
			}
			else
			{
				// A node whose children are all keywords (no containers) also hides the button,
				// since it has no folder to expand into.
				if (data.Nodes.All(p => !(p as SearchWord).IsContainer))
				{
					e.Node.IsExpandButtonVisible = DevExpress.Utils.DefaultBoolean.False;
				}
			}
		}

		/// <summary>
		/// 关闭当前Winodw窗口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btClose_Click(object sender, RoutedEventArgs e)
		{
			// Closes whichever window hosts this control.
			Window.GetWindow(this).Close();
		}

		/// <summary>
		/// 双击文件夹时展开树节点并在树上选中该文件夹
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grid_OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			var pSearchWord = grid.GetSelectedValue() as SearchWord;

			if (pSearchWord == null)
			{
				return;
			}

			if (pSearchWord.IsContainer)
			{
				// Expands the tree's current node, the parent of the rows shown, before selecting
				// the double-clicked child folder, so the folder becomes the tree's current node.
				tree.Expand(tree.GetSelectedValue());

				tree.SetSelectedValue(pSearchWord);
			}
		} 

		#endregion
	}
}
