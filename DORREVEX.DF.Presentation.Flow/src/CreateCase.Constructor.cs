using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CreateCase : UserControl
    {
        public CreateCase()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
