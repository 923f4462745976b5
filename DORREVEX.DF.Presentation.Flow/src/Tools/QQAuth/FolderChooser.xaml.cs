/*
 * Lets the user pick one QQ data folder from the current case's file-system tree and sends that
 * choice to other parts of the program. Navigated stores the case from the navigation data, and on
 * first load a background task searches that case's tree for "Msg3.0.db" files. Each digit-named
 * parent folder becomes a copied, display-only node in ItemsSource, which the tree view shows.
 * Selecting a node unchecks everything else and stores it in ChooseFolders. The OK command then
 * sends ChooseFolders in a ChoiceQQDBPathMessage and navigates back.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using CheckBox = System.Windows.Controls.CheckBox;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    ///     FolderChooser.xaml 的交互逻辑
    /// </summary>
    public partial class FolderChooser : Page, INotifyPropertyChanged
    {
        #region Constructors

        public FolderChooser()
        {
            // The collection is created before DataContext and InitializeComponent so bindings
            // made during initialisation find a non-null list; later results are appended to it
            // rather than replacing it.
            ItemsSource = new System.Collections.ObjectModel.ObservableCollection<FileX>();
            DataContext = this;
            Loaded += FolderChooser_Loaded;
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each read of this property builds a new RelayCommand; the same applies to CancleCommand.
        /// </summary>
        public ICommand BtnOKClick => new RelayCommand(() =>
        {
            // Sends the chosen folder's path and node to any listener, then returns to the
            // previous page; nothing happens until ChooseFolders is set through selection.
            if (ChooseFolders == null)
                return;
            var msg = new ChoiceQQDBPathMessage { QQDBPath = ChooseFolders.FullPath, SelectFileX = ChooseFolders };
            Messenger.Default.Send(msg);
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
        );

        /// <summary>
        /// Leaves without sending any message, so listeners keep whatever path they had before.
        /// </summary>
        public ICommand CancleCommand => new RelayCommand(() =>
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        });

        public FileX ChooseFolders
        {
            get { return _chooseFolders; }
            set
            {
                _chooseFolders = value;
                NotifyPropertyChange("ChooseFolders");
            }
        }

        public Case CurrentCase
        {
            get { return _currentCase; }
            set
            {
                _currentCase = value;
                NotifyPropertyChange("CurrentCase");
            }
        }

        public bool IsShowStopLoading
        {
            get { return _isShowStopLoading; }
            set
            {
                _isShowStopLoading = value;
                NotifyPropertyChange("IsShowStopLoading");
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<FileX> ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                NotifyPropertyChange("ItemsSource");
            }
        }

        public object LoadingContent
        {
            get { return _loadingContent; }
            set
            {
                _loadingContent = value;
                NotifyPropertyChange("LoadingContent");
            }
        }

        #endregion Properties

        #region Fields

        private FileX _chooseFolders;
        private Case _currentCase;
        private bool _isShowStopLoading;
        private System.Collections.ObjectModel.ObservableCollection<FileX> _itemsSource;
        private object _loadingContent;
        private bool isLoaded;

        #endregion Fields

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached and the name is non-empty;
        /// callers pass literal property names, so a renamed property must have its string updated
        /// too.
        /// </summary>
        public void NotifyPropertyChange(string propertyName)
        {
            if (this.PropertyChanged != null && !string.IsNullOrEmpty(propertyName))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Must run before FolderChooser_Loaded starts its task, because that task reads
        /// CurrentCase.FileSystemTree; when ExtraData isn't NavigationData, CurrentCase keeps its
        /// earlier value.
        /// </summary>
        internal void Navigated(object sender, NavigationEventArgs e)
        {
            var data = e.ExtraData as NavigationData;
            if (data != null)
            {
                CurrentCase = data.CaseInfo as Case;
            }
        }

        /// <summary>
        /// Toggles the folder held in ChooseFolders, which is the last node set by
        /// TreeView_OnSelectedChanged, rather than reading the clicked CheckBox.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            ChooseFolders.Checked = !ChooseFolders.Checked;
        }

        private void FolderChooser_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when the page is shown again, for example after
            // navigating back; the flag keeps the theme setup and the scan to a single run.
            if (isLoaded)
                return;

            isLoaded = true;

            var theme = new Theme("DorrevexTheme", "DevExpress.Xpf.Themes.DorrevexTheme.v14.1", "Standard Themes", null, null);
            theme.AssemblyName = "DevExpress.Xpf.Themes.DorrevexTheme.v14.1";
            // The theme is registered only if no theme with that full name exists yet, while the
            // new Theme object is still applied to this page either way.
            if (!Theme.Themes.Any(t => t.FullName.Equals("DevExpress.Xpf.Themes.DorrevexTheme.v14.1")))
            {
                Theme.RegisterTheme(theme);
            }
            ThemeManager.SetTheme(this, theme);
            LoadingContent = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ScaningQQDataNow_002");
            IsShowStopLoading = true;
            // The tree search runs off the UI thread; every property and control update it causes
            // is sent back through the Dispatcher.
            Task.Factory.StartNew(() =>
            {
                List<FileX> resultList = new List<FileX>();
                var list = CurrentCase.FileSystemTree.Nodes;
                IList<DFTreeNode> temp = new List<DFTreeNode>();
                FileX tempEntity = null;
                Dictionary<string, int> nodeTextDic = new Dictionary<string, int>();
                foreach (var item in list)
                {
                    tempEntity = item as FileX;
                    temp.Clear();
                    // Collects into temp each node under this root that FindAll accepts, meaning
                    // its FullPath ends with "Msg3.0.db"; temp is cleared first so matches from
                    // earlier roots are not counted twice.
                    tempEntity.FindAll(t => (t as FileX).FullPath.EndsWith("Msg3.0.db"), temp);
                    if (!temp.Any()) continue;
                    temp.ForEach(q =>
                    {
                        // A database whose folder also holds a sibling ending in "QQEIM" is
                        // skipped entirely.
                        if (q.Parent.Nodes.Where(l => (l as FileX).FullPath.EndsWith("QQEIM")).Any())
                            return;
                        if (q.Parent is FileX)
                        {
                            tempEntity = (q.Parent as FileX);
                            // Only parent folders whose whole name is six or more digits qualify,
                            // so "123456" matches while "12345" and "qq123456" do not.
                            if (Regex.IsMatch(tempEntity.Name, "^\\d{6,}$"))
                            {
                                var location = tempEntity.Name;
                                var folderName = string.Empty;
                                // Repeated folder names get a counter so each display name is
                                // unique: the first "123456" keeps its name, the second becomes
                                // "123456-1" and the third "123456-2".
                                if (!nodeTextDic.ContainsKey(location))
                                {
                                    nodeTextDic.Add(location, 1);
                                    folderName = location;
                                }
                                else
                                {
                                    folderName = string.Format("{0}-{1}", location, nodeTextDic[location]);
                                    nodeTextDic[location] += 1;
                                }
                                // A separate FileX is built from the listed properties, so
                                // DisplayName can carry the suffix without renaming the case's own
                                // node; FullPath still points to the original folder.
                                FileX newFileInfo = new FileX
                                {
                                    Name = tempEntity.Name,
                                    NodeType = tempEntity.NodeType,
                                    DisplayName = folderName,
                                    FullPath = tempEntity.FullPath,
                                    Icon = tempEntity.Icon,
                                    Checked = tempEntity.Checked,
                                    Path = tempEntity.Path,
                                    Type = tempEntity.Type
                                };
                                resultList.Add(newFileInfo);
                            }
                        }
                    });
                }
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsShowStopLoading = false;
                    // With no matches the user is told no QQ data folder was found and the page's
                    // window is closed; otherwise the copies are shown and the tree is refreshed
                    // and fully expanded.
                    if (resultList.Any())
                    {
                        ItemsSource.AddRange(resultList);
                        treeView.Refresh();
                        treeView.ExpandAll();
                    }
                    else
                    {
                        DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_NotFindQQDataFolder_001"), true, true);
                        Window.GetWindow(this).Close();
                    }
                }));
            });
        }

        private void TreeView_OnSelectedChanged(object sender, SelectedItemChangedEventArgs e)
        {
            //取消选中
            List<DFTreeNode> needCancelCheckItems = new List<DFTreeNode>();
            // FindAll with an always-true predicate gathers the nodes under each root, so all of
            // them are unchecked before the new selection is checked, and at most one folder stays
            // checked.
            foreach (var item in ItemsSource)
            {
                var qqnodes = new List<DFTreeNode>();
                item.FindAll(c => true, qqnodes);
                if (qqnodes.Any())
                {
                    needCancelCheckItems.AddRange(qqnodes);
                }
            }
            if (needCancelCheckItems != null)
            {
                if (needCancelCheckItems.Any())
                {
                    needCancelCheckItems.ForEach(qqnodes =>
                    {
                        qqnodes.Checked = false;
                    }
                  );
                }
            }
            // The selected value replaces ChooseFolders, which is what BtnOKClick later sends.
            ChooseFolders = treeView.GetSelectedValue() as FileX;
            ChooseFolders.Checked = true;
        }

        #endregion Methods
    }
}
