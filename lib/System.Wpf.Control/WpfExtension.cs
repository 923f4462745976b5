using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Helpers the views call on WPF elements.
    /// </summary>
    public static class WpfExtension
    {
        public static T GetViewModel<T>(this FrameworkElement element) where T : class
        {
            return element.DataContext as T;
        }

        /// <summary>
        /// The first element of type T below the given one (visual tree, else logical tree).
        /// </summary>
        public static T FindChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            var children = (parent is Visual || parent is Visual3D) && VisualTreeHelper.GetChildrenCount(parent) > 0
                ? Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(parent)).Select(i => VisualTreeHelper.GetChild(parent, i))
                : LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>();
            foreach (var child in children.ToList())
            {
                var found = child as T ?? child.FindChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The nearest element above the given one that is a T.
        /// </summary>
        public static T GetAncestorByType<T>(this DependencyObject element) where T : class
        {
            for (var parent = GetParent(element); parent != null; parent = GetParent(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// A window hosting the element, owned by the active window; enTitle becomes its Uid.
        /// </summary>
        public static Window GetWindow(this FrameworkElement content, string title, string enTitle, double width, double height)
        {
            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
            var window = new Window { Title = title, Uid = enTitle, Content = content, Width = width, Height = height };
            if (owner != null && owner.IsLoaded)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            return window;
        }

        public static void SetContextMenuEnabled(this ContextMenu menu, params string[] enabledTags)
        {
            SetMenuItemsEnabled(menu.Items, enabledTags);
        }

        /// <summary>
        /// Enables the menu items whose Tag or Name is listed and disables the others.
        /// </summary>
        public static void SetMenuItemsEnabled(ItemCollection items, IEnumerable<string> enabled)
        {
            var names = enabled.ToList();
            foreach (var item in items.OfType<MenuItem>())
            {
                item.IsEnabled = names.Contains(item.Tag as string) || names.Contains(item.Name);
            }
        }

        /// <summary>
        /// The item of the element's context menu whose Tag is the given text.
        /// </summary>
        public static MenuItem GetMenuItemByTag(this FrameworkElement element, string tag)
        {
            return element.ContextMenu?.Items.OfType<MenuItem>().FirstOrDefault(m => Equals(m.Tag, tag));
        }

        public static void BeginInvokeEx(this DispatcherObject owner, Action action)
        {
            owner.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Queues the action on the application's UI thread.
        /// </summary>
        public static void BeginInvokeEx(this Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(action);
        }
    }
}
