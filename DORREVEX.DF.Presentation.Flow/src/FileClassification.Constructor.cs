namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileClassification
    {
        public FileClassification()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }

    public partial class FileClassificationManager
    {
        public FileClassificationManager()
        {
            InitializeComponent();
        }
    }
}
