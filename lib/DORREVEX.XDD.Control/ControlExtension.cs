using System;
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.XDD.Control
{
    public static class ControlExtension
    {
        public static T GetViewModel<T>(this UserControl control) where T : class
        {
            return WpfExtension.GetViewModel<T>(control);
        }

        /// <summary>
        /// Queues the action on the UI thread.
        /// </summary>
        public static void BeginInvokeEx(Action action)
        {
            action.BeginInvokeEx();
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it.
        /// </summary>
        public static void InvokeEx(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
