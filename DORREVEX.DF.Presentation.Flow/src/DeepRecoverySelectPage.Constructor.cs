namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeepRecoverySelectPage
    {
        public DeepRecoverySelectPage()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
