namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DriveWipe
    {
        public DriveWipe()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
