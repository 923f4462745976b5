using System.Collections;
using System.Collections.Generic;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RawScanViewModel
    {
        private bool _IsUnallocatedClusters;
        private IEnumerable _TypeItems;
        private IEnumerable<DeviceInfo> _DeviceItems;
        private System.DefaultAsynNotify dsr;

        /// <summary>
        /// The signature types to carve and the case's devices with their partitions.
        /// </summary>
        public RawScanViewModel(Case @case)
            : base(@case)
        {
            TypeItems = @case.GetRawScanTypes();
            DeviceItems = DeviceInfo.GetCaseDevice(@case);
        }
    }
}
