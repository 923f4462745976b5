using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileEncrypt : UserControl
    {
        public FileEncrypt()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
