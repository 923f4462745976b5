/*
 * A user control whose code-behind only builds its markup and, once loaded, moves keyboard focus
 * to the quick search button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileSearchHome : UserControl
    {
        public FileSearchHome()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            this.btQuickSearch.Focus();
        }
    }
}
