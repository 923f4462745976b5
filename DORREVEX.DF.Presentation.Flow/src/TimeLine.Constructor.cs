namespace DORREVEX.DF.Presentation.Flow
{
    public partial class TimeLine
    {
        public TimeLine()
        {
            // Loads the XAML layout. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
