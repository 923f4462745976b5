namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeviceSelecter : System.Windows.Controls.UserControl
    {
        public DeviceSelecter()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
