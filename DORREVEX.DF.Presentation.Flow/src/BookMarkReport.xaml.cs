/*
 * Shows the assigned Case's bookmark report in an embedded WinForms browser and exports it as HTML
 * on request. The browser host is built the first time the control becomes visible. Each later
 * show navigates again to what CreateBookmarkReport returns. Export hands a notifier to
 * SaveBookmarkReport, and its completion callback closes the loading window and offers to open the
 * result. Case must be set before showing or exporting, since both use it unchecked.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    using GalaSoft.MvvmLight.Messaging;
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Utility;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;
    using DORREVEX.DF.Domain;
    using DORREVEX.DF.FoundationService;
    using DORREVEX.DF.FoundationService.Localization;
    using DORREVEX.DF.Presentation.ViewControl;
    using DORREVEX.XDD.Control;
    using DORREVEX.XDD.ForensicService;

    public partial class BookMarkReport : UserControl, IView
    {
        private Case _Case;
        /// <summary>
        /// Defaults to true, and both refresh messages set it to true again.
        /// </summary>
        public static readonly DependencyProperty IsBookMarkChangedProperty = DependencyProperty.Register("IsBookMarkChanged", typeof(bool), typeof(BookMarkReport), new UIPropertyMetadata(true));
        /// <summary>
        /// These three fields carry export state from Button_Click to _ReportCompleted, and each
        /// new export overwrites them.
        /// </summary>
        protected IAsynNotify dsr;
        protected Window loadingWindow;
        protected string reportPath;
        private WindowsFormsHost _wfh;
        private System.Windows.Forms.WebBrowser _wb;

        public BookMarkReport()
        {
            this.InitializeComponent();
            // Any sender posting either refresh message through the default messenger flags this
            // control's bookmarks as changed.
            Messenger.Default.Register<BookMarkManagerRefreshTreeMessage>(this, new Action<BookMarkManagerRefreshTreeMessage>(this._DoBookMarkManagerRefreshTreeMessage));
            Messenger.Default.Register<BookMarkManagerRefreshGridViewMessage>(this, new Action<BookMarkManagerRefreshGridViewMessage>(this._DoBookMarkManagerRefreshGridViewMessage));
        }

        private void _DoBookMarkManagerRefreshGridViewMessage(BookMarkManagerRefreshGridViewMessage message)
        {
            this.IsBookMarkChanged = true;
        }

        private void _DoBookMarkManagerRefreshTreeMessage(BookMarkManagerRefreshTreeMessage message)
        {
            this.IsBookMarkChanged = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string path = null;
            // Nothing happens unless the dialog returns true; path receives the chosen file
            // through ref.
            if (ResourceBrowser.SaveFileDialog(ref path, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ShuQianRiZhiBaoGaohtml_02925"), "*.html"))
            {
                this.loadingWindow = DorrevexMessageBox.ShowLoading(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiDaoChu_02926"), true, null);
                this.dsr = new DefaultAsynNotify();
                IAsynNotify dsr = this.dsr;
                // Delegate.Combine appends _ReportCompleted instead of replacing OnCompleted; if
                // OnCompleted was null, the result is _ReportCompleted alone.
                dsr.OnCompleted = (Action) Delegate.Combine((Delegate) dsr.OnCompleted, new Action(this._ReportCompleted));
                this.dsr.OnAdvance = new AsynNotifyAdvanceEventHandler(this._ReportAdvance);
                // Stored before SaveBookmarkReport starts, because the completion callback reads
                // it.
                this.reportPath = path;
                this.Case.SaveBookmarkReport(path, this.dsr);
            }
        }

        /// <summary>
        /// Progress reports arrive here but are ignored, so the loading window shows no progress.
        /// </summary>
        protected void _ReportAdvance(double work, string message)
        {
        }

        protected void _ReportCompleted()
        {
            // Closing the loading window and prompting both happen inside the delegate given to
            // BeginInvokeEx, not directly in the notifier callback.
            this.BeginInvokeEx(() =>
            {
                if (this.loadingWindow != null)
                {
                    this.loadingWindow.Close();
                }
                if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_02927"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_02928"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_02929"), true))
                {
                    // The file opened is not reportPath itself. It joins what GetFilePath derives
                    // from reportPath, split on backslash, with two localized names.
                    string filePath = System.Utility.Helper.File.GetFilePath(this.reportPath, '\\');
                    Shell.Open(System.Utility.Helper.File.ConnectPath(new string[] { filePath, DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ShuQianBaoGao_00203"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ShuQianRiZhiBaoGaohtml_02925") }));
                }
            });
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the control does nothing; only becoming visible creates or refreshes the
            // browser.
            if ((bool) e.NewValue)
            {
                // Built once and reused afterwards, with script errors suppressed and browser
                // shortcuts disabled.
                if (this._wb == null)
                {
                    this._wfh = new System.Windows.Forms.Integration.WindowsFormsHost();
                    this._wb = new System.Windows.Forms.WebBrowser();
                    this._wb.ScriptErrorsSuppressed = true;
                    this._wb.WebBrowserShortcutsEnabled = false;
                    this._wfh.Child = this._wb;
                    this.myGrid.Children.Add(this._wfh);
                }
                // Runs on every show, so the page matches whatever CreateBookmarkReport returns at
                // that moment.
                this._wb.Navigate(this.Case.CreateBookmarkReport());
            }
        }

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

        public bool IsBookMarkChanged
        {
            get
            {
                return (bool) base.GetValue(IsBookMarkChangedProperty);
            }
            set
            {
                base.SetValue(IsBookMarkChangedProperty, value);
            }
        }
    }
}
