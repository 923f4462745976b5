/*
 * Asks the user to choose between two recovery modes. Either button stores the choice in IsRaw and
 * closes the window that hosts the control, and the caller reads IsRaw afterwards.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DeepRecoverySelectPage.xaml 的交互逻辑
    /// </summary>
    public partial class DeepRecoverySelectPage : UserControl
    {
        /// <summary>
        /// True after the raw button and false after the depth button; it stays null if the window
        /// closes some other way.
        /// </summary>
        public bool? IsRaw { get; set; }
        private void btRaw_Click(object sender, RoutedEventArgs e)
        {
            IsRaw = true;
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }

        private void btDepth_Click(object sender, RoutedEventArgs e)
        {
            IsRaw = false;
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                window.Close();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus starts on the raw button when the control loads.
            btRaw.Focus();
        }
    }
}
