namespace DORREVEX.DF.Presentation.Flow
{
    public partial class VideoTimeAnalysisManager
    {
        public VideoTimeAnalysisManager()
        {
            // InitializeComponent loads the XAML; named elements are null before it runs.
            InitializeComponent();
        }
    }
}
