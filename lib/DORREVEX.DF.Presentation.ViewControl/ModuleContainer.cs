using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// Hosts the views of one kind: a container named container_&lt;token&gt; gets them from a MultiView of its window.
    /// </summary>
    public class ModuleContainer : UserControl
    {
        private const string Prefix = "container_";
        /// <summary>
        /// Weak references let the containers of a closed window be collected. The list is static
        /// and shared by every window.
        /// </summary>
        private static readonly List<WeakReference<ModuleContainer>> containers = new List<WeakReference<ModuleContainer>>();

        public ModuleContainer()
        {
            // Dead references are pruned each time a container is made.
            containers.RemoveAll(c => !c.TryGetTarget(out _));
            containers.Add(new WeakReference<ModuleContainer>(this));
        }

        private string Token
        {
            // "container_grid" gives "grid"; a name without the prefix is used whole. Name is read
            // on each call, so a name set from XAML after construction still counts.
            get { return Name.StartsWith(Prefix) ? Name.Substring(Prefix.Length) : Name; }
        }

        /// <summary>
        /// Empties the containers of these kinds, freeing the views they hold.
        /// </summary>
        public static void ClearModuleContainer(string[] tokens)
        {
            foreach (var container in Live().Where(c => tokens.Contains(c.Token)))
            {
                container.Content = null;
            }
        }

        internal static ModuleContainer Find(string token, DependencyObject near)
        {
            var window = Window.GetWindow(near);
            // An empty token never matches. Only a container in the same window as near qualifies,
            // so two windows with one token each keep their own views. The first live match wins.
            return Live().FirstOrDefault(c => !string.IsNullOrEmpty(token) && c.Token == token && Window.GetWindow(c) == window);
        }

        private static List<ModuleContainer> Live()
        {
            var live = new List<ModuleContainer>();
            foreach (var reference in containers)
            {
                if (reference.TryGetTarget(out var container))
                {
                    live.Add(container);
                }
            }
            return live;
        }
    }
}
