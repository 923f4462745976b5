using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Hash verify of a disk on the duplicator.
    /// </summary>
    public class DriveCheckSlotViewModel : DriveCheckViewModel
    {
    }

    /// <summary>
    /// Disk to disk copy on the duplicator slot DriveActionType (One or the other).
    /// </summary>
    public class DriveCopySlotViewModel : DriveCopyViewModel
    {
    }

    /// <summary>
    /// Disk to image on the duplicator side DriveActionType (Left or Right); targets are the partitions.
    /// </summary>
    public class DriveMirrorSlotViewModel : DriveMirrorViewModel
    {
        public override void Reset()
        {
            base.Reset();
            TargetItems = SourceItems.SelectMany(d => d.Items).ToList();
            Target = TargetItems.First();
        }

        protected override List<Disk> _GetDiskInfo()
        {
            return new List<Disk> { (Disk)_GetDisk() };
        }
    }
}
