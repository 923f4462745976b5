using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using GridView = DORREVEX.XDD.Control.GridView;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// The views of the DataContext's TreeMulitiViewViewModelBase, in tabs or their ModuleContainers.
    /// </summary>
    public class MultiView : UserControl
    {
        /// <summary>
        /// Pushes the value into every IViewControl. Views made later get the current value in
        /// CreateViews.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(MultiView),
            new PropertyMetadata(null, (d, e) => ((MultiView)d).ForViews(v => v.ItemsSource = (IEnumerable)e.NewValue)));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register("ColumnsSource", typeof(IEnumerable<IGridViewColumn>), typeof(MultiView),
            new PropertyMetadata(null, (d, e) => ((MultiView)d).ForViews(v => v.ColumnsSource = (IEnumerable<IGridViewColumn>)e.NewValue)));

        private readonly List<FrameworkElement> views = new List<FrameworkElement>();
        private Case _Case;
        private object _CurrentSelectedValue;
        private bool _IsDistinct;
        private bool syncing;

        public MultiView()
        {
            // Binds to the DataContext's MultiViewItemsSource and MultiViewColumnSource, with
            // "Column" in the singular.
            SetBinding(ItemsSourceProperty, new Binding("MultiViewItemsSource"));
            SetBinding(ColumnsSourceProperty, new Binding("MultiViewColumnSource"));
            Loaded += (s, e) => Activate();
            // The view model is activated again on each DataContext change after loading, but
            // views are only built the first time.
            DataContextChanged += (s, e) =>
            {
                if (IsLoaded)
                {
                    Activate();
                }
            };
        }

        /// <summary>
        /// Makes the view of an info whose ViewType is not a view (set by the host).
        /// </summary>
        public static Func<MultiViewInfo, FrameworkElement> ViewFactory { get; set; }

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

        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                foreach (var view in views)
                {
                    if (view is IViewControl control)
                    {
                        control.Case = value;
                    }
                    else if (view is IView plain)
                    {
                        plain.Case = value;
                    }
                }
            }
        }

        /// <summary>
        /// The tree of the TreeMulitiView that this MultiView belongs to.
        /// </summary>
        public TreeView OwnerTreeView { get; set; }

        /// <summary>
        /// The node whose items the views list.
        /// </summary>
        public object CurrentSelectedValue
        {
            get { return _CurrentSelectedValue; }
            set
            {
                _CurrentSelectedValue = value;
                ForViews(v => v.ItemsSourceOwner = value);
            }
        }

        public bool IsDistinct
        {
            get { return _IsDistinct; }
            set
            {
                _IsDistinct = value;
                ForViews(v => v.IsDistinct = value);
            }
        }

        /// <summary>
        /// Selects the item in every view (a view calls it when its own selection changes).
        /// </summary>
        public void SetSyncSelected(object obj)
        {
            // Views call back here when their own selection changes. Without this flag, selecting
            // in one view would recurse through all the others.
            if (syncing)
            {
                return;
            }
            syncing = true;
            try
            {
                ForViews(v => v.SetSyncSelected(obj));
                foreach (var grid in views.OfType<GridView>())
                {
                    grid.SelectedItem = obj;
                }
            }
            finally
            {
                syncing = false;
            }
        }

        private void Activate()
        {
            var vm = DataContext as TreeMulitiViewViewModelBase;
            if (vm == null)
            {
                return;
            }
            var infos = vm.Activate();
            if (views.Count == 0)
            {
                CreateViews(infos);
            }
        }

        private void CreateViews(List<MultiViewInfo> infos)
        {
            var tabbed = new List<TabItem>();
            foreach (var info in infos)
            {
                var view = CreateView(info);
                if (view == null)
                {
                    continue;
                }
                views.Add(view);
                var control = view as IViewControl;
                if (control != null)
                {
                    control.Case = Case;
                    control.OwnerTreeView = OwnerTreeView;
                    // Setting OwnerMultiView calls OnOwnerMultiViewInited. At that point Case and
                    // OwnerTreeView are set, but IsDistinct, ColumnsSource and ItemsSource are not
                    // yet.
                    control.OwnerMultiView = this;
                    control.OwnerModuleToken = info.LinkedKey;
                    control.IsDistinct = IsDistinct;
                    control.ItemsSourceOwner = CurrentSelectedValue;
                    control.ColumnsSource = ColumnsSource;
                    // ItemsSource comes last, so a view that builds its nodes on this set already
                    // has Case, owners and columns.
                    control.ItemsSource = ItemsSource;
                }
                else if (view is IView plain)
                {
                    plain.Case = Case;
                }
                // A ModuleContainer in this window whose token is ModuleKey takes the view.
                // Otherwise the view goes into a tab whose header falls back to ModuleKey.
                var container = ModuleContainer.Find(info.ModuleKey, this);
                if (container != null)
                {
                    container.Content = view;
                }
                else
                {
                    tabbed.Add(new TabItem { Header = info.Label ?? info.ModuleKey, Content = view });
                }
            }
            // A lone view is taken out of its TabItem before it becomes Content, since an element
            // can have only one logical parent. With no tabbed views, an empty TabControl is
            // shown.
            if (tabbed.Count == 1)
            {
                var view = tabbed[0].Content;
                tabbed[0].Content = null;
                Content = view;
            }
            else
            {
                var tabs = new TabControl();
                tabbed.ForEach(t => tabs.Items.Add(t));
                Content = tabs;
            }
        }

        private FrameworkElement CreateView(MultiViewInfo info)
        {
            if (info.ViewType != null && typeof(FrameworkElement).IsAssignableFrom(info.ViewType))
            {
                // A view of the type of a parent would hold this MultiView again, without end.
                for (DependencyObject parent = this; parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    // Only an exact type match is caught; a view type derived from a parent's type
                    // is still created. Activator needs a public parameterless constructor.
                    if (parent.GetType() == info.ViewType)
                    {
                        return null;
                    }
                }
                return (FrameworkElement)Activator.CreateInstance(info.ViewType);
            }
            var view = ViewFactory?.Invoke(info);
            // The default grid is made only when ViewFactory gives nothing and ModuleKey is the
            // GridView token.
            if (view == null && info.ModuleKey == ModuleContainerToken.GridView)
            {
                var grid = new GridView();
                Type shown = null;
                grid.OnItemsSourceChanged += (s, e) =>
                {
                    // A module that sets no columns gets those of the type of the items listed.
                    var type = e.NewItemsSource.GetFirstItemType();
                    // Shown stops the columns being rebuilt while the item type stays the same.
                    if (ColumnsSource == null && type != null && type != shown)
                    {
                        shown = type;
                        // SetCurrentValue keeps the binding set below, so a ColumnsSource that
                        // arrives later from the module replaces the generated columns.
                        grid.SetCurrentValue(GridView.ColumnsSourceProperty, DFGridViewHelper.GetColumns(type));
                    }
                };
                grid.SetBinding(GridView.ColumnsSourceProperty, new Binding("ColumnsSource") { Source = this });
                grid.SetBinding(GridView.ItemsSourceProperty, new Binding("ItemsSource") { Source = this });
                grid.OnSelectedChanged += (s, e) => SetSyncSelected(e.NewItem);
                view = grid;
            }
            return view;
        }

        private void ForViews(Action<IViewControl> action)
        {
            // Only IViewControl views are reached. Plain IViews and the default grid get nothing
            // here; the grid follows through its bindings.
            foreach (var view in views.OfType<IViewControl>())
            {
                action(view);
            }
        }
    }
}
