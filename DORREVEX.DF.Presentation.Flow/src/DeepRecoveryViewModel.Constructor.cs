namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeepRecoveryViewModel
    {
        /// <summary>
        /// The current case's devices with their partitions.
        /// </summary>
        public DeepRecoveryViewModel()
        {
            DeviceItems = DeviceInfo.GetCaseDevice(Case);
        }
    }
}
