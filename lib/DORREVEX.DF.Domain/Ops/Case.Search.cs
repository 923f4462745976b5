using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// File-name search and keyword search in the files' content, into SearchResultTree.
    /// </summary>
    public partial class Case
    {
        static Case()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Files whose name is a keyword (exact: the whole name, or the name less its extension) or holds one; any case.
        /// </summary>
        public void FastFileSearch(FileQuery query)
        {
            RunJob(query.Asyn, "File name search " + string.Join(" ", query.Keywords), context =>
            {
                var files = FindCheckFiles(query.OnlyTheSelected).ToList();
                var hits = query.Keywords.Distinct().Select(k => (Word: k, Hits: new List<SearchResult>())).ToList();
                foreach (var file in Progress(files, query.Asyn, f => f.Name))
                {
                    foreach (var key in hits.Where(k => query.ExactMatch
                        ? file.Name.Equals(k.Word, StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(file.Name).Equals(k.Word, StringComparison.OrdinalIgnoreCase)
                        : file.Name.Contains(k.Word, StringComparison.OrdinalIgnoreCase)))
                    {
                        key.Hits.Add(Hit(file, key.Word, 0));
                    }
                }
                PublishHits(context, hits);
            });
        }

        /// <summary>
        /// Files (within the extension and time filters) whose content, read in the word's encodings, holds a word; with IsFindCompress also the entries of zip archives. Free space (IsFindFreeSpace) needs the disk engine and is not searched.
        /// </summary>
        public void DeepFileSearch(SearchParameter parameter)
        {
            var words = parameter.SearchWords.Where(w => !string.IsNullOrEmpty(w.Key)).ToList();
            RunJob(parameter.Asyn, "Keyword search " + string.Join(" ", words.Select(w => w.Key)), context =>
            {
                var only = Extensions(parameter.OnlyExtends, parameter.OnlyExtendArray);
                var not = Extensions(parameter.NotExtends, parameter.NotExtendArray);
                var files = FindCheckFiles(parameter.OnlyTheSelected).Where(f => (only == null || only.Contains(f.Extension)) && (not == null || !not.Contains(f.Extension))
                    && (!parameter.IsFilterCreateTime || Within(f.CreationDate, parameter.StartCreateTime, parameter.EndCratetime))
                    && (!parameter.IsFilterModifyTime || Within(f.LastWriteDate, parameter.StartModifyTime, parameter.EndModifyTime))
                    && (!parameter.IsFilterAccessTime || Within(f.LastAccessDate, parameter.StartAccessTime, parameter.EndAccessTime))).ToList();
                var hits = words.Select(w => (Word: w.Key, Hits: new List<SearchResult>())).ToList();
                void Search(FileX file, byte[] data, string entry)
                {
                    var texts = new Dictionary<string, string>();
                    for (int i = 0; i < words.Count && data != null; i++)
                    {
                        var match = (words[i].Encodings == null || words[i].Encodings.Length == 0 ? new[] { "gb2312" } : words[i].Encodings)
                            .Select(name => Find(words[i], texts.TryGetValue(name, out string text) ? text : texts[name] = Decode(name, data))).FirstOrDefault(m => m != null && m.Success);
                        if (match != null)
                        {
                            hits[i].Hits.Add(Hit(file, match.Value, match.Index, entry));
                        }
                    }
                }
                foreach (var file in Progress(files, parameter.Asyn, f => f.Name))
                {
                    byte[] data = FileRecovery.ReadFileBytes(file);
                    Search(file, data, null);
                    if (parameter.IsFindCompress && data != null && file.Extension.Equals("zip", StringComparison.OrdinalIgnoreCase))
                    {
                        // Each file entry (not a folder) is read, then searched as a file of its own. An archive
                        // whose entries cannot be read (an encrypted one) is searched by its raw bytes only.
                        List<(string Name, byte[] Data)> entries;
                        try
                        {
                            using (var zip = new ZipArchive(new MemoryStream(data)))
                            {
                                entries = zip.Entries.Where(e => e.Name.Length > 0).Select(e => (e.FullName, Read(e))).ToList();
                            }
                        }
                        catch (InvalidDataException)
                        {
                            continue;
                        }
                        foreach (var entry in entries)
                        {
                            Search(file, entry.Data, entry.Name);
                        }
                    }
                }
                PublishHits(context, hits);
            });
        }

        private static byte[] Read(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            {
                var content = new MemoryStream();
                stream.CopyTo(content);
                return content.ToArray();
            }
        }

        private static Match Find(SearchWord word, string text)
        {
            var options = word.IsIngoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
            return text == null ? null : Regex.Match(text, word.IsRegularExp ? word.Key : Regex.Escape(word.Key), options);
        }

        private static string Decode(string encoding, byte[] data)
        {
            try
            {
                return Encoding.GetEncoding(encoding.Trim()).GetString(data);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static HashSet<string> Extensions(bool enabled, string list)
        {
            return enabled ? new HashSet<string>(list.Split(new[] { ';', ',', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.TrimStart('*', '.')), StringComparer.OrdinalIgnoreCase) : null;
        }

        /// <summary>
        /// True when the value is known and lies within the bounds (both included; a null bound is open).
        /// </summary>
        private static bool Within<T>(T? value, T? start, T? end) where T : struct, IComparable<T>
        {
            return value.HasValue && (start == null || value.Value.CompareTo(start.Value) >= 0) && (end == null || value.Value.CompareTo(end.Value) <= 0);
        }

        /// <summary>
        /// A hit in the file, or in the entry of the file (an archive) that entry names: the hit's name and path then name both.
        /// </summary>
        private static SearchResult Hit(FileX file, string word, long offset, string entry = null)
        {
            return new SearchResult { ID = Guid.NewGuid().ToString(), NodeText = entry == null ? file.Name : Path.Combine(file.Name, entry), Word = word, Offset = offset, FileFullPath = entry == null ? file.FullPath : Path.Combine(file.FullPath, entry), SourcePath = file.FullPath, RelateFilex = file, NodeType = DFTreeNodeType.Leaf };
        }

        /// <summary>
        /// One node per word that was found (a final node), holding a hit per file (or archive entry).
        /// </summary>
        private void PublishHits(System.Threading.SynchronizationContext context, List<(string Word, List<SearchResult> Hits)> hits)
        {
            Publish(context, SearchResultTree.Nodes, hits.Where(h => h.Hits.Count > 0)
                .Select(h => Group(new SearchResult { NodeText = h.Word, Word = h.Word, NodeType = DFTreeNodeType.Final }, h.Hits)).ToList());
        }
    }
}
