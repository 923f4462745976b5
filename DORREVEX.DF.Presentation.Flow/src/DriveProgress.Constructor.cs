namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DriveProgress
    {
        public DriveProgress()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
