using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class TimeLineManagerViewModel
    {
        /// <summary>
        /// The case's timeline (years, months, days), filled by the timeline analysis.
        /// </summary>
        public TimeLineManagerViewModel(Case @case)
            : base(@case)
        {
            TreeViewItemsSource = @case.TimeLineTree.Nodes;
        }
    }
}
