using System.Windows;
using System.Windows.Controls;

namespace System.Wpf.Control
{
    /// <summary>
    /// Base of the module views.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        /// <summary>
        /// Drops the data the view shows; a view overrides it.
        /// </summary>
        public virtual void DeleteDatas()
        {
        }
    }

    /// <summary>
    /// What a page view model reports through OnExecuteCompleted / OnExecuteError.
    /// </summary>
    public class DorrevexPageEventArgs : EventArgs
    {
        /// <summary>
        /// The page's own behaviour enum value.
        /// </summary>
        public object BehaviorType { get; set; }

        public Exception Error { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsAlreadyOperating { get; set; }

        public UIElement View { get; set; }
    }

    public enum DorrevexPageEventArgsErrorBehavior
    {
    }
}

namespace System.Wpf.Control.Dialog
{
    public static class DialogPlaceholder { }
}

namespace System.Wpf.App
{
    public static class AppPlaceholder { }
}

namespace System.Wpf.Navigation
{
    public static class NavigationPlaceholder { }
}

namespace System.Wpf.Router
{
    public static class RouterPlaceholder { }
}

namespace System.Windows.Control
{
    public static class ControlPlaceholder { }
}
