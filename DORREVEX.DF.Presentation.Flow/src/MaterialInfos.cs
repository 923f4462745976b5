/*
 * Builds summary data for one tree node: recycle-bin deletion rows, the most recently deleted
 * entry, a pie breakdown of deleted-file types, and a pie breakdown of child totals across four
 * fixed categories plus a remainder. The constructor only creates empty collections, and nothing
 * is filled until Load runs. Load clears everything and runs the recycle-bin pass first, because
 * the important-info pass reads the last record that pass picks. Load only clears and adds to the
 * collection instances, so bound views see the items change.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    public class MaterialInfos : ViewModelBase
    {
        #region Private member
        private DFTreeNode _node;
        private ObservableCollection<ImportantInfo> _recycleBinRecords;
        private RecycleFileInfo _recycleBinLastRecord;
        private ObservableCollection<PieDataPoint> _recycleBinFileTypes;
        private ObservableCollection<PieDataPoint> _importantTypes;
        private ObservableCollection<ImportantInfo> _importantInfos; 
        /// <summary>
        /// A plain field, so setting it raises no change notification. Load sets it to true on the
        /// first call and nothing here resets it.
        /// </summary>
        public bool IsLoaded;
        #endregion

        #region Public member
        public DFTreeNode Node
        {
            get => _node;
            set
            {
                _node = value;
                RaisePropertyChanged("Node");
            }
        }

        public RecycleFileInfo RecycleBinLastRecord
        {
            get => _recycleBinLastRecord;
            set
            {
                _recycleBinLastRecord = value;
                RaisePropertyChanged("RecycleBinLastRecord");
            }
        }

        public ObservableCollection<ImportantInfo> RecycleBinRecords
        {
            get => _recycleBinRecords;
            set
            {
                _recycleBinRecords = value;
                RaisePropertyChanged("RecycleBinRecords");
            }
        }

        public ObservableCollection<PieDataPoint> RecycleBinFileTypes
        {
            get => _recycleBinFileTypes;
            set
            {
                _recycleBinFileTypes = value;
                RaisePropertyChanged("RecycleBinFileTypes");
            }
        }

        public ObservableCollection<PieDataPoint> ImportantTypes
        {
            get => _importantTypes;
            set
            {
                _importantTypes = value;
                RaisePropertyChanged("ImportantTypes");
            }
        }

        public ObservableCollection<ImportantInfo> ImportantInfos
        {
            get => _importantInfos;
            set
            {
                _importantInfos = value;
                RaisePropertyChanged("ImportantInfos");
            }
        }

        public MaterialInfos(DFTreeNode node)
        {
            _node = node;
            _importantInfos = new ObservableCollection<ImportantInfo>();
            _importantTypes = new ObservableCollection<PieDataPoint>();
            _recycleBinRecords = new ObservableCollection<ImportantInfo>();
            _recycleBinFileTypes = new ObservableCollection<PieDataPoint>();
        }

        /// <summary>
        /// IsLoaded is set before the node checks. A call made with a null Node, or a Node with no
        /// children, still counts as done and leaves every collection empty.
        /// </summary>
        public void Load()
        {
            if (IsLoaded)
                return;

            IsLoaded = true;
            ImportantInfos.Clear();
            ImportantTypes.Clear();
            RecycleBinRecords.Clear();
            RecycleBinFileTypes.Clear();
            // Reset through the property so the view is notified, and so the newest-record
            // comparison starts from nothing.
            RecycleBinLastRecord = null;

            if (Node == null)
                return;
            if (Node.Nodes.Count <= 0)
                return;

            // Must run first: it fills RecycleBinLastRecord, which LoadImportantInfos reads.
            LoadRecyleBinRecord();
            LoadImportantInfos();
            LoadImportantTypes();
        }
        #endregion

        #region Private member 
        /// <summary>
        /// Adds at most one row, for the newest recycle-bin entry. The icon is the parent's icon
        /// path appended to the application base directory, and it is just the directory when
        /// Parent is null.
        /// </summary>
        private void LoadImportantInfos()
        {
            ImportantInfo info;
            if (RecycleBinLastRecord != null)
            {
                info = new ImportantInfo
                {
                    Icon = $"{AppDomain.CurrentDomain.BaseDirectory}{RecycleBinLastRecord.Parent?.Icon}",
                    Content = $"{Language.Get("LANGKEY_ZuiHouShanChuWenJian_1")}：  {RecycleBinLastRecord.SourcePath}"
                };
                ImportantInfos.Add(info);
            }
        }

        /// <summary>
        /// Each of the four names is matched exactly against direct children only, and the
        /// TotalDesc of every match is summed. A name with no match still gets a zero-valued point.
        /// The last point holds what is left of Node.TotalDesc, clamped at zero: with TotalDesc 100
        /// and sums 40+20+10+0 it is 30, and if the sums reached 120 it would be 0.
        /// </summary>
        private void LoadImportantTypes()
        {
            var importantTypes = new[] { "即时通讯", "系统痕迹", "邮件解析", "上网记录" };
            var fileCount = 0;
            PieDataPoint point;
            foreach (var item in importantTypes)
            {
                List<DFTreeNode> folders = Node.Nodes.ToList().FindAll(g => g.NodeText == item);

                var count = 0;
                if (folders != null && folders.Count > 0)
                {
                    foreach (var folder in folders)
                    {
                        count += folder.TotalDesc;
                    }
                }
                fileCount += count;
                point = new PieDataPoint(item, count);
                ImportantTypes.Add(point);
            }
            var other = Node.TotalDesc - fileCount;
            ImportantTypes.Add(new PieDataPoint(Language.Get("LANGKEY_QiTa_1"), other > 0 ? other : 0));
        }

        private void LoadRecyleBinRecord()
        {
            var filetypeDict = new Dictionary<string, int>();

            // Visits every node whose text equals the fixed recycle-bin label and skips the empty
            // ones.
            foreach (var recycleNode in Node.GetNodes(p => p.NodeText == "回收站删除记录", true))
            {
                if (recycleNode.Nodes.Count <= 0)
                    continue;

                ImportantInfo info;
                foreach (var item in recycleNode.Nodes)
                {
                    RecycleFileInfo fileInfo;
                    // Children that are not RecycleFileInfo are ignored and add nothing to the
                    // rows or the type counts.
                    if ((fileInfo = item as RecycleFileInfo) != null)
                    {
                        info = new ImportantInfo
                        {
                            Icon = $"{AppDomain.CurrentDomain.BaseDirectory}{recycleNode.Icon}",
                            Content = fileInfo.SourcePath
                        };
                        RecycleBinRecords.Add(info);
                        // The strict comparison keeps the first entry seen when two share the
                        // newest RecycleTime.
                        if (RecycleBinLastRecord == null || fileInfo.RecycleTime > RecycleBinLastRecord.RecycleTime)
                        {
                            RecycleBinLastRecord = fileInfo;
                        }

                        AddRecycleBinFileTypes(filetypeDict, fileInfo);
                    }
                }
            }

            // Converted to points only after all matching nodes are scanned, so counts from
            // several recycle nodes merge per type.
            LoadRecycleBinFileTypes(filetypeDict);
        }

        /// <summary>
        /// Keeps the ten most frequent types as separate points in descending order and folds the
        /// rest into one extra point added last. With 13 types, the 11th to 13th counts are summed
        /// into it. With ten or fewer types, no extra point is made.
        /// </summary>
        private void LoadRecycleBinFileTypes(Dictionary<string, int> filetypeDict)
        {
            var itemcount = 10;
            var sortedDict = filetypeDict.OrderByDescending(p => p.Value);

            var i = 0;

            PieDataPoint otherPoint = null;

            foreach (var item in sortedDict)
            {
                i++;
                if (i > itemcount)
                {
                    if (otherPoint == null)
                    {
                        otherPoint = new PieDataPoint(Language.Get("LANGKEY_QiTa_1"), item.Value);
                    }
                    else
                    {
                        otherPoint.Value += item.Value;
                    }
                }
                else
                {
                    PieDataPoint point = new PieDataPoint(item.Key, item.Value);
                    RecycleBinFileTypes.Add(point);
                }
            }

            if (otherPoint != null)
            {
                RecycleBinFileTypes.Add(otherPoint);
            }
        }

        private void AddRecycleBinFileTypes(Dictionary<string, int> filetypeDict, RecycleFileInfo recycle)
        {
            var isFolder = recycle.IsFolder;
            var extension = recycle.Extension;

            // The folder check comes first, so a folder is never counted under the unknown-type
            // label, even if its extension is empty.
            if (isFolder)
            {
                extension = Language.Get("LANGKEY_WENJIANJIA_1");
            }

            if (string.IsNullOrEmpty(extension))
            {
                extension = Language.Get("LANGKEY_WeiZhiLeiXing_0001");
            }

            // Removing one leading dot and lowercasing makes ".TXT" and "txt" share the key "txt".
            // The localized labels go through the same steps.
            if (extension.StartsWith("."))
            {
                extension = extension.Remove(0, 1);
            }
            extension = extension.ToLower();


            if (filetypeDict.ContainsKey(extension))
            {
                filetypeDict[extension] = filetypeDict[extension] + 1;
            }
            else
            {
                filetypeDict.Add(extension, 1);
            }
        }
        #endregion

    }
}
