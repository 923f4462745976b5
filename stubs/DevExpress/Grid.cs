// Stand-in for the DevExpress WPF suite: the grid and tree-list types (columns, cell data, event args) that its callers name.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public class DataControlBase : Control
    {
    }

    /// <summary>
    /// Holds the columns of a grid.
    /// </summary>
    public class GridControl : DataControlBase
    {
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public CurrentItemChangedEventArgs(DataControlBase source, object oldItem, object newItem)
            : base(null, source)
        {
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; private set; }

        public object NewItem { get; private set; }
    }

    public class SelectedItemChangedEventArgs : CurrentItemChangedEventArgs
    {
        public SelectedItemChangedEventArgs(DataControlBase source, object oldItem, object newItem)
            : base(source, oldItem, newItem)
        {
        }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
    }

    /// <summary>
    /// Gives a tree list the children of an item.
    /// </summary>
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }

    /// <summary>
    /// A column: the field of the row it shows, its header, width (NaN: not set), place, and the template of its cells.
    /// </summary>
    public class GridColumn : FrameworkContentElement
    {
        public string FieldName { get; set; }

        public object Header { get; set; }

        public double Width { get; set; } = double.NaN;

        public int VisibleIndex { get; set; }

        public DataTemplate CellTemplate { get; set; }
    }

    public class TreeListColumn : GridColumn
    {
    }

    public class RowData
    {
        public object Row { get; set; }
    }

    /// <summary>
    /// The DataContext of a cell template.
    /// </summary>
    public class GridCellData
    {
        public RowData RowData { get; set; }

        /// <summary>
        /// The value of the column's field in the row.
        /// </summary>
        public object Value { get; set; }
    }

    public class EditGridCellData : GridCellData
    {
    }

    public enum NodeChangeType
    {
        Add,
        Expand
    }

    public class TreeListNode
    {
        public object Content { get; set; }

        public DefaultBoolean IsExpandButtonVisible { get; set; } = DefaultBoolean.Default;
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListNodeChangedEventArgs : EventArgs
    {
        public TreeListNodeChangedEventArgs(TreeListNode node, NodeChangeType changeType)
        {
            Node = node;
            ChangeType = changeType;
        }

        public TreeListNode Node { get; private set; }

        public NodeChangeType ChangeType { get; private set; }
    }
}
