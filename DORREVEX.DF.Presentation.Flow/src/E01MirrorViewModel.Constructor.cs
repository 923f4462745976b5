using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class E01MirrorViewModel
    {
        #region 初始化数据
        public E01MirrorViewModel(Case @case)
            : base(@case)
        {
            SelectMirrorPathCommand = new RelayCommand(_DoSelectMirrorPathCommand);
            // Uses the same format and compression lists as DeviceManagerViewModel, as fresh
            // instances with the first entries preselected.
            E01TypeData = DeviceManagerViewModel.E01Formats();
            E01TypeSelectedItem = E01TypeData[0];
            E01CompressData = DeviceManagerViewModel.Compressions();
            E01CompressSelectedItem = E01CompressData[0];
        }
        #endregion
    }
}
