using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class MemoryMirrorViewModel
    {
        #region properties
        public MemoryMirrorViewModel(Case @case)
            : base(@case)
        {
            // Only the path command is created here. The case goes to the base.
            SelectMirrorPathCommand = new RelayCommand(_DoSelectMirrorPathCommand);
        }
        #endregion
    }
}
