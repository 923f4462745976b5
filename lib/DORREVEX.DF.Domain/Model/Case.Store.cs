using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Case folder, project file (.xpj), case history and the operation log.
    /// </summary>
    public partial class Case
    {
        private static readonly JsonSerializerOptions _JsonOptions = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>
        /// The evidence that was added from files and folders (walked again on Open).
        /// </summary>
        public List<FileX> Evidences { get; set; } = new List<FileX>();

        /// <summary>
        /// The operation log.
        /// </summary>
        public List<string> Logs { get; set; } = new List<string>();

        /// <summary>
        /// The case history that the case management list reads.
        /// </summary>
        public static string HistoryPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "historyCaseMapping.json"); }
        }

        /// <summary>
        /// Makes the case folder WorkSpace\Name with its project file and enters it in the history.
        /// </summary>
        public void Create()
        {
            CasePath = Path.Combine(WorkSpace, Name);
            Directory.CreateDirectory(CasePath);
            CreateTime = DateTime.Now;
            WriteLog("Create case " + Name);
            Save();
            AddToHistory();
        }

        /// <summary>
        /// Writes the case data into its project file.
        /// </summary>
        public void Save()
        {
            CaseTempPath = Path.Combine(CasePath, "Temp");
            Directory.CreateDirectory(CaseTempPath);
            string projectFile = Path.Combine(CasePath, Name + ".xpj");
            foreach (var old in Directory.GetFiles(CasePath, "*.xpj").Where(f => !f.Equals(projectFile, StringComparison.OrdinalIgnoreCase)))
            {
                File.Delete(old);
            }
            File.WriteAllText(projectFile, JsonSerializer.Serialize(this, _JsonOptions), Encoding.UTF8);
            FileRecovery.MappingPath = Path.Combine(CasePath, "recovery.json");
            FileRecovery.SavaMappingPath();
        }

        /// <summary>
        /// Loads a case from its project file; the file and folder evidence is walked again.
        /// </summary>
        public static Case Open(string xpjPath)
        {
            var @case = JsonSerializer.Deserialize<Case>(File.ReadAllText(xpjPath, Encoding.UTF8), _JsonOptions);
            @case.CasePath = Path.GetDirectoryName(Path.GetFullPath(xpjPath));
            @case.CaseTempPath = Path.Combine(@case.CasePath, "Temp");
            Directory.CreateDirectory(@case.CaseTempPath);
            FileRecovery.LoadMappingPath(Path.Combine(@case.CasePath, "recovery.json"));
            foreach (var evidence in @case.Evidences)
            {
                var node = FileX.FromPath(evidence.FullPath, evidence.Name);
                node.ID = evidence.ID;
                @case.FileSystemTree.Nodes.Add(node);
            }
            foreach (var mirror in @case.Devices.OfType<Mirror>())
            {
                var node = MirrorNode(mirror);
                node.DisplayName = mirror.Alias.IsValid() ? mirror.Name + " (" + mirror.Alias + ")" : mirror.Name;
                @case.FileSystemTree.Nodes.Add(node);
            }
            ResolveBookmarks(@case.BookmarkTree, @case.FindFiles(f => true).ToLookup(f => f.FullPath));
            @case.UpdateCaseBaseInformation();
            @case.WriteLog("Open case " + @case.Name);
            return @case;
        }

        private static void ResolveBookmarks(DFTreeNode node, ILookup<string, FileX> files)
        {
            foreach (var bookmark in node.Nodes.OfType<Bookmark>())
            {
                if (bookmark.RelatedData == null && bookmark.RelatedPath != null)
                {
                    bookmark.RelatedData = files[bookmark.RelatedPath].FirstOrDefault();
                }
                ResolveBookmarks(bookmark, files);
            }
        }

        /// <summary>
        /// Appends a line to the operation log.
        /// </summary>
        public void WriteLog(string text)
        {
            lock (Logs)
            {
                Logs.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, text));
            }
        }

        private static readonly object _HistoryLock = new object();

        /// <summary>
        /// Enters the case in the history (the keys of the Flow's HistoryCaseModel), once.
        /// </summary>
        private void AddToHistory()
        {
            lock (_HistoryLock)
            {
                var history = File.Exists(HistoryPath) ? JsonNode.Parse(File.ReadAllText(HistoryPath, Encoding.UTF8)).AsArray() : new JsonArray();
                if (!history.Any(h => (string)h["CasePath"] == CasePath))
                {
                    history.Add(new JsonObject { ["CasePath"] = CasePath, ["CaseName"] = Name, ["CreateTime"] = CreateTime, ["LastTime"] = CreateTime, ["Materials"] = new JsonArray() });
                    File.WriteAllText(HistoryPath, history.ToJsonString(), Encoding.UTF8);
                }
            }
        }
    }
}
