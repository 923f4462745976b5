/*
 * Code-behind for the DeviceLock control, which exposes a bubbling ReTry routed event. Releasing
 * the left mouse button over the wired text element raises that event, so ancestors can react
 * without a reference to this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// DeviceLock.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceLock : UserControl
    {
        /// <summary>
        /// Registered with a bubble strategy so that handlers on parent elements also receive it.
        /// </summary>
        public static readonly RoutedEvent ReTryEvent =
            EventManager.RegisterRoutedEvent("ReTry", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DeviceLock));

        public DeviceLock()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler ReTry
        {
            add { this.AddHandler(ReTryEvent, value); }
            remove { this.RemoveHandler(ReTryEvent, value); }
        }

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The control itself is the event source, so handlers can tell which DeviceLock raised
            // it.
            var re = new RoutedEventArgs(DeviceLock.ReTryEvent, this);
            this.RaiseEvent(re);
        }
    }
}
