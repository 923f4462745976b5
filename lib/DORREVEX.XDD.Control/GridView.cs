using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// Rows over a WPF DataGrid; columns from Columns and ColumnsSource, else ItemTemplate per row.
    /// </summary>
    public class GridView : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(GridView),
            new PropertyMetadata(null, (d, e) => ((GridView)d).OnItemsSourcePropertyChanged((IEnumerable)e.NewValue)));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(GridView),
            new PropertyMetadata(null, (d, e) => ((GridView)d).OnColumnsSourceChanged()));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((GridView)d).SelectRow(e.NewValue)));

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(GridView),
            new PropertyMetadata(null, (d, e) => ((GridView)d).ApplySearch()));

        public static readonly DependencyProperty GridContextMenuProperty = DependencyProperty.Register("GridContextMenu", typeof(ContextMenu), typeof(GridView),
            new PropertyMetadata(null, (d, e) => ((GridView)d)._Grid.ContextMenu = (ContextMenu)e.NewValue));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(GridView),
            new PropertyMetadata(null, (d, e) => ((GridView)d).BuildColumns()));

        private readonly DataGrid _Grid = new DataGrid
        {
            AutoGenerateColumns = false,
            CanUserAddRows = false,
            CanUserDeleteRows = false,
            IsReadOnly = true,
            HeadersVisibility = DataGridHeadersVisibility.Column,
            SelectionMode = DataGridSelectionMode.Extended,
            SelectionUnit = DataGridSelectionUnit.FullRow
        };

        private readonly GridControl _GridControl = new GridControl();

        private object _LastSelected;
        private bool _ColumnsSourceChanging;

        /// <summary>
        /// True while SearchText filters the rows.
        /// </summary>
        public bool _isSearchSource;

        public GridView()
        {
            _Grid.SelectionChanged += Grid_SelectionChanged;
            _Grid.MouseDoubleClick += (s, e) =>
            {
                if (ItemsControl.ContainerFromElement(_Grid, (DependencyObject)e.OriginalSource) is DataGridRow)
                {
                    OnRowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs());
                }
            };
            Columns.CollectionChanged += (s, e) =>
            {
                if (!_ColumnsSourceChanging)
                {
                    BuildColumns();
                }
            };
            Content = _Grid;
        }

        public event EventHandler<SelectedItemChangedEventArgs> OnSelectedChanged;

        public event EventHandler<RowDoubleClickEventArgs> OnRowDoubleClick;

        public event EventHandler<ItemsSourceChangedEventArgs> OnItemsSourceChanged;

        public ObservableCollection<GridColumn> Columns
        {
            get { return _GridControl.Columns; }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return (IEnumerable<IGridViewColumn>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public IList SelectedItems
        {
            get { return _Grid.SelectedItems; }
        }

        /// <summary>
        /// Shows only the rows with a column value containing this text.
        /// </summary>
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        /// <summary>
        /// The menu of the rows; the control's own ContextMenu shows where it is null.
        /// </summary>
        public ContextMenu GridContextMenu
        {
            get { return (ContextMenu)GetValue(GridContextMenuProperty); }
            set { SetValue(GridContextMenuProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// The column model; each column's VisibleIndex is its place, its Tag the IGridViewColumn it was made from.
        /// </summary>
        public GridControl GetGridControl()
        {
            return _GridControl;
        }

        public object GetSelectedValue()
        {
            return SelectedItem;
        }

        public void SetSelectedValue(object value)
        {
            SelectedItem = value;
        }

        /// <summary>
        /// Redraws the rows from the current values.
        /// </summary>
        public void Refresh()
        {
            _Grid.Items.Refresh();
        }

        public void ClearSorting()
        {
            _Grid.Items.SortDescriptions.Clear();
            foreach (var column in _Grid.Columns)
            {
                column.SortDirection = null;
            }
        }

        /// <summary>
        /// Drops the search filter.
        /// </summary>
        public void ClearPreSearchData()
        {
            SetCurrentValue(SearchTextProperty, string.Empty);
        }

        public MenuItem GetMenuItemByTag(string tag)
        {
            return WpfExtension.GetMenuItemByTag(this, tag);
        }

        private void OnItemsSourcePropertyChanged(IEnumerable items)
        {
            _Grid.ItemsSource = items;
            ApplySearch();
            OnItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs { NewItemsSource = items });
        }

        private void OnColumnsSourceChanged()
        {
            // The columns are built once, after all of them are swapped.
            _ColumnsSourceChanging = true;
            foreach (var column in Columns.Where(c => c.Tag is IGridViewColumn).ToList())
            {
                Columns.Remove(column);
            }
            foreach (var source in ColumnsSource ?? Enumerable.Empty<IGridViewColumn>())
            {
                Columns.Add(new GridColumn { FieldName = source.FieldName, Header = source.Header, Width = source.Width, CellTemplate = source.Template, Tag = source });
            }
            _ColumnsSourceChanging = false;
            BuildColumns();
        }

        private void BuildColumns()
        {
            _Grid.Columns.Clear();
            if (Columns.Count == 0 && ItemTemplate != null)
            {
                _Grid.Columns.Add(new CellColumn(row => new ContentPresenter { Content = row, ContentTemplate = ItemTemplate }) { Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                var column = Columns[i];
                column.VisibleIndex = i;
                _Grid.Columns.Add(new CellColumn(row => Cells.Create(column, row, this))
                {
                    Header = column.Header,
                    Width = double.IsNaN(column.Width) ? DataGridLength.Auto : new DataGridLength(column.Width),
                    SortMemberPath = column.FieldName,
                    CanUserSort = !string.IsNullOrEmpty(column.FieldName)
                });
            }
        }

        private void ApplySearch()
        {
            var text = SearchText;
            _isSearchSource = !string.IsNullOrEmpty(text);
            if (!_Grid.Items.CanFilter)
            {
                return;
            }
            var fields = Columns.Select(c => c.FieldName).Where(f => !string.IsNullOrEmpty(f)).ToList();
            _Grid.Items.Filter = !_isSearchSource ? null : (Predicate<object>)(row =>
                (fields.Count == 0 ? new[] { row } : fields.Select(f => Cells.GetValue(row, f)))
                    .Any(v => Convert.ToString(v)?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        private void SelectRow(object row)
        {
            if (_Grid.SelectedItem != row)
            {
                _Grid.SelectedItem = row;
                if (row != null)
                {
                    _Grid.ScrollIntoView(row);
                }
            }
        }

        private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = _Grid.SelectedItem;
            if (row == _LastSelected)
            {
                return;
            }
            var old = _LastSelected;
            _LastSelected = row;
            SetCurrentValue(SelectedItemProperty, row);
            OnSelectedChanged?.Invoke(this, new SelectedItemChangedEventArgs(null, old, row));
        }

        /// <summary>
        /// A column whose cells some function makes.
        /// </summary>
        private sealed class CellColumn : DataGridColumn
        {
            private readonly Func<object, FrameworkElement> _Create;

            public CellColumn(Func<object, FrameworkElement> create)
            {
                _Create = create;
            }

            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                return _Create(dataItem);
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
            {
                return _Create(dataItem);
            }
        }
    }
}
