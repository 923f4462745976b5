using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Utility;
using DORREVEX.DF.Utility;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Copying evidence files out (with an MD5 log) and exporting result data.
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// Copies the files (a folder: all below) into path, by structure or by file class; FileExportLog.html gives their MD5.
        /// </summary>
        public void ExportFiles(string path, bool isAll, bool keepStructure, List<FileX> files, IAsynNotify asyn)
        {
            RunJob(asyn, "Export files to " + path, _ =>
            {
                var chosen = new HashSet<DFTreeNode>(files);
                var items = files.SelectMany(f => f.Type == FileItemType.Folder || f.Type == FileItemType.Root ? f.GetSubFiles(s => s.Type != FileItemType.Folder) : new[] { f }).Distinct().ToList();
                var rows = new StringBuilder("<div><table width=\"100%\" class=\"gridtable\"><tr><th>No.</th><th>Name</th><th>MD5</th><th>Full path</th>"
                    + "<th>Attributes</th><th>Created</th><th>Accessed</th><th>Modified</th></tr>");
                var missing = new List<string>();
                int count = 0;
                foreach (var file in Progress(items, asyn, f => f.Name))
                {
                    string source = FileRecovery.RecoveryFile(file);
                    if (source == null)
                    {
                        missing.Add(file.Name);
                        continue;
                    }
                    string target = Path.Combine(path, keepStructure ? RelativePath(file, chosen) : Path.Combine(FileSignature.Category(file.Extension), file.Name));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(source, target, true);
                    rows.Append(HtmlReport.Row(new object[] { ++count, file.Name, new VerifyService(EnumVerifyType.MD5).GenerateVerifyCodeByFile(target),
                        file.FullPath, file.AttrubuteDesc, file.CreationDate, file.LastAccessDate, file.LastWriteDate }));
                }
                new FileExportReport().FileExportReportExport(path, rows);
                if (missing.Count > 0)
                {
                    throw new FileNotFoundException("The data of these files is not at hand: " + string.Join(", ", missing));
                }
            });
        }

        /// <summary>
        /// Copies the files at these paths (found in the evidence, else taken from the disk as they are).
        /// </summary>
        public void ExportFiles(string path, bool isAll, bool keepStructure, List<string> paths, IAsynNotify asyn)
        {
            var byPath = FindFiles(f => true).ToLookup(f => f.FullPath);
            ExportFiles(path, isAll, keepStructure, paths.Select(p => byPath[p].FirstOrDefault() ?? FileX.FromPath(p)).ToList(), asyn);
        }

        /// <summary>
        /// Writes the items of the nodes into ExportData.html in path, under their tree or one table per item type.
        /// </summary>
        public void ExportDatas(string path, bool isAll, bool keepStructure, List<DFTreeNode> nodes, IAsynNotify asyn)
        {
            RunJob(asyn, "Export data to " + path, _ =>
            {
                Directory.CreateDirectory(path);
                File.WriteAllText(Path.Combine(path, "ExportData.html"), Report("Data", HtmlReport.Tree(nodes, n => true, keepStructure)));
            });
        }

        /// <summary>
        /// Copies an evidence file ("*" before its path marks a logical node) into the case's folder; RecoveryPath gives the copy.
        /// </summary>
        public DFTreeNode ExportFileToCasePath(FileX file, bool overwrite)
        {
            string path = file.FullPath.TrimStart('*');
            var found = FindFiles(f => f.FullPath == path || f.DisplayPath == path).FirstOrDefault() ?? file;
            string source = FileRecovery.RecoveryFile(found) ?? (File.Exists(path) ? path : null);
            if (source != null)
            {
                string target = Path.Combine(CaseTempPath, "Export", Path.GetFileName(path));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (overwrite || !File.Exists(target))
                {
                    File.Copy(source, target, true);
                }
                FileRecovery.AddMapping(found, target);
            }
            return found;
        }

        /// <summary>
        /// True when the data of the file (a FileX or a FileRecoveryInfo) is at hand on this machine; RecoveryPath then names it.
        /// </summary>
        public bool RecoveryFile(DFTreeNode file)
        {
            if (file is FileX fileX)
            {
                string path = FileRecovery.RecoveryFile(fileX);
                fileX.RecoveryPath = path ?? fileX.RecoveryPath;
                return path != null;
            }
            return File.Exists((file as FileRecoveryInfo)?.RecoveryPath);
        }

        /// <summary>
        /// The names from the outermost chosen item down to the file.
        /// </summary>
        private static string RelativePath(FileX file, ISet<DFTreeNode> chosen)
        {
            var names = new List<string>();
            string result = file.Name;
            for (DFTreeNode node = file; node is FileX item && item.Type != FileItemType.Root; node = node.Parent)
            {
                names.Insert(0, item.Name);
                if (chosen.Contains(node))
                {
                    result = Path.Combine(names.ToArray());
                }
            }
            return result;
        }
    }
}
