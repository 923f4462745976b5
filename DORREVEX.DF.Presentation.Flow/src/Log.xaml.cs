/*
 * Shows the case's log report as HTML in a WinForms WebBrowser hosted inside myGrid, and lets the
 * user save that report as an HTML file. The browser host is created the first time the control
 * becomes visible, and on every later show the page is rebuilt from Case, so Case must be set
 * before the control is shown. Saving asks for a path, opens a loading window and starts an
 * asynchronous export. The export's completion callback goes through BeginInvokeEx to close the
 * window and offer to open the file, with dsr, loadingWindow and reportPath carrying state between
 * start and completion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using DORREVEX.DF.Domain;
using System.Diagnostics;
using DORREVEX.DF.ExternalCore;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 操作日志界面
    /// </summary>
    public partial class Log : UserControl,IView
    {
        /// <summary>
        /// The host and browser are created together, and _wb being null is the test for whether
        /// that has happened yet.
        /// </summary>
        private WindowsFormsHost _wfh = null;
        private System.Windows.Forms.WebBrowser _wb = null;
        private Case _Case = null;

        public Log()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 载入控件
        /// </summary>
        [Obsolete("界面已重构")]
        private void Log_Loaded(object sender, RoutedEventArgs e)
        {
            _wfh = new System.Windows.Forms.Integration.WindowsFormsHost();
            _wb = new System.Windows.Forms.WebBrowser();
            // Disabling shortcuts keeps browser key combinations from acting on the report page.
            _wb.WebBrowserShortcutsEnabled = false;

            _wfh.Child = _wb;
            myGrid.Children.Add(_wfh);
        }

        /// <summary>
        /// KeyDown事件
        /// </summary>
        [Obsolete("界面已重构")]

        private void wb_KeyDown(object sender, KeyEventArgs e)
        {
        }

        #region Case

        /// <summary>
        /// Case
        /// </summary>
        public Case Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
            }
        }

        /// <summary>
        /// 显示有效值更改
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is true only when the control becomes visible, so hiding it leaves the host
            // in the grid for reuse.
            if ((bool)e.NewValue)
            {
                // This guard makes sure the host is added to myGrid only once, however often the
                // control is shown.
                if (_wb == null)
                {
                    _wfh = new System.Windows.Forms.Integration.WindowsFormsHost();
                    _wb = new System.Windows.Forms.WebBrowser();
                    _wb.WebBrowserShortcutsEnabled = false;

                    _wfh.Child = _wb;
                    myGrid.Children.Add(_wfh);
                }

                // The report is regenerated on every show, so it reflects the current log, and a
                // null Case throws here.
                _wb.DocumentText = Case.CreateLogReport();
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The dialog fills path through ref, and when it returns false no export is started.
            string path = null;

            //保存文件对话框
            if (ResourceBrowser.SaveFileDialog(ref path,
                DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_CaoZuoRiZhiBaoGaohtml_03438"), "*.html"))
            {
                // Each export gets a new notifier, and its completion handler is attached before
                // the export begins.
                dsr = new DefaultAsynNotify();
                dsr.OnCompleted += _ReportCompleted;
                loadingWindow = DorrevexMessageBox.ShowLoading(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ZhengZaiDaoChu_03439"), true, null);

                //异步导出 日志
                reportPath = path;
                // The export runs asynchronously, and its completion is reported back through
                // dsr.OnCompleted.
                Case.ExportLogReport(reportPath, dsr);
            }
        }

        /// <summary>
        /// 显示导出信息。
        /// </summary>
        protected IAsynNotify dsr;
        protected Window loadingWindow;
        protected string reportPath;

        protected void _ReportCompleted()
        {
            // Closing the window and asking the question are handed to BeginInvokeEx as an Action
            // rather than run directly in the callback.
            ControlExtension.BeginInvokeEx(new Action(ShowReportCompleted));
        }

        protected void _ReportAdvance(double work, string message)
        {
        }

        /// <summary>
        /// 导出完成后关闭等待窗口并询问是否查看
        /// </summary>
        private void ShowReportCompleted()
        {
            if (loadingWindow != null)
            {
                loadingWindow.Close();
            }

            if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_DaoChuChengGong_03440"),
                DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_ChaKan_03441"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_GuanBi_03442"), true))
            {
                // reportPath still holds the path chosen when this export started.
                Shell.Open(reportPath);
            }
        }
        #endregion
    }
}
