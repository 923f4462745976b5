using System;
using System.Collections;
using System.Collections.Generic;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Image;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// A page that shows a case.
    /// </summary>
    public interface IView
    {
        Case Case { get; set; }
    }

    /// <summary>
    /// A view that a MultiView hosts: it lists ItemsSource with ColumnsSource.
    /// </summary>
    public interface IViewControl
    {
        Case Case { get; set; }

        bool IsDistinct { get; set; }

        /// <summary>
        /// The node whose items are listed.
        /// </summary>
        object ItemsSourceOwner { get; set; }

        IEnumerable ItemsSource { get; set; }

        IEnumerable<IGridViewColumn> ColumnsSource { get; set; }

        TreeView OwnerTreeView { get; set; }

        MultiView OwnerMultiView { get; set; }

        string OwnerModuleToken { get; set; }

        /// <summary>
        /// Selects the item, following another view of the same MultiView.
        /// </summary>
        void SetSyncSelected(object obj);
    }

    /// <summary>
    /// A model that a module view is bound to.
    /// </summary>
    public interface IBindModel
    {
    }

    /// <summary>
    /// One view of a MultiView: its label, the container kind and the module it belongs to.
    /// </summary>
    public class MultiViewInfo
    {
        public string Label { get; set; }

        /// <summary>
        /// The module (data) the view shows; the views get it as OwnerModuleToken.
        /// </summary>
        public string LinkedKey { get; set; }

        /// <summary>
        /// The kind of view (a ModuleContainerToken).
        /// </summary>
        public string ModuleKey { get; set; }

        /// <summary>
        /// The view's type, when it is a FrameworkElement.
        /// </summary>
        public Type ViewType { get; set; }

        public object AnalysisInfo { get; set; }

        public DataItemView DataItemViewMode { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }

    /// <summary>
    /// The kinds of module views; a ModuleContainer named container_&lt;token&gt; hosts its kind.
    /// </summary>
    public static class ModuleContainerToken
    {
        public const string GridView = "GridView";
        public const string FileXThumbnialViewer = "FileXThumbnialViewer";
        public const string ConversationViewer = "ConversationViewer";
        public const string Report = "Report";
        public const string Registry = "Registry";
    }

    /// <summary>
    /// Only aliased (RawScanViewModel); the Flow's own ModuleLinkedToken holds the tokens.
    /// </summary>
    public static class ModuleLinkedToken
    {
    }
}

namespace DORREVEX.DF.Presentation.Image
{
    public enum DataItemView
    {
        ListView
    }

    public class ThumbManagerModel : DORREVEX.DF.Presentation.ViewControl.IBindModel
    {
        public List<DORREVEX.DF.Presentation.ViewControl.MultiViewInfo> MultiInfos { get; } = new List<DORREVEX.DF.Presentation.ViewControl.MultiViewInfo>();
    }
}

namespace DORREVEX.DF.Presentation.LogicObject
{
    /// <summary>
    /// The columns and the entity type of a module's table.
    /// </summary>
    public class Form
    {
        public GridViewColumnBase[] Columns { get; set; }

        public FormCondition Condition { get; } = new FormCondition();
    }

    public class FormCondition
    {
        public Type EntityType { get; set; }
    }
}
