using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace DORREVEX.DF.Domain
{
    public enum PolicyNodeLevelEnum
    {
        Type1,
        Node,
        子节点,
        叶子节点
    }

    public enum TimeLineTypeToken
    {
        TimeLine_TreeNode,
        FileX
    }

    public enum DefaultReportExportEnum
    {
        ALL,
        Checked
    }

    public enum ForensicsReportExportEnum
    {
        Autoforensics,
        Select
    }

    public enum BitLockerStatus
    {
        kBitLockerStatus_ok,
        kBitLockerStatus_error_key
    }

    /// <summary>
    /// An item that the automatic forensics can extract.
    /// </summary>
    public class ExtractItem : ModelBase
    {
        /// <summary>
        /// A new item starts unticked (false), not null.
        /// </summary>
        private bool? _Checked = false;
        private ObservableCollection<ExtractItem> _Items;

        public string Name { get; set; }

        public bool? Checked
        {
            get { return _Checked; }
            set
            {
                _Checked = value;
                OnPropertyChanged("Checked");
            }
        }

        /// <summary>
        /// The items below (a group's; a leaf has none); each gets this item as Parent when added.
        /// </summary>
        public ObservableCollection<ExtractItem> Items
        {
            get { return _Items; }
            set
            {
                _Items = value;
                if (value != null)
                {
                    // Items added later get Parent too. e.NewItems is null for removals and
                    // resets, which SetParent treats as no items.
                    value.CollectionChanged += (s, e) => SetParent(e.NewItems);
                    // This covers the items already in the new collection.
                    SetParent(value);
                }
            }
        }

        /// <summary>
        /// Left out of the JSON since Items holds the children and each child points back here. On
        /// reading, the Items setter sets it again.
        /// </summary>
        [JsonIgnore]
        public ExtractItem Parent { get; set; }

        private void SetParent(System.Collections.IList items)
        {
            foreach (ExtractItem item in items ?? Array.Empty<ExtractItem>())
            {
                item.Parent = this;
            }
        }
    }

    /// <summary>
    /// A node of an extraction policy.
    /// </summary>
    public class PolicyNode : ModelBase
    {
        public PolicyNode()
        {
            // Nodes starts empty, so a new node can take children without a null check.
            Nodes = new List<PolicyNode>();
        }

        public string Name { get; set; }

        public PolicyNodeLevelEnum NodeLevel { get; set; }

        public List<PolicyNode> Nodes { get; set; }
    }

    public class SecretTypes : ModelBase
    {
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// A node of the timeline: a time span, or a file in it.
    /// </summary>
    public class TimeLineData : DFTreeNode
    {
        public TimeLineTypeToken Type { get; set; }

        public bool IsFileChecked { get; set; }

        public bool IsTraceChecked { get; set; }
    }

    public class VideoTimeInfo : DFTreeNode
    {
        public string SavePath { get; set; }
    }

    public class ImageDeepAnalysisEntity : DFTreeNode
    {
        public string FileName { get; set; }

        public string ImagePath { get; set; }
    }

    /// <summary>
    /// A record of the recycle bin.
    /// </summary>
    public class RecycleFileInfo : DFTreeNode
    {
        public string SourcePath { get; set; }

        public string Extension { get; set; }

        public bool IsFolder { get; set; }

        public DateTime? RecycleTime { get; set; }
    }

    /// <summary>
    /// The case's evidence summary node of the forensics result tree.
    /// </summary>
    public class CaseBaseInformation : DFTreeNode
    {
        public List<Device> Devices { get; set; }
    }

    public class Residence : DFTreeNode
    {
    }

    public class RegTreeNode : DFTreeNode
    {
    }

    public class RegValuekey : DFTreeNode
    {
    }

    public class Global
    {
    }

    public class IgnoreCaseStringComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes the lowered text so that strings Equals takes as the same, such as "Img.JPG" and
        /// "img.jpg", give one hash. Null hashes to 0 and equals only null.
        /// </summary>
        public int GetHashCode(string obj)
        {
            return obj == null ? 0 : obj.ToLowerInvariant().GetHashCode();
        }
    }

    public static class Constants
    {
        /// <summary>
        /// Lower case and without the leading dot.
        /// </summary>
        public static readonly string[] ImageExtensions = { "jpg", "jpeg", "png", "bmp", "gif", "tif", "tiff", "ico" };
    }

    /// <summary>
    /// A chat of the forensics results.
    /// </summary>
    public interface IConversation
    {
        string NickName { get; }

        string AccountInfo { get; }

        string AvatarImage { get; }

        DateTime? Date { get; }

        object SendState { get; }

        IEnumerable<object> MessageList { get; }
    }
}
