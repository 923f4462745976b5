/*
 * Runs a system settings page whose view, cast to SystemSet, holds panels in root, each with a
 * DataContext implementing ISystemSet. Restore loads a backup configuration into every panel, and
 * saving has each panel write into the shared SystemConfigHelper.Config before that configuration
 * is persisted once. Enter, Cancel and window closing all scan the panels for pending changes and
 * route through saveSet, which offers a restart when a panel reports a change. Every handler
 * assumes View is a SystemSet.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using DORREVEX.DF.Presentation.ViewControl;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.FoundationService.Localization;
using System.IO;
using GalaSoft.MvvmLight.Threading;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SystemSetViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Replacing the whole collection raises the notification so bindings re-read it; additions
        /// and removals inside it are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SystemSetItem> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// 复位命令
        ///</summary> 
        public RelayCommand RestoreCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Runs only when the user confirms; it pushes the backup values into each panel's view
        /// model through Load but does not call SystemConfigHelper.Save.
        /// </summary>
        private void _DoRestoreCommand()
        {
            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingHuiFuChuChangPeiZhi_03721"), Language.Get("LANGKEY_Shi_03722"), Language.Get("LANGKEY_Fou_03723"), true))
            {
                var config = SystemConfigHelper.Load(@"Backup\system.config");
                // Children of root that don't implement ISystemSetView are skipped.
                foreach (var child in (this.View as SystemSet).root.Children)
                {
                    if (child is ISystemSetView)
                    {
                        ((child as FrameworkElement).DataContext as ISystemSet).Load(config);
                    }
                }
            }
        }

        private void saveSet()
        {
            // isSetChanged collects each panel's Save result, so the restart prompt appears
            // when any panel in root reports a change.
            bool isSetChanged = false;
            SystemSet set = this.View as SystemSet;
            isSetChanged = false;
            foreach (var child in set.root.Children)
            {
                if (child is ISystemSetView)
                {
                    bool panelChanged;
                    ((child as FrameworkElement).DataContext as ISystemSet).Save(SystemConfigHelper.Config, out panelChanged);
                    isSetChanged |= panelChanged;
                }
            }
            // Persists once, after every panel has written into the shared Config, whether or not
            // a change was reported.
            SystemConfigHelper.Save();
            if (isSetChanged)
            {
                // Invoke runs the restart prompt synchronously on the UI dispatcher.
                DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
                {
                    if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DF_ViewModel_Restart_Message"), Language.Get("LANGKEY_DF_ViewModel_Restart_Button"), Language.Get("LANGKEY_DF_ViewModel_NoRestart_Button"), true))
                    {
                        // Restarting starts a new process from the current executable's path and
                        // then shuts this application down; if the path is empty or the file is
                        // missing, only an info message is shown and the application keeps
                        // running.
                        string fileName = Process.GetCurrentProcess().MainModule.FileName;
                        if (!string.IsNullOrEmpty(fileName) && new FileInfo(fileName).Exists)
                        {
                            Process.Start(fileName);
                            Application.Current.Shutdown();
                        }
                        else
                        {
                            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_DF_ViewModel_Restart_ErrorMessage"), true, true);
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// 保存、确定按钮命令
        ///</summary> 
        public RelayCommand EnterCommand
        {
            get;
            set;
        }

        /// <summary>
        /// saveSet is called once for each changed panel found, and each call saves every panel,
        /// not just the one that was found.
        /// </summary>
        private void _DoEnterCommand()
        {
            foreach (var child in (this.View as SystemSet).root.Children)
            {
                if (child is ISystemSetView && ((child as FrameworkElement).DataContext as ISystemSet).IsChanged())
                {
                    saveSet();
                }
            }
            // Completed is raised with empty arguments whether or not anything was saved.
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            this.Completed(e);
        }

        /// <summary>
        /// 取消按钮命令
        ///</summary> 
        public RelayCommand CancelCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Shows a three-way prompt at each changed panel.
        /// </summary>
        private void _DoCancelCommand()
        {
            foreach (var child in (this.View as SystemSet).root.Children)
            {
                if (child is ISystemSetView && ((child as FrameworkElement).DataContext as ISystemSet).IsChanged())
                {
                    // Yes (true) saves and the scan continues. No (false) leaves the loop and
                    // completes without saving. Any other answer (null) returns with the page left
                    // open. For example, with panels A unchanged and B changed, choosing No stops
                    // at B and still raises Completed.
                    bool? result = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouBaoCunXiuGaiDeXiang_03724"), Language.Get("LANGKEY_Shi_03725"), Language.Get("LANGKEY_Fou_03726"), Language.Get("LANGKEY_QuXiao_03727"), true);
                    if (result == true)
                    {
                        saveSet();

                    }
                    else if (result == false)
                    {
                        break;
                    }
                    else
                    {
                        return;
                    }

                }
            }
            DorrevexPageEventArgs e = new DorrevexPageEventArgs();
            this.Completed(e);
        }

        /// <summary>
        /// 当窗口关闭到时候的操作（退出详情按钮/右上角按钮、软件退出按钮
        ///</summary> 
        public override bool CloseingWindow()
        {
            // Returns true to allow the window to close. Only the first changed panel is asked
            // about. Yes saves and closes, No closes without saving, and any other answer returns
            // false so the window stays open.
            foreach (var child in (this.View as SystemSet).root.Children)
            {
                if (child is ISystemSetView && ((child as FrameworkElement).DataContext as ISystemSet).IsChanged())
                {
                    var result = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouBaoCunXiuGaiDeXiang_03728"), Language.Get("LANGKEY_Shi_03729"), Language.Get("LANGKEY_Fou_03730"), Language.Get("LANGKEY_QuXiao_03731"), true);
                    if (result == true)
                    {
                        saveSet();
                        return true;
                    }
                    else if (result == false)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
            }

            // No panel reported a change, so closing goes ahead without a prompt.
            return true;

        }
    }

}
