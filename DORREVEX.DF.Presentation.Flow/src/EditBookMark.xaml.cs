/*
 * Sets up the bookmark editing control, loading its XAML layout and focusing the name box on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Interaction logic for EditBookMark.xaml
    /// </summary>
    public partial class EditBookMark : UserControl
    {
        public EditBookMark()
        {
            PrepareView(this);
            InitializeComponent();
            // tbName is assigned during InitializeComponent, so it can only be focused after that
            // call.
            tbName.Focus();
        }
    }
}
