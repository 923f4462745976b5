/*
 * Drives a WPF dialog that exports selected file-recovery items to a chosen folder and shows the
 * export's progress. The host supplies the items through CheckedItemsSource or HighlightItem, and
 * the Case through its property. The progress control's start handler checks the folder, creates a
 * DefaultAsynNotify bound to the progress display, and passes the items to Case.RecoveryFile.
 * IsStar records that an export has started and gates the stop, exit and closing handlers. When
 * the notifier reports completion, the callback queues UI work through
 * ControlExtension.BeginInvokeEx, offers to open the folder on success, then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Domain;
using System.ComponentModel;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// RawScanRecovery.xaml 的交互逻辑
    /// </summary>
    public partial class RawScanRecovery : UserControl, IView
    {
        /// <summary>
        /// Keeps the highlight control's checked count in step with the collection. For example, a
        /// source of three items sets CheckedCount to 3 and selects the checked option, while null
        /// gives 0 and leaves the selection unchanged. Count() enumerates the whole sequence each
        /// time the property is set.
        /// </summary>
        public static readonly DependencyProperty CheckedItemsSourceProperty = DependencyProperty.Register("CheckedItemsSource", typeof(IEnumerable<FileRecoveryInfo>), typeof(RawScanRecovery), new UIPropertyMetadata(null, (s, e) => {
            var view = s as RawScanRecovery;
            var source = e.NewValue as IEnumerable<FileRecoveryInfo>;
            view.highlight.CheckedCount = source == null ? 0 : source.Count();
            if (view.highlight.CheckedCount > 0)
            {
                view.highlight.IsCheckedSelected = true;
            }
        }));
        public static readonly DependencyProperty HighlightItemProperty = DependencyProperty.Register("HighlightItem", typeof(FileRecoveryInfo), typeof(RawScanRecovery), new UIPropertyMetadata(null));

        public IEnumerable<FileRecoveryInfo> CheckedItemsSource
        {
            get { return (IEnumerable<FileRecoveryInfo>)GetValue(CheckedItemsSourceProperty); }
            set { SetValue(CheckedItemsSourceProperty, value); }
        }
        public FileRecoveryInfo HighlightItem
        {
            get { return (FileRecoveryInfo)GetValue(HighlightItemProperty); }
            set { SetValue(HighlightItemProperty, value); }
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            string directory = null;
            // Only a confirmed dialog overwrites the path box; cancelling keeps the previous text.
            if (ResourceBrowser.OpenDirectoryDialog(ref directory))
            {
                this.txtPath.Text = directory;
            }
        }

        private DefaultAsynNotify dsr;
        /// <summary>
        /// Setting the notifier also rebinds the progress control's DataContext, so the display
        /// follows the export created in the start handler.
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get { return dsr; }
            set
            {
                dsr = value;
                progress.DataContext = value;
            }
        }
        /// <summary>
        /// Runs as the notifier's OnCompleted callback, so UI changes are queued through
        /// BeginInvokeEx. IsStar is cleared before the success check, so a failed export only stops
        /// the progress display and leaves the window open.
        /// </summary>
        protected void _RawScanRecoveryCompleted()
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                IsStar = false;
                progress.Stop();
            });
            if (Dsr.IsSuccess)
            {
                ControlExtension.BeginInvokeEx(() =>
                {
                    if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_03549"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_03550"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_03551"), true))
                    {
                        // Opens Explorer on the folder read from the path box when the answer is
                        // given.
                        Process.Start("explorer.exe", this.txtPath.Text);
                    }
                    var window = Window.GetWindow(this);
                    if (window != null)
                    {
                        window.Close();
                    }
                });
            }
        }

        private bool IsStar = false;
        Case currentCase;
        private void fileSaveProcess_OnStar(object sender, ProgressControlEventArgs e)
        {
            // Setting e.IsContinue to false tells the progress control not to start; both checks
            // run before any notifier is created.
            if (string.IsNullOrWhiteSpace(txtPath.Text))
            {
                DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingXuanZeDaoChuLuJing_03552"), true, true);
                e.IsContinue = false;
                return;
            }
            else if (!Directory.Exists(txtPath.Text))
            {
                DorrevexMessageBox.ShowInfo(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QingXuanZeZhengQueDeDaoChuLuJi_03553"), true, true);
                e.IsContinue = false;
                return;
            }
            Dsr = new DefaultAsynNotify() { OnCompleted = _RawScanRecoveryCompleted };
            List<FileRecoveryInfo> items = new List<FileRecoveryInfo>();
            // A highlighted single item takes precedence over the checked collection; the other
            // branch needs CheckedItemsSource to be non-null for AddRange.
            if (highlight.IsHighlightSelected)
            {
                items.Add(HighlightItem);
            }
            else
            {
                items.AddRange(CheckedItemsSource);
            }
            // Set before the call, so the stop and close handlers treat the export as running
            // while RecoveryFile works through the items.
            IsStar = true;
            Case.RecoveryFile(txtPath.Text, items, Dsr);
        }
        private void fileSaveProcess_OnExit(object sender, ProgressControlEventArgs e)
        {
            if (IsStar)
            {
                ControlExtension.BeginInvokeEx(() =>
                {
                    if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiZhiXingWenJianDaoChuTu_03554"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03555"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03556"), true))
                    {
                        Window owner = Window.GetWindow(this);
                        if (owner != null)
                        {
                            owner.Close();
                        }
                    }
                });
            }
            // Runs whether or not an export was started, after the question above has only been
            // queued.
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }
        private void fileSaveProcess_OnStop(object sender, ProgressControlEventArgs e)
        {
            // The Case is told to stop only after a start; the notifier passed identifies which
            // export to halt, and the progress text then shows the stopped message.
            if (IsStar)
            {
                Case.Stop(Dsr);
                progress.ProgressMessage = DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuYiTingZhi_03557");
                return;
            }
            else
            {
                return;
            }
        }
        public Case Case
        {
            get { return this.currentCase; }
            set { this.currentCase = value; }
        }

        #region UserControl事件
        /// <summary>
        /// The host window can only be found through Window.GetWindow once the control is loaded
        /// into it. Each Loaded event adds another Closing subscription.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Closing += new System.ComponentModel.CancelEventHandler(window_Closing);
            }
        }

        void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only while IsStar is set; otherwise the close goes ahead without
            // a question. A "no" answer sets e.Cancel inside the queued callback.
            if (IsStar)
            {
                ControlExtension.BeginInvokeEx(() =>
                {
                    if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiZhiXingWenJianDaoChuGu_03558"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_03559"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_03560"), true))
                    {
                        
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                });
            }
        }

        #endregion UserControl事件
    }
}
