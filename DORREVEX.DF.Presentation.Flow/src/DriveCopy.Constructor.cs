namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DriveCopy
    {
        public DriveCopy()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
