/*
 * Lets the user choose an operating system, check extract items grouped by category or apply a
 * saved policy, and then start, stop or leave automatic or dynamic forensics on a case. The
 * constructor loads the case's extract items into `collection` and GroupsSource, and reads the
 * policy root. Choosing an OS reloads both lists and reapplies the last chosen policy. Star hands
 * `collection` and a new DefaultAsynNotify to the case, and _OnCompleted runs through that
 * notifier when the run ends. Stop, _DoStop, Exit and CloseingWindow share isStop, isAlreadyRun,
 * AsynNotify and IsOperating, which decide whether to ask for confirmation and which behavior
 * Completed reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DORREVEX.DF.Domain;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.FoundationService.Localization;
using System.Windows.Controls;
using DORREVEX.XDD.Control;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using DORREVEX.Presentation.Core;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections;
using System.IO.Compression;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 自动取证ViewModel类(用于MVVM模式)。
    /// </summary>
    public class AutoForensicsViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// 是否自动取证
        /// </summary>
        private bool IsAutoForensice{get;set;}

        /// <summary>
        /// Automatic (isAutoForensice true) or live forensics of the case: the extract items of its
        /// OS and the saved policies.
        /// </summary>
        public AutoForensicsViewModel(Case @case, bool isAutoForensice)
            : base(@case)
        {
            // Fixed for the page's lifetime; it picks between Case.AutoForensic and
            // Case.DynamicForensic in Star, and chooses the localized mode word used in the close
            // prompt and the screenshot log.
            IsAutoForensice = isAutoForensice;
            ItemsSource = new ObservableCollection<ExtractItem>();
            GroupsSource = new ObservableCollection<ExtractItem>();
            // Subscribed before the groups are added, so each Add below recomputes
            // IsAllCheckedSelect; with no groups it stays null.
            GroupsSource.CollectionChanged += GroupsSource_CollectionChanged;
            // GroupsSource receives these same ExtractItem instances, so Checked changes made
            // through the lists are what Star later passes to the case.
            collection = @case.GetAutoExtractItems();
            foreach (ExtractItem item in collection)
            {
                GroupsSource.Add(item);
            }
            // root is kept because a new policy is appended to root.Nodes and the whole root is
            // saved; PolicysSource is a separate copy of its top-level nodes taken here, so later
            // additions must go to both.
            root = @case.ReadDefaultPolicyConfigFile();
            PolicysSource = new ObservableCollection<PolicyNode>(root.Nodes);
            ObSystemItems = new ObservableCollection<EnumOSType> { EnumOSType.Windows, EnumOSType.Mac, EnumOSType.Linux };
            // Only the property is set; ExecuteSelectedSysCommand does not run, so the three
            // brushes stay null and the groups loaded above stay in place.
            OSTypeSelectedItem = @case.OSType;
            IsSysSelectedEnable = true;
            OnSelectedSysCommand = new RelayCommand<EnumOSType>(ExecuteSelectedSysCommand);
            OnGroupSelectionChangedCommand = new RelayCommand<ExtractItem>(_DoOnGroupSelectionChangedCommand);
            OnPolicAddCommand = new RelayCommand<string>(_DoOnPolicAddCommand);
            OnPolicSelectionChangedCommand = new RelayCommand<PolicyNode>(_DoOnPolicSelectionChangedCommand);
        }

        #region "属性"

        #region CheckBox
        /// <summary>
        /// 父节点checkbox状态（三种状态：true:选中、false:未选中、null:部分选中）
        /// </summary> 
        private void GroupsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //检测到第一级节点增加时，运行更新全选checkbox状态
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                //是否全选：true:全部选中 false:未全部选中
                bool? isAllChecked = true;
                // Only Add actions get here, so the Reset raised by GroupsSource.Clear is ignored.
                // The first group whose Checked is false or null stops the loop with false; for
                // groups true, null the result is false, so this handler yields only true or
                // false, never null.
                foreach (var item in GroupsSource)
                {
                    // For a null Checked, `!item.Checked` is null and `?? false` turns it into
                    // false, which is why the HasValue test is needed to count partial groups.
                    if (!item.Checked.HasValue || (!item.Checked ?? false))
                    {
                        isAllChecked = false;
                        break;
                    }
                    isAllChecked = true;
                }

                IsAllCheckedSelect = isAllChecked;
            }
        }


        private bool? _isCbAntiChecked;
        public bool? IsCbAntiChecked
        {
            get
            {
                return _isCbAntiChecked;
            }
            set { _isCbAntiChecked = value; OnPropertyChanged(() => IsCbAntiChecked); }
        }

        private bool? _isAllCheckedSelect;
        /// <summary>
        /// 全选CheckBox,选中状态：true:全选 false:反选 null：部分选中
        /// </summary>
        public bool? IsAllCheckedSelect
        {
            get { return _isAllCheckedSelect; }
            set { _isAllCheckedSelect = value; OnPropertyChanged(() => IsAllCheckedSelect); }
        }


        #endregion

        #region 属性

        /// <summary>
        /// Set true by Star and back to false by _DoStop and _OnCompleted.
        /// </summary>
        private bool _IsRun;
        /// <summary>
        /// 是否正在进行取证
        /// </summary>
        public bool IsRun
        {
            get { return _IsRun; }
            set
            {
                _IsRun = value;
                OnPropertyChanged("IsRun");
            }
        }

        private IEnumerable<DORREVEX.XDD.Control.GridViewColumn> _ColumnsSource;
        /// <summary>
        /// 列数据源
        /// </summary>
        public IEnumerable<DORREVEX.XDD.Control.GridViewColumn> ColumnsSource
        {
            get { return _ColumnsSource; }
            set
            {
                _ColumnsSource = value;
                OnPropertyChanged("ColumnsSource");
            }
        }



        private ObservableCollection<ExtractItem> _GroupsSource;
        /// <summary>
        /// 分组
        /// </summary>
        public ObservableCollection<ExtractItem> GroupsSource
        {
            get { return _GroupsSource; }
            set
            {
                _GroupsSource = value;
                OnPropertyChanged("GroupsSource");
            }
        }

        private EnumOSType _osTypeSelectedItem;
        /// <summary>
        /// 提取项系统选择改变
        /// </summary>
        public EnumOSType OSTypeSelectedItem
        {
            get { return _osTypeSelectedItem; }
            set
            {
                _osTypeSelectedItem = value;
                OnPropertyChanged(() => OSTypeSelectedItem);
            }
        }

        private ObservableCollection<ExtractItem> _ItemsSource;
        /// <summary>
        /// 项集合
        /// </summary>
        public ObservableCollection<ExtractItem> ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }

        private ObservableCollection<PolicyNode> _PolicysSource;
        /// <summary>
        /// 项集合
        /// </summary>
        public ObservableCollection<PolicyNode> PolicysSource
        {
            get { return _PolicysSource; }
            set
            {
                _PolicysSource = value;
                OnPropertyChanged("PolicysSource");
            }
        }

        /// <summary>
        /// ExecuteSelectedSysCommand leaves exactly one of the three OS brushes at the highlight
        /// color and makes the other two transparent.
        /// </summary>
        private SolidColorBrush _WinColorBrush;
        /// <summary>
        /// Win背景色
        /// </summary>
        public SolidColorBrush WinColorBrush
        {
            get { return _WinColorBrush; }
            set { _WinColorBrush = value;this.OnPropertyChanged("WinColorBrush"); }
        }

        private SolidColorBrush _MacColorBrush;
        /// <summary>
        /// mac背景色
        /// </summary>
        public SolidColorBrush MacColorBrush
        {
            get { return _MacColorBrush; }
            set { _MacColorBrush = value;this.OnPropertyChanged("MacColorBrush"); }
        }

        private SolidColorBrush _LinuxColorBrush;
        /// <summary>
        /// Linux背景色
        /// </summary>
        public SolidColorBrush LinuxColorBrush
        {
            get { return _LinuxColorBrush; }
            set { _LinuxColorBrush = value; this.OnPropertyChanged("LinuxColorBrush"); }
        }

        /// <summary>
        /// 操作系统枚举集合
        /// </summary>
        public ObservableCollection<EnumOSType> ObSystemItems { get; set; }

        private RelayCommand<EnumOSType> onSelectedSysCommand;
        /// <summary>
        /// 系统选择改变Command
        /// </summary>
        public RelayCommand<EnumOSType> OnSelectedSysCommand
        {
            get { return onSelectedSysCommand; }
            set { onSelectedSysCommand = value; }
        }
        /// <summary>
        /// 改变系统选择
        /// </summary>
        /// <param name="osType">操作系统类型</param>
        private void ExecuteSelectedSysCommand(EnumOSType osType)
        {
            // Linux and any other enum value share the default branch, highlighting the Linux
            // brush, while Case.OSType still receives the value as passed.
            switch (osType)
            {

                case EnumOSType.Windows:
                    {
                        MacColorBrush = LinuxColorBrush = new SolidColorBrush(Colors.Transparent);
                        WinColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#055182"));
                        break;
                    }
                case EnumOSType.Mac:
                    {
                        WinColorBrush = LinuxColorBrush = new SolidColorBrush(Colors.Transparent);
                        MacColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#055182"));
                        break;
                    }
                case EnumOSType.Linux:
                default:
                    {
                        WinColorBrush = MacColorBrush = new SolidColorBrush(Colors.Transparent);
                        LinuxColorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#055182"));
                        break;
                    }
            }
            // The OS is stored on the case before the items are read again, so the reload below
            // asks the case after the change.
            this.Case.OSType = osType;

            // The Clear calls raise Reset, which the CollectionChanged handler skips; the Adds
            // below then recompute the select-all state.
            collection.Clear();
            GroupsSource.Clear();
            ItemsSource.Clear();
            collection = this.Case.GetAutoExtractItems();
            foreach (ExtractItem item in collection)
            {
                GroupsSource.Add(item);
            }
            // First() throws InvalidOperationException if the case returns no items. Setting
            // GroupSelectionValue alone does not fill ItemsSource, so the group handler is called
            // directly.
            GroupSelectionValue = collection.First();
            _DoOnGroupSelectionChangedCommand(collection.First());

            // Reapplies the last chosen policy to the freshly loaded items by name; items whose
            // names are not in that policy end up unchecked.
            if (tmpPolicSelection != null)
            {
                _DoOnPolicSelectionChangedCommand(tmpPolicSelection);
            }
        }

        /// <summary>
        /// Returning true lets the window close. While an extraction is in progress the user is
        /// asked; yes stops the run and allows closing, no vetoes it.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                var sha = IsAutoForensice ? Language.Get("LANGKEY_ZiDong_02852") : Language.Get("LANGKEY_DongTai_02853");
                var str = string.Format(Language.Get("LANGKEY_ZhengZaiJinXingQuZhengGuanBiCh_02851"), sha);
                bool b = DorrevexMessageBox.ShowQuestion(str , Language.Get("LANGKEY_Shi_02854"), Language.Get("LANGKEY_Fou_02855"), true);
                if (b)
                {
                    _DoStop();
                    return true;
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Non-null from Star until _OnCompleted clears it; Exit treats a non-null value as a run
        /// in progress. _DoStop leaves it set.
        /// </summary>
        private DefaultAsynNotify _AsynNotify;
        /// <summary>
        /// 异步通知
        /// </summary>
        public DefaultAsynNotify AsynNotify
        {
            get
            {
                return _AsynNotify;
            }
            set
            {
                _AsynNotify = value;
                this.OnPropertyChanged("AsynNotify");
            }
        }

        private bool _isSysSelectedEnable;
        /// <summary>
        /// 操作系统类型是否可用
        /// </summary>
        public bool IsSysSelectedEnable
        {
            get { return _isSysSelectedEnable; }
            set
            {
                _isSysSelectedEnable = value; this.OnPropertyChanged("IsSysSelectedEnable");
            }
        }

        #endregion

        #endregion

        #region 方法

        /// <summary>
        /// 开始
        /// </summary>
        /// <returns></returns>
        public bool Star()
        {
            // When the AllEx check over the groups and their Items with Checked == false holds, a
            // message is shown and nothing starts, leaving every flag unchanged.
            if (GroupsSource.AllEx(p => p.Items, p => p.Checked == false))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingZhiShaoXuanZeYiXiangJinXin_02856"), true, true);
                return false;
            }
            // Locks OS selection for the run; Stop sets it back to true.
            IsSysSelectedEnable = false;

            // A new notifier for each run, with its completion callback attached before the case
            // receives it.
            AsynNotify = new DefaultAsynNotify();
            AsynNotify.OnCompleted = _OnCompleted;
            // Records a window screenshot log whose text includes the localized mode word.
            Window window = Window.GetWindow(this.View);
            string temp_condition_log = string.Format(Language.Get("LANGKEY_QuZhengTiQuXiangJieMianXuanZe_02857"), IsAutoForensice ? Language.Get("LANGKEY_ZiDong_02858") : Language.Get("LANGKEY_DongTai_02859"));
            WindowShotHelper.RecordShotLog(window, temp_condition_log, "");

            // Exit reads this to report Run instead of Cancel once any extraction has been
            // started; isStop is cleared so this run is not reported as stopped by an earlier one.
            isAlreadyRun = true;
            // isAlreadyRun stays true for the rest of the page's life, even after a stop.
            isStop = false;

            // Unchecks the result tree left by an earlier run, but only when it exists and has
            // nodes.
            if (Case.ForensicsResultTree != null && Case.ForensicsResultTree.Nodes.Any())
            {
                Case.ForensicsResultTree.SetChecked(false);
            }

            if (IsAutoForensice)
            {
                Case.AutoForensic(collection, AsynNotify);
            }
            else
            {
                Case.DynamicForensic(collection, AsynNotify);
            }

            // Both flags are raised after the case call has been made, and both are cleared again
            // by _DoStop and _OnCompleted.
            IsRun = true;

            IsOperating = true;
            return true;
        }

        private bool isAlreadyRun;

        private bool isStop;

        /// <summary>
        /// 取证完成方法
        /// </summary>
        private void _OnCompleted()
        {
            // Blocks the calling thread for 500 ms before reporting; clearing AsynNotify
            // afterwards means a later Exit no longer asks for confirmation.
            Thread.Sleep(500);
            AsynNotify = null;
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.View = View;
            // isStop, set by _DoStop and cleared by Star, decides whether the finished run is
            // reported as Run or Stop.
            if (!isStop)
            {
                args.BehaviorType = AutoForensicsBehavior.Run;
            }
            else
            {
                args.BehaviorType = AutoForensicsBehavior.Stop;
            }
            // Closes the most recent message box window, then refreshes node counts on the result
            // tree before Completed passes the result on.
            DorrevexMessageBox.CloseLastWin(); 
            Case.ForensicsResultTree.SetNodeCount();
            Completed(args);
            IsRun = false;
            IsOperating = false;
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // Declining returns false and changes nothing. On confirmation the OS list is unlocked
            // and a "StopAutoForensics" notification is sent to any Messenger listeners before the
            // stop begins.
            if (!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingTingZhi_02860"), Language.Get("LANGKEY_Shi_02861"), Language.Get("LANGKEY_Fou_02862"), true))
            {
                return false;
            }
            IsSysSelectedEnable = true;
            Messenger.Default.Send<NotificationMessage>(new NotificationMessage(this, "StopAutoForensics"));
            _DoStop();
            return true;
        }

        /// <summary>
        /// 执行停止逻辑
        /// </summary>
        public void _DoStop()
        {
            // Shows a loading message and sets isStop before queueing, so a completion that
            // follows reports Stop.
            LoadingContent = Language.Get("LANGKEY_ZhengZaiNuLiTingZhiQingShaoDen_02863");
            IsShowLoading = true;
            isStop = true;
            // 将停止操作放到独立线程中，防止UI卡住
            ThreadPool.QueueUserWorkItem(_=>Case.Stop(AsynNotify));
            // Cleared immediately, without waiting for Case.Stop to finish on the pool thread.
            IsRun = false;
            IsOperating = false;
        }

        /// <summary>
        /// The item list last returned by the case; the constructor and ExecuteSelectedSysCommand
        /// replace it, and Star hands it to the case.
        /// </summary>
        private List<ExtractItem> collection;

        /// <summary>
        /// 退出
        /// </summary>
        public bool Exit()
        {
            // Returning false keeps the page; true reports through Completed.
            DorrevexPageEventArgs args;
            // Asks for confirmation only while a notifier exists, meaning a run has started and
            // not yet completed; a confirmed exit stops that run.
            if (AsynNotify != null)
            {
                if (!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingTingZhiBingTuiChu_02864"), Language.Get("LANGKEY_Shi_02865"), Language.Get("LANGKEY_Fou_02866"), true))
                {
                    return false;
                }
                _DoStop();
            }
            args = new DorrevexPageEventArgs();
            args.View = View;
            // Cancel only if Star never started a run; otherwise Run, even after a stop. For
            // example, start, stop, exit reports Run.
            if (!isAlreadyRun)
            {
                args.BehaviorType = AutoForensicsBehavior.Cancel;
            }
            else
            {
                args.BehaviorType = AutoForensicsBehavior.Run;
            }
            Completed(args);
            return true;
        }

        #endregion

        #region "取证分组ComboBox"

        private ExtractItem _groupSelectionValue;
        /// <summary>
        /// 取证分组选择ComboBox值
        /// </summary>
        public ExtractItem GroupSelectionValue
        {
            get
            {
                return _groupSelectionValue;
            }
            set
            {
                // Only raises the change notification; ItemsSource is refilled by the group
                // command, not by this setter.
                _groupSelectionValue = value;
                OnPropertyChanged(() => GroupSelectionValue);


            }
        }
        #endregion

        #region "取证分组ComboBox切换选项对应列表"

        private RelayCommand<ExtractItem> onGroupSelectionChangedCommand;
        /// <summary>
        /// 取证分组ComboBox切换事件Command
        /// </summary>
        public RelayCommand<ExtractItem> OnGroupSelectionChangedCommand
        {
            get { return onGroupSelectionChangedCommand; }
            set { onGroupSelectionChangedCommand = value; }
        }

        /// <summary>
        /// 取证分组ComboBox切换事件
        /// </summary>        
        private void _DoOnGroupSelectionChangedCommand(ExtractItem group)
        {
            // A null group leaves ItemsSource as it is. Otherwise the group's children are copied
            // into a new collection and assigned, so the binding sees a new instance while the
            // ExtractItem objects stay shared with the group.
            if (group != null)
            {
                ObservableCollection<ExtractItem> ComboBoxItems = new ObservableCollection<ExtractItem>();
                foreach (ExtractItem item in group.Items)
                {
                    ComboBoxItems.Add(item);
                }
                ItemsSource = ComboBoxItems;
            }

        }

        #endregion

        #region "新增策略组"

        private RelayCommand<string> onPolicAddCommand;
        /// <summary>
        /// 新增策略组
        /// </summary>
        public RelayCommand<string> OnPolicAddCommand
        {
            get { return onPolicAddCommand; }
            set { onPolicAddCommand = value; }
        }

        private PolicyNode root;

        private void _DoOnPolicAddCommand(string name)
        {
            // Checked items from every group, not only the group on display, each become a leaf
            // named after the item. For example, groups with 1 and 2 checked items give a policy
            // of 3 leaves. Names and duplicates are not checked.
            PolicyNode node = new PolicyNode();
            node.Name= name;
            node.NodeLevel = PolicyNodeLevelEnum.子节点;

            //生成新策略；
            foreach (var item in GroupsSource)
            {
                foreach (var d in item.Items)
                {
                    if (d.Checked == true)
                    {
                        PolicyNode child = new PolicyNode();
                        child.Name = d.Name;
                        child.NodeLevel = PolicyNodeLevelEnum.叶子节点;
                        node.Nodes.Add(child);
                    }
                }
            }

            PolicysSource.Add(node);

            // Added to both lists because PolicysSource is a copy; the whole root is then written
            // through the case.
            root.Nodes.Add(node);

            Case.SavePolicyConfigFile(root);
        }
        #endregion

        #region"切换策略组"
        /// <summary>
        /// The last policy applied, read by ExecuteSelectedSysCommand to reapply it after an OS
        /// change.
        /// </summary>
        private PolicyNode tmpPolicSelected;

        public PolicyNode tmpPolicSelection
        {
            get { return tmpPolicSelected; }
            set { tmpPolicSelected = value; }
        }
        private RelayCommand<PolicyNode> onPolicSelectionChangedCommand;
        /// <summary>
        /// 切换策略组
        /// </summary>
        public RelayCommand<PolicyNode> OnPolicSelectionChangedCommand
        {
            get { return onPolicSelectionChangedCommand; }
            set { onPolicSelectionChangedCommand = value; }
        }

        /// <summary>
        /// 切换策略组
        /// </summary>
        /// <param name="node">要切换到的策略</param>             
        private void _DoOnPolicSelectionChangedCommand(PolicyNode node)
        {
            // Items are matched to policy leaves by name; SingleOrDefault throws
            // InvalidOperationException if two leaves share an item's name.
            tmpPolicSelection = node;
            foreach (var item in GroupsSource)
            {
                foreach (var d in item.Items)
                {
                    d.Checked = node.Nodes.SingleOrDefault(p => p.Name == d.Name) != null;

                }
            }
            // Group states are recomputed only after all children are set, then the view's
            // select-all box is set directly from the group states using the tri-state rule true,
            // false or null.
            foreach (var item in GroupsSource)
            {
                item.Checked = item.Items.GetNodeState(p => p.Checked);
            }
            (View as AutoForensics).cbAll.IsChecked = GroupsSource.GetNodeState(p => p.Checked);

        }

        #endregion
 
    }
}
