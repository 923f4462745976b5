using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
	public partial class BitLockerPasswordViewModel
	{
		/// <summary>
		/// A BitLocker partition of a local disk (its parent row is the disk).
		/// </summary>
		public BitLockerPasswordViewModel(Case @case, DeviceInfo deviceInfo) : base(@case)
		{
			_deviceInfo = deviceInfo;
			DeviceName = deviceInfo.Name;
			IsCheckedPassword = true;
			InitCommands();
		}

		/// <summary>
		/// A BitLocker partition met while an image or disk is being added.
		/// </summary>
		public BitLockerPasswordViewModel(Case @case, Partition partition, PhysicalDeviceType physicalDeviceType, string mirrorPath) : base(@case)
		{
			_partition = partition;
			_physicalDeviceType = physicalDeviceType;
			_mirrorPath = mirrorPath;
			IsAddDeviceInfo = true;
			DeviceName = partition.Name;
			IsCheckedPassword = true;
			InitCommands();
		}
	}
}
