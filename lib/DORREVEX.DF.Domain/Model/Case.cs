using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// A case: details, evidence and result trees; operations in Case.*.cs and stubs/engine.
    /// </summary>
    public partial class Case : ModelBase
    {
        public Case()
        {
            Devices = new List<Device>();
            FileSystemTree = new FileX { Type = FileItemType.Root, NodeType = DFTreeNodeType.DFTreeNode, IsCaseNode = true };
            ForensicsResultTree = new DFTreeNode { IsCaseNode = true };
            BookmarkTree = new Bookmark { Category = BookmarkType.BookmarkContainer, NodeType = DFTreeNodeType.Folder };
            SearchWords = new SearchWord { IsContainer = true, NodeType = DFTreeNodeType.Folder };
            SearchResultTree = new DFTreeNode();
            SecretSearchResultTree = new DFTreeNode();
            FileExtensionModifdTree = new DFTreeNode();
            ThumbsAnalyzeResultTree = new DFTreeNode();
            RawScanTree = new DFTreeNode();
            TimeLineTree = new TimeLineData();
            ClassificationFiles = new NodeCollection();
            FileFilterResult = new NodeCollection();
            EncryptFiles = new NodeCollection();
            VideoSectionTree = new NodeCollection();
            VideoTimeAnalysisResult = new NodeCollection();
            ImageDeepAnalysisResult = new NodeCollection();
        }

        public string Name { get; set; }

        public string CaseType { get; set; }

        /// <summary>
        /// Folder under which the case folder is made.
        /// </summary>
        public string WorkSpace { get; set; }

        public string CensorshipPeople { get; set; }

        public DateTime CensorshipTime { get; set; }

        public DateTime IncidentTime { get; set; }

        public string Remarks { get; set; }

        public bool IsAutoSave { get; set; }

        public DateTime CreateTime { get; set; }

        public EnumOSType OSType { get; set; }

        /// <summary>
        /// The case runs on the hardware duplicator.
        /// </summary>
        public bool IsMFSystem { get; set; }

        /// <summary>
        /// The case folder (WorkSpace\Name).
        /// </summary>
        [JsonIgnore]
        public string CasePath { get; set; }

        /// <summary>
        /// Folder for the case's temporary files (screenshots, recovered files...).
        /// </summary>
        [JsonIgnore]
        public string CaseTempPath { get; set; }

        /// <summary>
        /// The grid-column service that the presentation layer hands in.
        /// </summary>
        [JsonIgnore]
        public dynamic XddService { get; set; }

        public List<Device> Devices { get; set; }

        /// <summary>
        /// Root of the evidence files (FileX nodes).
        /// </summary>
        [JsonIgnore]
        public DFTreeNode FileSystemTree { get; set; }

        [JsonIgnore]
        public DFTreeNode ForensicsResultTree { get; set; }

        public Bookmark BookmarkTree { get; set; }

        /// <summary>
        /// Root folder of the keyword library (see GetSearchWords).
        /// </summary>
        public SearchWord SearchWords { get; set; }

        [JsonIgnore]
        public DFTreeNode SearchResultTree { get; set; }

        [JsonIgnore]
        public DFTreeNode SecretSearchResultTree { get; set; }

        [JsonIgnore]
        public DFTreeNode FileExtensionModifdTree { get; set; }

        [JsonIgnore]
        public DFTreeNode ThumbsAnalyzeResultTree { get; set; }

        [JsonIgnore]
        public DFTreeNode RawScanTree { get; set; }

        [JsonIgnore]
        public DFTreeNode MftTree { get; set; }

        [JsonIgnore]
        public TimeLineData TimeLineTree { get; set; }

        [JsonIgnore]
        public NodeCollection ClassificationFiles { get; set; }

        [JsonIgnore]
        public NodeCollection FileFilterResult { get; set; }

        [JsonIgnore]
        public NodeCollection EncryptFiles { get; set; }

        [JsonIgnore]
        public NodeCollection VideoSectionTree { get; set; }

        [JsonIgnore]
        public NodeCollection VideoTimeAnalysisResult { get; set; }

        [JsonIgnore]
        public NodeCollection ImageDeepAnalysisResult { get; set; }
    }
}
