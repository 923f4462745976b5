using System;
using System.Collections;
using System.Collections.Generic;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.LogicObject;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// View model of a TreeMulitiView: the tree's nodes, the views' items and columns, and the views.
    /// </summary>
    public class TreeMulitiViewViewModelBase : DFPageViewModelBase
    {
        private IEnumerable _TreeViewItemsSource;
        private IEnumerable _MultiViewItemsSource;
        private IEnumerable<IGridViewColumn> _MultiViewColumnSource;
        private bool initialized;

        public TreeMulitiViewViewModelBase()
        {
        }

        public TreeMulitiViewViewModelBase(Case @case)
            : base(@case)
        {
        }

        /// <summary>
        /// The module this view model shows; its own views are not created from ViewType.
        /// </summary>
        public string LinkedKey { get; set; }

        public string ModuleKey { get; set; }

        public string Label { get; set; }

        public Type ViewType { get; set; }

        /// <summary>
        /// The table of the module: its columns (used when no MultiViewColumnSource is set) and entity type.
        /// </summary>
        public Form Form { get; } = new Form();

        public List<MultiViewInfo> MultiViews { get; } = new List<MultiViewInfo>();

        public IEnumerable TreeViewItemsSource
        {
            get { return _TreeViewItemsSource; }
            set
            {
                _TreeViewItemsSource = value;
                OnPropertyChanged("TreeViewItemsSource");
            }
        }

        public IEnumerable MultiViewItemsSource
        {
            get { return _MultiViewItemsSource; }
            set
            {
                _MultiViewItemsSource = value;
                OnPropertyChanged("MultiViewItemsSource");
            }
        }

        public IEnumerable<IGridViewColumn> MultiViewColumnSource
        {
            get { return _MultiViewColumnSource ?? Form.Columns; }
            set
            {
                _MultiViewColumnSource = value;
                OnPropertyChanged("MultiViewColumnSource");
            }
        }

        /// <summary>
        /// Table columns by container kind.
        /// </summary>
        protected virtual Dictionary<string, GridViewColumn> TableColumnNameDictionary
        {
            get { return null; }
        }

        protected virtual List<string> TableGroupFieldNameList
        {
            get { return null; }
        }

        protected virtual List<string> TableSortFieldNameList
        {
            get { return null; }
        }

        /// <summary>
        /// Called each time the views are shown: binds the current data of the case.
        /// </summary>
        public virtual void OnActivate()
        {
        }

        /// <summary>
        /// Frees the data shown.
        /// </summary>
        public virtual void DeleteDatas()
        {
            TreeViewItemsSource = null;
            MultiViewItemsSource = null;
        }

        protected virtual void InitTreeViewItems()
        {
        }

        protected virtual void InitializeMultiViews()
        {
        }

        /// <summary>
        /// MultiViews, or when it is empty a list and a thumbnail view of this module.
        /// </summary>
        protected virtual List<MultiViewInfo> GetMultiViewInfo()
        {
            if (MultiViews.Count > 0)
            {
                return new List<MultiViewInfo>(MultiViews);
            }
            return new List<MultiViewInfo>
            {
                new MultiViewInfo { Label = Label, LinkedKey = LinkedKey ?? ModuleKey, ModuleKey = ModuleContainerToken.GridView },
                new MultiViewInfo { LinkedKey = LinkedKey ?? ModuleKey, ModuleKey = ModuleContainerToken.FileXThumbnialViewer }
            };
        }

        protected virtual IBindModel CreateNewObject()
        {
            return null;
        }

        /// <summary>
        /// Describes the analysis a view shows: this view model (case, tree and items).
        /// </summary>
        protected virtual object _CreateAnalysisInfo()
        {
            return this;
        }

        internal List<MultiViewInfo> Activate()
        {
            if (!initialized)
            {
                initialized = true;
                InitTreeViewItems();
                InitializeMultiViews();
            }
            var infos = GetMultiViewInfo();
            OnActivate();
            return infos;
        }
    }
}
