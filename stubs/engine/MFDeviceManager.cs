// Stands in for the hardware duplicator (slots, copy, image, verify): none is attached; its slot is empty; each job fails, reporting why as progress, and the duplicator log says so.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORREVEX.DF.DeviceService;

namespace DORREVEX.DF.Domain
{
    public static class MFDeviceManager
    {
        private const string NoDuplicator = "No duplicator is attached.";

        private const string NoDisk = "Empty slot";

        private static void EndWithoutDuplicator(IAsynNotify asyn)
        {
            MFLogManager.MfDeviceLogs.Add(new MFDeviceLog { Type = MFLogType.Normal, Content = NoDuplicator });
            Task.Run(() =>
            {
                asyn.Advance(100, NoDuplicator);
                asyn.Completed(false, NoDuplicator);
            });
        }

        /// <summary>
        /// The duplicator's slot as the pages list it: empty here, a disk of no size whose one volume (an image's target) is empty too.
        /// </summary>
        public static List<Disk> GetDisks()
        {
            var slot = new Disk { ID = "MF", Name = NoDisk, Partitions = new List<Partition>() };
            slot.Partitions.Add(new Partition { ID = "MF-1", Name = NoDisk, Parent = slot });
            return new List<Disk> { slot };
        }

        public static void Copy(DiskCopyParas para, IAsynNotify asyn)
        {
            EndWithoutDuplicator(asyn);
        }

        public static void Mirror(DDMirrorParas para, IAsynNotify asyn)
        {
            EndWithoutDuplicator(asyn);
        }

        public static void Verify(MFVerify para, IAsynNotify asyn)
        {
            EndWithoutDuplicator(asyn);
        }

        /// <summary>
        /// Pause: nothing runs on a duplicator here.
        /// </summary>
        public static void Parse(IAsynNotify asyn)
        {
        }

        public static void Stop(IAsynNotify asyn)
        {
            asyn.IsStop = true;
        }

        public static void ContinueRun(IAsynNotify asyn)
        {
        }
    }
}
