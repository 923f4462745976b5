/*
 * Lets the user pick one account folder found by WechatHelper.GetAccounts in the current case's
 * file system tree. When the control loads, the scan runs on a background task. Its result is
 * passed back to the UI dispatcher, where each account becomes a FileX copy with a unique display
 * name and is added to the bound ItemsSource. Selecting a tree node unchecks every node and checks
 * only the selected one, which becomes ChooseFolders. The OK command sets the hosting window's
 * DialogResult, and callers then use GetCurruntSelected to map the choice back to a scanned node.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Utility;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// ResourceFolderChooser.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceFolderChooser : UserControl, INotifyPropertyChanged
    {
        private bool _isShowStopLoading;
        private Object _loadingContent;
        private Case _currentCase;
        /// <summary>
        /// Created up front so the load handler can call AddRange without ItemsSource ever being
        /// assigned.
        /// </summary>
        private ObservableCollection<FileX> _itemsSource = new ObservableCollection<FileX>();
        private FileX _chooseFolders;

        public ResourceFolderChooser()
        {
            InitializeComponent();
            // The XAML binds to this control's own properties, so each setter raises
            // PropertyChanged to refresh the view.
            this.DataContext = this;
            this.Loaded += ResourceFolderChooser_Loaded;
        }
        private void ResourceFolderChooser_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadingContent = "正在扫描微信数据文件";
            this.IsShowStopLoading = true;
            // The scan runs off the UI thread and reads CurrentCase here, so CurrentCase must be
            // set before the control is loaded.
            Task.Factory.StartNew(() =>
            {
                //扫描出所有微信账户
                var accounts = WechatHelper.GetAccounts(this.CurrentCase.FileSystemTree);
                // Filling the bound collection and calling treeView must happen on the UI thread,
                // so the results are handed to the UI dispatcher.
                DispatcherHelper.UIDispatcher.BeginInvoke(new Action(() =>
                {
                    IsShowStopLoading = false;
                    if (accounts.Any())
                    {
                        var tac = new List<FileX>();
                        var map = new System.Collections.Generic.Dictionary<string, int>();
                        //解析出账户名
                        foreach (var item in accounts)
                        {
                            try
                            {
                                var name = "";
                                var wxid = WechatHelper.GetAccountInfo(item, true);
                                if (wxid == null)
                                {
                                    continue;
                                }
                                // Repeated ids get a counter suffix: three accounts with id "a"
                                // become "a", "a-1", "a-2". The counter advances before the
                                // name-pattern check below, so a folder skipped there still uses
                                // up a suffix.
                                if (map.ContainsKey(wxid))
                                {
                                    name = string.Format("{0}-{1}", wxid, map[wxid]);
                                    map[wxid] = map[wxid] + 1;
                                }
                                else
                                {
                                    map.Add(wxid, 1);
                                    name = wxid;
                                }
                                // Only folder names made entirely of $, _, ASCII letters or digits
                                // are kept, so "wxid_abc123" passes and "My Folder" is skipped.
                                if (!Regex.IsMatch(item.Name, @"^[$_a-zA-Z0-9]+$"))
                                {
                                    continue;
                                }
                                // A new FileX copies the scanned node's fields but shows the
                                // computed display name instead of the folder name.
                                var fileX = new FileX
                                {
                                    NodeType = item.NodeType,
                                    DisplayName = name,
                                    FullPath = item.FullPath,
                                    Icon = item.Icon,
                                    Checked = item.Checked,
                                    Path = item.Path,
                                    Type = item.Type,
                                    Name = item.Name
                                };
                                tac.Add(fileX);
                            }
                            catch (Exception ex)
                            {
                                // An account that throws is logged and skipped; the rest of the
                                // loop still runs.
                                LogHelper.Error(ex.Message, null);
                            }

                        }
                        // Items are collected first and added in one call.
                        ItemsSource.AddRange(tac);
                        treeView.Refresh();
                        treeView.ExpandAll();
                        return;
                    }
                    // Reached only when the scan found no accounts; the user is told and the
                    // hosting window is closed.
                    DorrevexMessageBox.ShowInfo("未发现微信数据", true, true);
                    Window.GetWindow(this).Close();
                }));

            });
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 获取或设置加载控件是否显示
        /// </summary>
        public bool IsShowStopLoading
        {
            get
            {
                return _isShowStopLoading;
            }
            set
            {
                _isShowStopLoading = value;
                NotifyPropertyChange("IsShowStopLoading");
            }
        }
        /// <summary>
        /// 获取或设置加载控件传入的参数类型
        /// </summary>
        public object LoadingContent
        {
            get
            {
                return _loadingContent;
            }
            set
            {
                _loadingContent = value;
                NotifyPropertyChange("LoadingContent");
            }
        }
        public Case CurrentCase
        {
            get
            {
                return _currentCase;
            }
            set
            {
                _currentCase = value;
                NotifyPropertyChange("CurrentCase");
            }
        }

        public ObservableCollection<FileX> ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                _itemsSource = value;
                NotifyPropertyChange("ItemsSource");
            }
        }
        public FileX ChooseFolders
        {
            get
            {
                return _chooseFolders;
            }
            set
            {
                _chooseFolders = value;
                NotifyPropertyChange("ChooseFolders");
            }
        }

        public void NotifyPropertyChange(string propertyName)
        {
            // Null or empty property names are ignored rather than raised.
            if (string.IsNullOrEmpty(propertyName)) return;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public ICommand BtnOKClick
        {
            get
            {
                // A new command is built on each read; setting DialogResult closes a window opened
                // with ShowDialog and reports true to its caller.
                return new RelayCommand(() =>
                {
                    Window.GetWindow(this).DialogResult=true;
                });
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the check state of the node chosen by the last tree selection.
            this.ChooseFolders.Checked = !this.ChooseFolders.Checked;
        }

        private void TreeView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // FindAll with an always-true predicate gathers every node under each root so all can
            // be unchecked, leaving the selected node as the only checked one.
            var nodes = new List<DFTreeNode>();
            foreach (var fileX in this.ItemsSource)
            {
                var tempNodes = new List<DFTreeNode>();
                fileX.FindAll(c => true, tempNodes);
                if (tempNodes == null) continue;
                if (!tempNodes.Any()) continue;
                nodes.AddRange(tempNodes);
            }
            if (nodes.Any())
            {
                nodes.ForEach(c => c.Checked=false);
            }
            // The selected value becomes ChooseFolders and is marked checked.
            this.ChooseFolders = treeView.GetSelectedValue() as FileX;
            this.ChooseFolders.Checked = true;
        }

        public FileX GetCurruntSelected()
        {
            // With nothing chosen, null is returned without rescanning.
            if (this.ChooseFolders == null)
            {
                return ChooseFolders;
            }
            // The shown items are copies, so the accounts are scanned again and the node with the
            // same FullPath is returned; if none matches, the copy itself is returned.
            var accounts = WechatHelper.GetAccounts(this.CurrentCase.FileSystemTree);
            if (accounts != null)
            {
                var temp = accounts.FirstOrDefault(p => p.FullPath.Equals(this.ChooseFolders.FullPath));
                if (temp != null) 
                    return temp;
            }
            return this.ChooseFolders;
        }
    }
}
