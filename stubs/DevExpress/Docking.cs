// Stand-in for the DevExpress WPF suite: its dock layout, here a fixed row of captioned panels.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Shows its LayoutRoot.
    /// </summary>
    public class DockLayoutManager : ContentControl
    {
        public LayoutGroup LayoutRoot
        {
            get { return Content as LayoutGroup; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// Lays its items out side by side in equal columns.
    /// </summary>
    public class LayoutGroup : ItemsControl
    {
        public LayoutGroup()
        {
            var panel = new FrameworkElementFactory(typeof(UniformGrid));
            panel.SetValue(UniformGrid.RowsProperty, 1);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }

    public class LayoutPanel : HeaderedContentControl
    {
    }
}
