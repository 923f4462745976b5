using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DORREVEX.DF.Domain;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// The DataContext's tree beside a MultiView of the selected node; the check column's template comes from the resources.
    /// </summary>
    public class TreeMulitiView : UserControl
    {
        /// <summary>
        /// The keys are tried in order, and the first resource found is used.
        /// </summary>
        private static readonly string[] CheckTemplateKeys = { "NodeCheckTemplate", "SelectCellTemplate", "CheckCellTemplate", "cbSelectTemplate", "checked_data_template" };

        private readonly TreeView tree = new TreeView();
        private readonly MultiView multiView = new MultiView();
        private Case _Case;

        public TreeMulitiView()
        {
            // Set before the MultiView loads and builds its views, so every view gets the tree as
            // its OwnerTreeView.
            multiView.OwnerTreeView = tree;
            tree.SetBinding(TreeView.ItemsSourceProperty, new Binding("TreeViewItemsSource"));
            tree.OnSelectedChanged += (s, e) =>
            {
                // The MultiView gets the node as its views' ItemsSourceOwner before subscribers
                // hear of the change.
                multiView.CurrentSelectedValue = e.NewItem;
                OnTreeViewSelectedChanged?.Invoke(this, e);
            };
            tree.OnNodeChanged += (s, e) => OnTreeViewNodeChanged?.Invoke(this, e);

            var grid = new Grid();
            // The tree takes one share and the views three of the width left by the splitter. At
            // 804 wide, the splitter takes 4, the tree 200 and the views 600.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            var splitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(multiView, 2);
            // With no column set, the tree stays in column 0.
            grid.Children.Add(tree);
            grid.Children.Add(splitter);
            grid.Children.Add(multiView);
            Content = grid;

            Loaded += (s, e) =>
            {
                // Resources are looked up on Loaded, when the control's ancestors are reachable.
                // The Count check keeps a second Loaded from adding the column twice and leaves
                // columns defined elsewhere alone.
                var template = CheckTemplateKeys.Select(k => TryFindResource(k) as DataTemplate).FirstOrDefault(t => t != null);
                if (template != null && tree.Columns.Count == 0)
                {
                    tree.Columns.Add(new TreeListColumn { FieldName = "Checked", CellTemplate = template });
                }
            };
        }

        public event EventHandler<SelectedItemChangedEventArgs> OnTreeViewSelectedChanged;

        public event EventHandler<TreeListNodeChangedEventArgs> OnTreeViewNodeChanged;

        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                multiView.Case = value;
            }
        }

        /// <summary>
        /// The node selected in the tree.
        /// </summary>
        public object SelectedItem
        {
            get { return tree.SelectedItem; }
        }

        public IEnumerable MultiViewItemsSource
        {
            get { return multiView.ItemsSource; }
        }

        public TreeView GetTreeView()
        {
            return tree;
        }

        public MultiView GetMultiView()
        {
            return multiView;
        }
    }
}
