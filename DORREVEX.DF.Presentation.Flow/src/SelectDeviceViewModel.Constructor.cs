/*
 * Prepares the device grid's child-node selector and columns, enables Enter and wires Enter and
 * Cancel, then raises the loading overlay and queues _DoDataLoaded on the thread pool.
 */
using System.Threading;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SelectDeviceViewModel
    {
        /// <summary>
        /// Loads the machine's devices on a pool thread behind the loading overlay.
        /// </summary>
        public SelectDeviceViewModel(Case @case) : base(@case)
        {
            ChildNodesSelector = GetDeviceInfoChildNodesSelector();
            ColumnsSource = DeviceInfo.GetGridViewColumns();
            EnterButtonIsEnabled = true;
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
            // This is set before queuing, so the overlay is already up when the pool-thread load
            // can begin.
            IsShowLoading = true;
            ThreadPool.QueueUserWorkItem(_DoDataLoaded);
        }
    }
}
