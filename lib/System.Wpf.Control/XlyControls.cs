using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace System.Wpf.Control.XlyControls
{
    public enum XlyImitateProgressBarStatus
    {
        Normal,
        ShowResult
    }

    /// <summary>
    /// A busy overlay, shown while IsShow is true.
    /// </summary>
    public class XlyLoading : UserControl
    {
        /// <summary>
        /// Visibility follows IsShow only through this callback, which runs only on a change.
        /// </summary>
        public static readonly DependencyProperty IsShowProperty = DependencyProperty.Register("IsShow", typeof(bool), typeof(XlyLoading),
            new PropertyMetadata(false, (d, e) => ((XlyLoading)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public XlyLoading()
        {
            // Hence the overlay starts collapsed here, matching the default of false.
            Visibility = Visibility.Collapsed;
            Content = new Grid
            {
                Background = new SolidColorBrush(Color.FromArgb(96, 0, 0, 0)),
                Children = { new ProgressBar { IsIndeterminate = true, Width = 200, Height = 16 } }
            };
        }

        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }
    }

    /// <summary>
    /// Groups ("GroupTemplate") on the left, the selected group's Items ("ItemTemplate") on the right.
    /// </summary>
    public class XlyPageChooser : UserControl
    {
        public static readonly DependencyProperty GroupsSourceProperty = DependencyProperty.Register("GroupsSource", typeof(IEnumerable), typeof(XlyPageChooser));

        public static readonly DependencyProperty GroupSelectionValueProperty = DependencyProperty.Register("GroupSelectionValue", typeof(object), typeof(XlyPageChooser),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public XlyPageChooser()
        {
            var groups = new ListBox();
            groups.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("GroupsSource") { Source = this });
            // Two-way binding: picking a group updates GroupSelectionValue, and setting that value
            // selects the group.
            groups.SetBinding(Selector.SelectedItemProperty, new Binding("GroupSelectionValue") { Source = this, Mode = BindingMode.TwoWay });
            // Both templates are resource references, looked up by key from this control upward.
            groups.SetResourceReference(ItemsControl.ItemTemplateProperty, "GroupTemplate");
            var items = new ItemsControl();
            // The right side lists the selected group's Items property. With no group selected, or
            // no such property, the list is empty.
            items.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("GroupSelectionValue.Items") { Source = this });
            items.SetResourceReference(ItemsControl.ItemTemplateProperty, "ItemTemplate");
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var scroll = new ScrollViewer { Content = items, Margin = new Thickness(8, 0, 0, 0) };
            Grid.SetColumn(scroll, 1);
            grid.Children.Add(groups);
            grid.Children.Add(scroll);
            Content = grid;
        }

        public IEnumerable GroupsSource
        {
            get { return (IEnumerable)GetValue(GroupsSourceProperty); }
            set { SetValue(GroupsSourceProperty, value); }
        }

        public object GroupSelectionValue
        {
            get { return GetValue(GroupSelectionValueProperty); }
            set { SetValue(GroupSelectionValueProperty, value); }
        }
    }
}
