using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// A tree over a WPF TreeView whose nodes are made on first expand; children from ChildNodesSelector, else Nodes.
    /// </summary>
    public class TreeView : UserControl
    {
        /// <summary>
        /// Moving the handler to the new collection stops a replaced source from still triggering
        /// rebuilds. Any new value rebuilds at once, observable or not.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(TreeView),
            new PropertyMetadata(null, (d, e) =>
            {
                var tree = (TreeView)d;
                if (e.OldValue is INotifyCollectionChanged oldItems)
                {
                    oldItems.CollectionChanged -= tree.Roots_CollectionChanged;
                }
                if (e.NewValue is INotifyCollectionChanged newItems)
                {
                    newItems.CollectionChanged += tree.Roots_CollectionChanged;
                }
                tree.Refresh();
            }));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(TreeView),
            new PropertyMetadata(null, (d, e) => ((TreeView)d).Refresh()));

        public static readonly DependencyProperty ChildNodesSelectorProperty = DependencyProperty.Register("ChildNodesSelector", typeof(IChildNodesSelector), typeof(TreeView),
            new PropertyMetadata(null, (d, e) => ((TreeView)d).Refresh()));

        /// <summary>
        /// ChangeSelection sets _Selected before writing this property, so this callback then sees
        /// equal values and does not select again.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) =>
            {
                var tree = (TreeView)d;
                if (e.NewValue != tree._Selected)
                {
                    tree.SetSelectedValue(e.NewValue);
                }
            }));

        /// <summary>
        /// A dummy child that shows an expander before the children exist. A node still holding it
        /// has never been built; Sync replaces it on first expand.
        /// </summary>
        private static readonly object Placeholder = new object();

        private readonly System.Windows.Controls.TreeView _Tree = new System.Windows.Controls.TreeView();

        /// <summary>
        /// Data is matched to its node by reference, so items that override Equals keep separate
        /// nodes. Null data is never a key.
        /// </summary>
        private readonly Dictionary<object, TreeViewItem> _Items = new Dictionary<object, TreeViewItem>(ReferenceEqualityComparer.Instance);

        private object _Selected;

        /// <summary>
        /// True while nodes are rebuilt, so the selection changes WPF raises while items are
        /// cleared and re-added never reach SelectedItem.
        /// </summary>
        private bool _Updating;

        public TreeView()
        {
            _Tree.SelectedItemChanged += (s, e) =>
            {
                if (!_Updating)
                {
                    ChangeSelection(((_Tree.SelectedItem as TreeViewItem)?.Tag as TreeListNode)?.Content);
                }
            };
            // Right-click selects the node under the pointer, so a context menu acts on that node.
            _Tree.PreviewMouseRightButtonDown += (s, e) =>
            {
                if (ItemsControl.ContainerFromElement(null, (DependencyObject)e.OriginalSource) is TreeViewItem item)
                {
                    item.IsSelected = true;
                }
            };
            Columns.CollectionChanged += (s, e) => Refresh();
            Content = _Tree;
        }

        public event EventHandler<SelectedItemChangedEventArgs> OnSelectedChanged;

        /// <summary>
        /// Raised with Add for each node made, with Expand when a node is first expanded; the handler may hide the node's expand button.
        /// </summary>
        public event EventHandler<TreeListNodeChangedEventArgs> OnNodeChanged;

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IChildNodesSelector ChildNodesSelector
        {
            get { return (IChildNodesSelector)GetValue(ChildNodesSelectorProperty); }
            set { SetValue(ChildNodesSelectorProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object GetSelectedValue()
        {
            return _Selected;
        }

        /// <summary>
        /// Selects the node of the item, expanding its parents.
        /// </summary>
        public void SetSelectedValue(object value)
        {
            var item = value == null ? null : Reveal(value);
            if (item != null)
            {
                item.IsSelected = true;
                item.BringIntoView();
            }
            else if (_Tree.SelectedItem is TreeViewItem selected)
            {
                selected.IsSelected = false;
            }
        }

        /// <summary>
        /// Expands the node of the item.
        /// </summary>
        public void Expand(object value)
        {
            var item = value == null ? null : Reveal(value);
            if (item != null)
            {
                item.IsExpanded = true;
            }
        }

        /// <summary>
        /// Expands the nodes down to the given depth (0: the root nodes).
        /// </summary>
        public void Expand(int level)
        {
            ExpandLevels(_Tree.Items, level);
        }

        public void ExpandAll()
        {
            ExpandLevels(_Tree.Items, int.MaxValue);
        }

        public void CollapseAll()
        {
            foreach (var item in _Items.Values)
            {
                item.IsExpanded = false;
            }
        }

        /// <summary>
        /// Empties the tree.
        /// </summary>
        public void ClearTreeView()
        {
            SetCurrentValue(ItemsSourceProperty, null);
        }

        /// <summary>
        /// Redraws the nodes from the current data, keeping what is expanded and selected.
        /// </summary>
        public void Refresh()
        {
            _Updating = true;
            try
            {
                Sync(_Tree.Items, ItemsSource);
                // Off, then on: setting true on an item already marked selected changes nothing,
                // and the re-added node would not become the tree's selection.
                if (_Selected != null && _Items.TryGetValue(_Selected, out var item))
                {
                    item.IsSelected = false;
                    item.IsSelected = true;
                }
            }
            finally
            {
                _Updating = false;
            }
            // The selected data lost its node in the rebuild, so the selection is cleared and the
            // event is raised.
            if (_Selected != null && !_Items.ContainsKey(_Selected))
            {
                ChangeSelection(null);
            }
        }

        private void Roots_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Deferred to the dispatcher instead of rebuilding inside the change notification.
            // Each change queues its own Refresh.
            Dispatcher.BeginInvoke(new Action(Refresh));
        }

        private void ChangeSelection(object value)
        {
            if (value == _Selected)
            {
                return;
            }
            var old = _Selected;
            _Selected = value;
            SetCurrentValue(SelectedItemProperty, value);
            OnSelectedChanged?.Invoke(this, new SelectedItemChangedEventArgs(null, old, value));
        }

        private IEnumerable GetChildren(object data)
        {
            // The property comes first, then a "ChildNodesSelector" resource, then the data's
            // "Nodes" value. Anything that is not an IEnumerable means no children.
            var selector = ChildNodesSelector ?? TryFindResource("ChildNodesSelector") as IChildNodesSelector;
            if (selector != null)
            {
                return selector.SelectChildren(data);
            }
            return Cells.GetValue(data, "Nodes") as IEnumerable;
        }

        /// <summary>
        /// Makes the items list show the given children, reusing the nodes already made.
        /// </summary>
        private void Sync(ItemCollection items, IEnumerable children)
        {
            // A node is reused only if it was in this same list. Data listed twice, or moved under
            // another parent, gets a new node, since a WPF element has one parent.
            var old = new HashSet<TreeViewItem>(items.OfType<TreeViewItem>());
            items.Clear();
            foreach (var data in children ?? Enumerable.Empty<object>())
            {
                if (data != null && _Items.TryGetValue(data, out var item) && old.Remove(item))
                {
                    item.Header = CreateHeader(data);
                    // Only built nodes are synced deeper; one still holding Placeholder builds its
                    // children when expanded.
                    if (((TreeListNode)item.Tag).IsExpandButtonVisible != DefaultBoolean.False && !item.Items.Contains(Placeholder))
                    {
                        Sync(item.Items, GetChildren(data));
                    }
                }
                else
                {
                    item = CreateItem(data);
                }
                items.Add(item);
            }
            // Nodes that are no longer listed leave the map, along with their descendants.
            foreach (var item in old)
            {
                Forget(item);
            }
        }

        private TreeViewItem CreateItem(object data)
        {
            var node = new TreeListNode { Content = data };
            // Raised before the expander is decided, so the handler can set IsExpandButtonVisible.
            // True always shows it, False never does, and Default shows it only if the data has a
            // child.
            OnNodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, NodeChangeType.Add));
            var item = new TreeViewItem { Tag = node, Header = CreateHeader(data) };
            if (node.IsExpandButtonVisible == DefaultBoolean.True
                || (node.IsExpandButtonVisible == DefaultBoolean.Default && data != null && GetChildren(data)?.Cast<object>().Any() == true))
            {
                item.Items.Add(Placeholder);
            }
            item.Expanded += Item_Expanded;
            if (data != null)
            {
                // A later node for the same data replaces this entry; Forget removes an entry only
                // if it is its own.
                _Items[data] = item;
            }
            return item;
        }

        private void Forget(TreeViewItem item)
        {
            var data = ((TreeListNode)item.Tag).Content;
            if (data != null && _Items.TryGetValue(data, out var known) && known == item)
            {
                _Items.Remove(data);
            }
            foreach (var child in item.Items.OfType<TreeViewItem>())
            {
                Forget(child);
            }
        }

        private object CreateHeader(object data)
        {
            // ItemTemplate comes first, then an implicit DataTemplate for the data's type, then
            // one cell per column.
            var template = ItemTemplate ?? (data == null ? null : TryFindResource(new DataTemplateKey(data.GetType())) as DataTemplate);
            if (template != null)
            {
                return new ContentPresenter { Content = data, ContentTemplate = template };
            }
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (var column in Columns)
            {
                var cell = Cells.Create(column, data, this);
                if (!double.IsNaN(column.Width))
                {
                    cell.Width = column.Width;
                }
                panel.Children.Add(cell);
            }
            // If no column gave a TextBlock, the data's text is added so the node shows something.
            if (!panel.Children.OfType<TextBlock>().Any())
            {
                panel.Children.Add(new TextBlock { Text = Convert.ToString(data), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 0, 0) });
            }
            return panel;
        }

        private void Item_Expanded(object sender, RoutedEventArgs e)
        {
            var item = (TreeViewItem)sender;
            // Expanded also bubbles up from child nodes; those events, and nodes already built,
            // are skipped.
            if (e.OriginalSource != item || !item.Items.Contains(Placeholder))
            {
                return;
            }
            var node = (TreeListNode)item.Tag;
            _Updating = true;
            try
            {
                Sync(item.Items, GetChildren(node.Content));
            }
            finally
            {
                _Updating = false;
            }
            // Raised after the children are made. If the handler hides the expander, the children
            // are dropped again.
            OnNodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, NodeChangeType.Expand));
            if (node.IsExpandButtonVisible == DefaultBoolean.False)
            {
                item.Items.Clear();
            }
        }

        private static void ExpandLevels(ItemCollection items, int level)
        {
            // Level 0 expands only the roots. ExpandAll passes int.MaxValue, so only the data's
            // depth limits it.
            if (level < 0)
            {
                return;
            }
            foreach (var item in items.OfType<TreeViewItem>().ToList())
            {
                // Expanding runs Item_Expanded right away and builds the children, so the
                // recursion below finds them.
                item.IsExpanded = true;
                ExpandLevels(item.Items, level - 1);
            }
        }

        /// <summary>
        /// The node of the item, made (by expanding its parents) if need be.
        /// </summary>
        private TreeViewItem Reveal(object data)
        {
            if (!_Items.ContainsKey(data))
            {
                // Each known ancestor is expanded from the top down, which builds the next one's
                // node, until the item has its own.
                foreach (var parent in FindPath(data))
                {
                    if (_Items.TryGetValue(parent, out var parentItem))
                    {
                        parentItem.IsExpanded = true;
                    }
                }
            }
            if (!_Items.TryGetValue(data, out var item))
            {
                return null;
            }
            // The node may sit under a collapsed parent, so every parent up to the root is
            // expanded.
            for (var parent = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem; parent != null; parent = ItemsControl.ItemsControlFromItemContainer(parent) as TreeViewItem)
            {
                parent.IsExpanded = true;
            }
            return item;
        }

        /// <summary>
        /// The ancestors of the item from the top down: by its Parent chain, else by searching the tree.
        /// </summary>
        private List<object> FindPath(object data)
        {
            var path = new List<object>();
            // The path runs from the first ancestor that has a node down to the direct parent. If
            // no ancestor has one, the tree is searched from ItemsSource instead.
            for (var parent = Cells.GetValue(data, "Parent"); parent != null; parent = Cells.GetValue(parent, "Parent"))
            {
                path.Insert(0, parent);
                if (_Items.ContainsKey(parent))
                {
                    return path;
                }
            }
            path.Clear();
            return Search(ItemsSource, data, path) ? path : new List<object>();
        }

        /// <summary>
        /// A depth-first search in which path holds the ancestors of the current node. A node
        /// already on the path is skipped, so a cycle ends. Children are fetched for each visited
        /// node.
        /// </summary>
        private bool Search(IEnumerable nodes, object target, List<object> path)
        {
            foreach (var node in nodes ?? Enumerable.Empty<object>())
            {
                if (node == target)
                {
                    return true;
                }
                if (node == null || path.Contains(node))
                {
                    continue;
                }
                path.Add(node);
                if (Search(GetChildren(node), target, path))
                {
                    return true;
                }
                path.RemoveAt(path.Count - 1);
            }
            return false;
        }
    }
}
