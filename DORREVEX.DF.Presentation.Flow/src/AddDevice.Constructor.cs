using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDevice : UserControl
    {
        public AddDevice()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
