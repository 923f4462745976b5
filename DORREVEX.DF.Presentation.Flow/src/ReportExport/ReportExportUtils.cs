/*
 * Shows a modal report window for one or more tree nodes of a case and handles the view model's
 * completion and error events. ExportReport puts the given nodes under a new root node named after
 * the report. It then builds the view, the window and the view model, subscribes the two static
 * handlers and blocks in ShowDialog. On completion the handler closes the window and acts on the
 * behavior type: for an export it offers to open index.html in the report folder, and for filing
 * it shows an info message. On error it shows the exception message, or the plain error text if
 * there is no exception.
 */
namespace DORREVEX.DF.Presentation.Flow.ReportExport
{
    using DORREVEX.Presentation.Core;
    using DORREVEX.DF.Domain;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using DORREVEX.XDD.Control;
    using System.Wpf.Control;
    using DORREVEX.DF.FoundationService.Localization;

    /// <summary>
    /// 报告导出工具类
    /// </summary>
    internal class ReportExportUtils
    {
        #region 静态方法

        /// <summary>
        /// 导出报告
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="nodeText">报告名称</param>
        /// <param name="nodeEnTitle">报告英文名称</param>
        internal static void ExportReport(Case localCase, DFTreeNode node, string nodeText, string nodeEnTitle)
        {
            // The single node is wrapped in a one-element list so both overloads share one code
            // path.
            ExportReport(localCase, new List<DFTreeNode>() { node }, nodeText, nodeEnTitle);
        }

        /// <summary>
        /// 导出报告
        /// </summary>
        /// <param name="nodes">节点</param>
        /// <param name="nodeText">报告名称</param>
        /// <param name="nodeEnTitle">报告英文名称</param>
        internal static void ExportReport(Case localCase, ICollection<DFTreeNode> nodes, string nodeText, string nodeEnTitle)
        {
            FileAnalysisReport report = new FileAnalysisReport();
            report.Case = localCase;
            var window = GlobalView.GetWindow(report, nodeText, nodeEnTitle, 600, 500);
            window.ShowInTaskbar = false;

            // The synthetic root gets the report name as its text and holds the passed nodes as
            // its children, e.g. three selected nodes become three children of one root.
            DFTreeNode node = new DFTreeNode();
            node.NodeText = nodeText;
            node.Nodes.AddRange(nodes);

            FileAnalysisReportViewModel vm = new FileAnalysisReportViewModel(localCase, node);
            vm.View = report;
            // The handlers are static and read everything they need from the event args, so they
            // hold no reference to this window or view model.
            vm.OnExecuteCompleted += new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            vm.OnExecuteError += new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);
            // The view model must be set before ShowDialog, because ShowDialog does not return
            // until the window is closed.
            window.DataContext = vm;

            window.ShowDialog();
        }

        /// <summary>
        /// 查看报告出错时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // An exception takes precedence over the plain error text; if both are missing or
                // blank, no message is shown.
                if (e.Error != null)
                {
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                }
                else
                    if (!string.IsNullOrWhiteSpace(e.ErrorMessage))
                    {
                        DorrevexMessageBox.ShowError(e.ErrorMessage, true);
                    }
            });
        }

        /// <summary>
        /// 查看报告执行完成过后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // Closing the view's window here is what lets the ShowDialog call in ExportReport
                // return.
                Window.GetWindow(e.View).Close();
                // BehaviorType is cast to the enum to choose the follow-up action; values other
                // than Export and Filed only close the window.
                var behavior = (FileAnalysisReportBehavior)e.BehaviorType;
                if (behavior == FileAnalysisReportBehavior.Export) // 导出
                {
                    if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_03704"), Language.Get("LANGKEY_ChaKan_03705"), Language.Get("LANGKEY_GuanBi_03706"), true))
                    {
                        // The report folder is read back from the view model bound to the view,
                        // e.g. a ReportPath of C:\r opens C:\r\index.html.
                        Shell.Open(Path.Combine(ControlExtension.GetViewModel<FileAnalysisReportViewModel>(e.View as UserControl).ReportPath, "index.html"));
                    }
                }
                else
                {
                    if (behavior == FileAnalysisReportBehavior.Filed) // 归档
                    {
                        // Filing ends with an info message only; no file is opened.
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_DaoChuShiBai_03707"), true, true);
                    }
                }
            });
        }

        #endregion
    }
}
