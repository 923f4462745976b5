using DORREVEX.DF.Domain;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class VideoSectionViewModel
    {
        public VideoSectionViewModel(Case @case)
            : base(@case)
        {
            SelectPathCommand = new RelayCommand(_DoSelectPathCommand);
            // The progress callback is wired at construction, before any run can start.
            _FrameProgress = Onprogress;
        }
    }
}
