using System;
using System.IO;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// The HTML reports: operation log, forensics results, per-module analysis.
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// The operation log as an HTML page.
        /// </summary>
        public string CreateLogReport()
        {
            string[][] lines;
            lock (Logs)
            {
                lines = Logs.Select(l => new[] { l }).ToArray();
            }
            return Report("Operation log", HtmlReport.Table(new[] { "Log" }, lines));
        }

        public void ExportLogReport(string reportPath, IAsynNotify asyn)
        {
            RunJob(asyn, "Export log report " + reportPath, _ => File.WriteAllText(reportPath, CreateLogReport()));
        }

        /// <summary>
        /// Writes index.html of the forensics results (all, or the ticked ones) into the folder.
        /// </summary>
        public void ForensicsReportExport(string reportPath, ForensicsReportExportEnum exportEnum, IAsynNotify asyn)
        {
            WriteTreeReport(reportPath, "Forensics results", ForensicsResultTree, exportEnum == ForensicsReportExportEnum.Autoforensics, asyn);
        }

        /// <summary>
        /// Writes index.html of a module's result node (all, or the ticked items) into the folder.
        /// </summary>
        public void ExportFileAnalysisTreeReport(Case @case, DFTreeNode node, string reportPath, DefaultReportExportEnum exportEnum, IAsynNotify asyn)
        {
            @case.WriteTreeReport(reportPath, node.NodeText, node, exportEnum == DefaultReportExportEnum.ALL, asyn);
        }

        private void WriteTreeReport(string folder, string title, DFTreeNode node, bool isAll, IAsynNotify asyn)
        {
            RunJob(asyn, "Export report " + title + " to " + folder, _ =>
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "index.html"), Report(title, HtmlReport.Tree(node.Nodes, n => isAll || n.Checked == true)));
            });
        }

        /// <summary>
        /// A report page headed by the case's details.
        /// </summary>
        private string Report(string title, string body)
        {
            return HtmlReport.Page(title, HtmlReport.Table(new[] { "Case", "Type", "Examiner", "Examined", "Incident", "Remarks" },
                new[] { new object[] { Name, CaseType, CensorshipPeople, CensorshipTime, IncidentTime, Remarks } }) + body);
        }
    }
}
