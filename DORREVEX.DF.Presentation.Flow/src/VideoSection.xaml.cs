using System.Windows.Controls;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// The page of VideoSectionViewModel: start, stop and exit of the key-frame job.
    /// </summary>
    public partial class VideoSection : UserControl
    {
        public VideoSection()
        {
            InitializeComponent();
        }

        private void ProgressControl_OnStar(object sender, ProgressControlEventArgs e)
        {
            // The control reads IsContinue after this handler returns, so the view model's answer
            // decides whether it goes on.
            e.IsContinue = this.GetViewModel<VideoSectionViewModel>().Star();
        }

        private void ProgressControl_OnStop(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = this.GetViewModel<VideoSectionViewModel>().Stop();
        }

        private void ProgressControl_OnExit(object sender, ProgressControlEventArgs e)
        {
            e.IsContinue = this.GetViewModel<VideoSectionViewModel>().Exit();
        }
    }
}
