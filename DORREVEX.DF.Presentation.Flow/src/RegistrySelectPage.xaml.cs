/*
 * Lets the user choose between a quick and a deep option inside a hosting window. Each button sets
 * IsFast and closes that window. IsFast stays null if the window closes any other way.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// DORREVEX.DF.Presentation.Flow.RegistrySelectPage.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrySelectPage : UserControl
    {
        public RegistrySelectPage()
        {
            InitializeComponent();
        }
        public bool? IsFast { get; set; }

        private void btQuick_Click(object sender, RoutedEventArgs e)
        {

            // GetWindow returns null when the control is not hosted in a window, and then nothing
            // is set or closed.
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                IsFast = true;
                parent.Close();
            }
        }

        private void btDepth_Click(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                IsFast = false;
                parent.Close();
            }
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            btQuick.Focus();
        }
    }
}
