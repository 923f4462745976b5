namespace DORREVEX.DF.Presentation.Flow
{
    public partial class VideoTimeAnalysis
    {
        /// <summary>
        /// Loaded can fire again each time the control is put back into a visual tree.
        /// </summary>
        public VideoTimeAnalysis()
        {
            InitializeComponent();
            Loaded += UserControl_Loaded;
        }
    }
}
