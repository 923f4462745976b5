using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeviceSelecterViewModel
    {
        /// <summary>
        /// Lists the machine's disks with their partitions.
        /// </summary>
        public DeviceSelecterViewModel(Case @case) : base(@case)
        {
            // The device list is read once, when this view model is built.
            DevieInfoSource = DeviceInfo.Convert(@case.GetAllDevice());
            ColumnsSource = DeviceInfo.GetGridViewColumns();
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }
    }
}
