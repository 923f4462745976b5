using System.Windows;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// The main window, the open case, and the dialog windows that host the pages.
    /// </summary>
    public static class GlobalView
    {
        private static Style _CloseWindowStyle;

        public static Window MainWindow { get; set; }

        public static Case CurrentCase { get; set; }

        /// <summary>
        /// A window with only a close button.
        /// </summary>
        public static Style CloseWindowStyle
        {
            get
            {
                if (_CloseWindowStyle == null)
                {
                    _CloseWindowStyle = new Style(typeof(Window));
                    _CloseWindowStyle.Setters.Add(new Setter(Window.WindowStyleProperty, WindowStyle.ToolWindow));
                    _CloseWindowStyle.Seal();
                }
                return _CloseWindowStyle;
            }
        }

        /// <summary>
        /// A window hosting the view (WpfExtension.GetWindow), sized to its content where no size is
        /// given; the caller shows it. Closing asks the view's page view model ViewModelClosing and,
        /// for a close that the user starts, CloseingWindow; it stays open on false. A host that
        /// closes the window on the page's own outcome puts that outcome in the window's Tag first.
        /// </summary>
        public static Window GetWindow(FrameworkElement view, string title, string name, double width = double.NaN, double height = double.NaN)
        {
            var window = view.GetWindow(title, name, width, height);
            if (double.IsNaN(width) || double.IsNaN(height))
            {
                window.SizeToContent = double.IsNaN(width) ? (double.IsNaN(height) ? SizeToContent.WidthAndHeight : SizeToContent.Width) : SizeToContent.Height;
            }
            window.Closing += (s, e) =>
            {
                var vm = view.DataContext as DFPageViewModelBase;
                if (vm != null && ((window.Tag == null && !vm.CloseingWindow()) || !vm.ViewModelClosing()))
                {
                    e.Cancel = true;
                }
            };
            return window;
        }
    }
}
