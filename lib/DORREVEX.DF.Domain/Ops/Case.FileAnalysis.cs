using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;
using System.Linq;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// File filter, classification by type, disguised extensions and the timeline of file times.
    /// </summary>
    public partial class Case
    {
        /// <summary>
        /// FileFilterResult: the files under root whose name holds (or matches) a ';' term, within the bounds switched on.
        /// </summary>
        public void FilesFilter(DFTreeNode root, FileFilterParameter filter, IAsynNotify asyn)
        {
            RunJob(asyn, "File filter " + filter.FileName, context =>
            {
                // A null or blank FileName gives no terms, and no terms lets every name through.
                // For example, "a*.jpg; ;log" gives the two terms "a*.jpg" and "log".
                var terms = (filter.FileName ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var files = root.GetSubNodes(n => n is FileX f && f.Type == FileItemType.File).Cast<FileX>().ToList();
                // With a wildcard, "*.jpg" matches "A.JPG" but not "a.jpg.txt". Without one, "log"
                // matches any name containing it, such as "Catalog.db".
                var found = Progress(files, asyn, f => f.Name).Where(f =>
                    (terms.Length == 0 || terms.Any(t => t.IndexOfAny(new[] { '*', '?' }) >= 0 ? FileSystemName.MatchesSimpleExpression(t, f.Name) : f.Name.Contains(t, StringComparison.OrdinalIgnoreCase)))
                    && (!filter.IsFileSize || Within<long>(f.Size, filter.FileSizeMin, filter.FileSizeMax))
                    && (!filter.IsCreationDate || Within(f.CreationDate, filter.CreationDateStart, filter.CreationDateEnd))
                    && (!filter.IsLastWriteDate || Within(f.LastWriteDate, filter.LastWriteDateStart, filter.LastWriteDateEnd))
                    && (!filter.IsLastAccessDate || Within(f.LastAccessDate, filter.LastAccessDateStart, filter.LastAccessDateEnd)))
                    .Select(Entity).ToList();
                Publish(context, FileFilterResult, found);
            });
        }

        /// <summary>
        /// ClassificationFiles: a final node per class, by extension in fast mode, else by signature.
        /// </summary>
        public void FileClassificationAnalysis(FileClassification args)
        {
            RunJob(args.Asyn, "File classification", context =>
            {
                var files = FindCheckFiles(args.OnlyTheSelected).ToList();
                var classes = new List<(string Category, FileX File)>();
                foreach (var file in Progress(files, args.Asyn, f => f.Name))
                {
                    // Fast mode never reads file data; a null kind falls back to the extension.
                    string[] kind = args.FastModeEnable ? null : Signature(file);
                    // A signature that lists the file's own extension keeps that extension, so
                    // several spellings of one kind stay as given. A signature that disagrees
                    // classes the file by its first detected extension.
                    classes.Add((FileSignature.Category(kind == null || kind.Contains(file.Extension, StringComparer.OrdinalIgnoreCase) ? file.Extension : kind[0]), file));
                }
                Publish(context, ClassificationFiles, classes.GroupBy(c => c.Category).OrderBy(g => g.Key).Select(g =>
                    Group(new DFTreeNode { NodeText = g.Key, NodeType = DFTreeNodeType.Final }, g.Select(c => Entity(c.File)))).ToList());
            });
        }

        /// <summary>
        /// Files whose signature shows a kind that their extension does not name, under a node per real extension.
        /// </summary>
        public void SuspiciousFileAnalysis(bool onlyTheSelected, IAsynNotify asyn)
        {
            RunJob(asyn, "Suspicious file analysis", context =>
            {
                var files = FindCheckFiles(onlyTheSelected).ToList();
                var found = new List<FileExtensionModifiedInfo>();
                foreach (var file in Progress(files, asyn, f => f.Name))
                {
                    string[] kind = Signature(file);
                    // A file with no detectable signature is never reported. Matching any one of
                    // the kind's extensions is enough to pass.
                    if (kind != null && !kind.Contains(file.Extension, StringComparer.OrdinalIgnoreCase))
                    {
                        var info = Proxy<FileExtensionModifiedInfo>(file);
                        info.ProxyFileX = file;
                        info.RealExtensionName = kind[0];
                        found.Add(info);
                    }
                }
                // Groups come in the order each real extension is first met, not sorted.
                Publish(context, FileExtensionModifdTree.Nodes, found.GroupBy(f => f.RealExtensionName)
                    .Select(g => Group(new DFTreeNode { NodeText = g.Key, NodeType = DFTreeNodeType.Final }, g)).ToList());
            });
        }

        /// <summary>
        /// TimeLineTree: years, months and days (final) holding the files created, modified or accessed that day.
        /// </summary>
        public void TimeLineAnalysis(Case @case, TimeLineArgs args, IAsynNotify asyn)
        {
            // Files, job and tree all come from @case.
            @case.RunJob(asyn, "Timeline analysis", context =>
            {
                var files = @case.FindCheckFiles(false).ToList();
                // Dates lose their time of day and are made distinct per file. A file created and
                // modified on one day is listed once under that day, and one with three different
                // dates is listed under three days. A file with no dates appears nowhere.
                var days = Progress(files, asyn, f => f.Name)
                    .SelectMany(f => new[] { f.CreationDate, f.LastWriteDate, f.LastAccessDate }.Where(t => t.HasValue).Select(t => t.Value.Date).Distinct().Select(d => (Day: d, File: f)))
                    .ToList();
                // The labels are the year, then year-month with a two-digit month, then yyyy-MM-dd
                // for the day. Each level is sorted ascending.
                Publish(context, @case.TimeLineTree.Nodes, days.GroupBy(e => e.Day.Year).OrderBy(y => y.Key).Select(y =>
                    Span(y.Key.ToString(), false, y.GroupBy(e => e.Day.Month).OrderBy(m => m.Key).Select(m =>
                        Span(y.Key + "-" + m.Key.ToString("00"), false, m.GroupBy(e => e.Day).OrderBy(d => d.Key).Select(d =>
                            Span(d.Key.ToString("yyyy-MM-dd"), true, d.Select(e => new TimeLineData { ID = Guid.NewGuid().ToString(), Type = TimeLineTypeToken.FileX, NodeText = e.File.Name, NodeType = DFTreeNodeType.Leaf })))))))
                    .ToList());
            });
        }

        private static TimeLineData Span(string text, bool isDay, IEnumerable<TimeLineData> items)
        {
            return Group(new TimeLineData { NodeText = text, Type = TimeLineTypeToken.TimeLine_TreeNode, NodeType = isDay ? DFTreeNodeType.Final : DFTreeNodeType.Folder }, items);
        }

        /// <summary>
        /// The extensions of the kind that the file's data shows, or null.
        /// </summary>
        private static string[] Signature(FileX file)
        {
            string path = FileRecovery.RecoveryFile(file);
            return path == null ? null : FileSignature.Detect(path);
        }
    }
}
