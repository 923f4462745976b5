/*
 * Configures a tree-and-multi-view page for file statistics by overriding hooks of its base view
 * model. It links the second view to the file-type icon field and takes the grid's column set from
 * the case's XDD service. It also groups table rows by file extension and sorts them by full path.
 * Each property getter builds a new collection on every read, so changing one returned collection
 * has no effect on the next read.
 */
using DevExpress.Xpf.Docking;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain.Maker;
using DORREVEX.DF.Domain.Surface;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Domain.Graph;
using DORREVEX.DF.Domain.Graph.Surface;
using DORREVEX.DF.Domain.Graph.Surface.Table;
using DORREVEX.DF.Domain.Platform;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;
using DORREVEX.XDD.DataFile.Maker;
using DORREVEX.XDD.TaskFlow;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Utility;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 文件分析管理器ViewModel
    /// </summary>
    public partial class FileDepthSearchManagerViewModel : DORREVEX.DF.Presentation.ViewControl.TreeMulitiViewViewModelBase
    {
        protected override List<MultiViewInfo> GetMultiViewInfo()
        {
            // Starts from the base class's view list and changes only one entry. The base list
            // must hold at least two entries, otherwise indexing entry 1 throws
            // ArgumentOutOfRangeException.
            List<MultiViewInfo> list = base.GetMultiViewInfo();
            // Index 1 is the second view. Its LinkedKey is set to the file-type icon property
            // name.
            list[1].LinkedKey = DORREVEX.XDD.Analysis.Model.Table.FSS_FileStatistics.PROP_fileTypeIcon;
            return list;
        }
        /// <summary>
        /// 表列名定义字典
        /// </summary>
        protected override Dictionary<string, GridViewColumn> TableColumnNameDictionary
        {
            get
            {
                Dictionary<string, GridViewColumn> dictionary = new Dictionary<string, GridViewColumn>();
                // The dictionary holds a single entry keyed by the grid-view token, so only that
                // container receives a column definition.
                dictionary
                    .Add(ModuleContainerToken.GridView
                    , Case.XddService.CreateFSSGridViewColumn());
                return dictionary;
            }
        }
        /// <summary>
        /// 表分组字段列表
        /// </summary>
        protected override List<string> TableGroupFieldNameList
        {
            get
            {
                List<string> list = new List<string>();
                // Grouping uses one field, the extension, so rows that share an extension fall
                // into the same group.
                list.Add(DORREVEX.XDD.Analysis.Model.Table.FSS_FileStatistics.PROP_extension);
                return list;
            }
        }
        /// <summary>
        /// 表默认排序字段列表
        /// </summary>
        protected override List<string> TableSortFieldNameList
        {
            get
            {
                List<string> list = new List<string>();
                // The default sort has one key, the full path.
                list.Add(DORREVEX.XDD.Analysis.Model.Table.FSS_FileStatistics.PROP_fullPath);
                return list;
            }
        }
    }
}
