/*
 * Code-behind for a WPF user control that runs a deep keyword search. Start, pause and exit events
 * from a progress control lock or unlock the keyword and settings panels and are passed on to
 * FileDepthSearchViewModel. A keyword tree adds, renames, edits and deletes folders and keywords
 * on the Case. A device grid manages which devices are checked and the sector range searched on
 * each. After each change to the keyword tree, UpdateTree recounts checked non-container keywords
 * into the view model's KeyCount and refreshes the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;

using DevExpress.Xpf.Editors;
using System.Wpf.Control;
using DORREVEX.DF.DeviceService;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 文件深度检索
    /// </summary>
    public partial class FileDepthSearch :UserControl,IView
    {
        /// <summary>
        /// Backing field for the public Case property, which the constructor does not set; the tree
        /// menu handlers read it directly, so it must be assigned before they run.
        /// </summary>
        Case  als;
        public Case Case 
        {
            get { return als; }
            set { als = value; }
        }

        public FileDepthSearch()
        {
            InitializeComponent();
        }

        //进度条组件开始执行时触发
        private void progress_OnStar(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            // Star's result decides the outcome: on success both panels are locked for the run,
            // otherwise e.IsContinue is set to false to tell the progress control not to go on.
            if (this.GetViewModel<FileDepthSearchViewModel>().Star())
            {
                group_tree.IsEnabled = false;
                group_set.IsEnabled = false;
            }
            else
            {
                e.IsContinue = false;
            }
        }
       
        //进度条组件暂停执行时触发
        private void progress_OnStop(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            // Pausing unlocks both panels before calling Stop, so the user can edit keywords and
            // settings between runs.
            group_set.IsEnabled = true;
            group_tree.IsEnabled = true;
            var  vmodel  = this.GetViewModel<FileDepthSearchViewModel>();
            // ItemsSource is kept on pause so the keyword tree stays editable; it is cleared only
            // on Exit.
            vmodel.Stop();
        }

        //进度条组件结束执行时触发
        private void progress_OnExit(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            var vmodel = this.GetViewModel<FileDepthSearchViewModel>();
            // On exit the view model's ItemsSource is emptied before Exit is called.
            vmodel.ItemsSource.Clear();
            vmodel.Exit();
        }


        #region TreeView

        /// <summary>
        /// 树菜单CheckBox选中后事件
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            // The node comes from the clicked checkbox row.
            var node = (cb.DataContext as EditGridCellData).RowData.Row as SearchWord;
            // Rows whose data is not a SearchWord are ignored.
            if (node == null) return;
            // A null IsChecked counts as unchecked.
            DFTreeNodeLogic.Single.SetChecked(node, cb.IsChecked.GetValueOrDefault(false));

            tree.Refresh();

            var vmodel = this.GetViewModel<FileDepthSearchViewModel>();

            // KeyCount counts only leaf keywords: containers are skipped and only nodes whose
            // Checked is exactly true are counted. For example, a folder holding three checked
            // keywords gives 3, not 4.
            vmodel.KeyCount = vmodel.Case.GetSearchWords().GetNodeCount(m =>
            {
                return
                (m.Checked.HasValue && m.Checked.GetValueOrDefault() == true
                && !(m as SearchWord).IsContainer);
            });
        }

        
        /// <summary>
        /// 加载时刷新树并展开首个结点
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // UpdateTree recomputes KeyCount from the Case before the first two levels of the tree
            // are expanded.
            UpdateTree();

            var vmodel = this.GetViewModel<FileDepthSearchViewModel>();
          
            // When ItemsSource passes IsValid, the first root is expanded, then its first child if
            // that child list also passes IsValid, so two levels are visible on load.
            if (vmodel.ItemsSource.IsValid())
            {
                tree.Expand(vmodel.ItemsSource[0]);
                if (vmodel.ItemsSource[0].Nodes.IsValid())
                {
                    tree.Expand(vmodel.ItemsSource[0].Nodes[0]);
                }
            }

            // Focus starts on the progress control's start button.
            progress.FocusStarButton();
        }

        /// <summary>
        /// 刷新树
        /// </summary>
        private void UpdateTree()
        {
            var viewModel = this.GetViewModel<FileDepthSearchViewModel>();
            viewModel.KeyCount = viewModel.Case.GetSearchWords().GetNodeCount(m =>
            {
                // `== true` on the nullable Checked excludes both false and null, so partly
                // checked nodes are not counted.
                return  (m.Checked ==true && !(m as SearchWord).IsContainer);
            });

           
            tree.Refresh();
        }



        /// <summary>
        /// 树右键菜单打开时根据选中结点绘制菜单是否可用
        /// </summary>
        private void TreeViewContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var node = tree.GetSelectedValue() as SearchWord;
            var cm = sender as ContextMenu;

            // Names collected here go to SetContextMenuEnabled: Delete when a node other than the
            // root is selected, Edit when any node is selected.
            List<string> disableNames = new List<string>();
            if (node != null && Case.GetSearchWords() != node)
            {
                disableNames.Add("Delete");
            }

            if (node != null)
            {
                disableNames.Add("Edit");
            }

            //选中的结点数
            var folderCount = Case.GetSearchWords().GetSubNodeCount(m => m.Checked.GetValueOrDefault() == true);
            // DeleteChecked is listed when more than one checked subnode exists, or exactly one
            // exists while the root is not itself checked. For example, a count of 2 adds it,
            // while a count of 1 with the root checked does not.
            if (folderCount > 1 || (folderCount == 1 && Case.GetSearchWords().Checked != true))
            {
                disableNames.Add("DeleteChecked");
            }

            // AddFloder and AddKeyWord are listed only when the selected node is a container.
            if (node != null && node.IsContainer)
            {
                disableNames.Add("AddFloder");
                disableNames.Add("AddKeyWord");
            }

            cm.SetContextMenuEnabled(disableNames.ToArray());
        }

        /// <summary>
        /// 树菜单新增文本夹
        /// </summary>
        private void AddFloder_Click(object sender, RoutedEventArgs e)
        {
            var parent = tree.GetSelectedValue() as SearchWord;
            if (parent == null) return;

            string name = null;
            // The validator rejects blank or whitespace names with an info message; the folder is
            // added only when ShowInput returns true, with the text in name.
            if (DorrevexMessageBox.ShowInput(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuXinJianWenJianJiaMing_03336"), parent.Key,
                ref name, x => { 
                    if(x.IsNullOrEmptyOrWhiteSpace()){
                        DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingChengBuNengWeiKong_03337"), true, true);
                        return false;
                    }

                       return true; 
                }))
            {
               
                Case.AddSearchWordFolder(parent, name);

                // Check states are updated from the parent after the add, then UpdateTree recounts
                // KeyCount.
                DFTreeNodeLogic.Single.UpdateCheckedWithAdd(parent);

                UpdateTree();
            }
        }

        /// <summary>
        /// 树菜单新增关键字
        /// </summary>
        private void AddKeyWord_Click(object sender, RoutedEventArgs e)
        {
            var args = new InvokeArgs();
            var parent = tree.GetSelectedValue() as SearchWord;

            if (parent == null) return;

            // AddKeyWordLogic reads the target node from the "Parent" key.
            args["Parent"] = parent;

            AddKeyWordLogic.Single.Execute(Case,this, args);

            // Check states are updated from the parent after AddKeyWordLogic runs, as for a new
            // folder.
            DFTreeNodeLogic.Single.UpdateCheckedWithAdd(parent);

            UpdateTree();
        }

        /// <summary>
        /// 树菜单编辑
        /// </summary>
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            var node = tree.GetSelectedValue() as SearchWord;
            if (node == null) return;


            // Containers are renamed through an input box, and other nodes are passed to
            // EditKeyWordLogic under the "Current" key.
            if (node.IsContainer)
            {
                string s = null;
                if (DorrevexMessageBox.ShowInput(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingShuRuWenJianJiaXinMingChen_03338"), node.Key,
                    ref s, x =>
                    {
                        if (x.IsNullOrEmptyOrWhiteSpace())
                        {
                            DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_MingChengBuNengWeiKong_03339"), true, true);
                            return false;
                        }

                        return true;
                    }))
                {
                    Case.RenameSearchWordFolder(node, s);
                }

            }
            else
            {
                var args = new InvokeArgs();
                args["Current"] = node;
                EditKeyWordLogic.Single.Execute(Case, this, args);
            }

            // The tree is refreshed even when the rename box was cancelled.
            UpdateTree();
        }

        /// <summary>
        /// 树菜单删除
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03340"),
                    DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03341"),
                    DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03342"), true))
            {
                // The selection is read only after confirmation; if nothing is selected, the
                // handler returns without deleting.
                var node = tree.GetSelectedValue() as SearchWord;
                if (node == null) return;

                Case.DeleteSearchWord(new SearchWord[] { node });
                // Check states are updated after the node is removed from the Case.
                DFTreeNodeLogic.Single.UpdateChekcedWithDelete(node);

                UpdateTree();
            }
        }

        /// <summary>
        /// 树菜单删除选中
        /// </summary>
        private void DeleteChecked_Click(object sender, RoutedEventArgs e)
        {
            if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChu_03343"),
                    DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03344"),
                    DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03345"), true))
            {
                var root = Case.GetSearchWords();
                // All checked subnodes are deleted from the Case in a single DeleteSearchWord
                // call.
                Case.DeleteSearchWord(root.GetSubNodes(x => { return x.Checked.GetValueOrDefault() == true; }, false).Cast<SearchWord>().ToArray());

                // The root is unchecked afterwards, so no stale check state remains.
                DFTreeNodeLogic.Single.SetChecked(root, false);

                UpdateTree();
               
            }
        }
        #endregion

        #region  设备CheckBox
        //设备面板-复选框点击时相应的事件
        //设备面板-全选复选框被选中时对其他复选框的同步更新
        private void Device_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The row is found from the DataContext of the checkbox that raised the event.
            CheckBox cb = e.Source as CheckBox;
            
            //检查点击的是哪一行
            DeviceInfo row = ((DevExpress.Xpf.Grid.EditGridCellData)(cb.DataContext)).RowData.Row as DeviceInfo;
            
            // SetChecked receives a setter and getter for Checked plus accessors for children
            // (Items) and the parent.
            ViewControlLogic.Single.SetChecked(row, cb.IsChecked.Value, (q, v) => q.Checked = v, q => q.Checked, p => p.Items, d => d.Parent);

            // AllEx walks the whole device tree through Items. If every device is checked, "all"
            // is ticked and "invert" is cleared; otherwise "all" is cleared.
            if (!tree_device.ItemsSource.Cast<DeviceInfo>().AllEx<DeviceInfo>(p => p.Items, q => q.Checked == true))
            {
                cb_device_all.IsChecked = false;
            }
            else
            {
                cb_device_all.IsChecked = true;
                cb_device_anti.IsChecked = false;
            }
            tree_device.Refresh();
        }

        //设备面板-"全选"复选框被点击
        private void device_all_click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // The tick state, which may be null for a three-state box, is copied to every device
            // at every level.
            var v = checkBox.IsChecked;

            tree_device.ItemsSource.Cast<DeviceInfo>().SetValueEx(p => p.Items, q => q.Checked = v);
            tree_device.Refresh();
            cb_device_anti.IsChecked = false;
        }
        //设备面板-"反选"复选框被点击
        private void device_anti_click(object sender, RoutedEventArgs e)
        {
            // Every device's Checked is inverted; on a nullable bool, a null value stays null.
            tree_device.ItemsSource.Cast<DeviceInfo>().SetValueEx(p => p.Items, q => q.Checked = !q.Checked);
            tree_device.Refresh();
            // "All" is ticked only if the inversion left every device checked.
            cb_device_all.IsChecked = tree_device.ItemsSource.Cast<DeviceInfo>().AllEx<DeviceInfo>(p => p.Items, q => q.Checked == true);
        }

        //检索起始扇区重置为设备的起始偏移
        private void starSearchSection_rest(object sender, RoutedEventArgs e)
        {
            DeviceInfo p = ((sender as Button).DataContext as EditGridCellData).RowData.Row as DeviceInfo;
            // The search start sector is reset to the device's SectorOffset.
            p.StarSearchSection = p.SectorOffset;
        }

        //检索结束扇区重置为设备的结束偏移
        private void endSearchSection_rest(object sender, RoutedEventArgs e)
        {
            DeviceInfo p = ((sender as Button).DataContext as EditGridCellData).RowData.Row as DeviceInfo;
            // The search end sector is reset to the device's EndOffset.
            p.EndSearchSection = p.EndOffset;

        }

       
        #endregion
          
    }
}
