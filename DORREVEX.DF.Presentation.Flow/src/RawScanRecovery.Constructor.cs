namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RawScanRecovery
    {
        public RawScanRecovery()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
