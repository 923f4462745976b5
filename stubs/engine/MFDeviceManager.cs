// Stands in for the hardware duplicator (copy, image, verify): none is attached; each job fails and the duplicator log says so.
using System;
using System.Threading.Tasks;
using DORREVEX.DF.DeviceService;

namespace DORREVEX.DF.Domain
{
    public static class MFDeviceManager
    {
        private const string NoDuplicator = "No duplicator is attached.";

        private static void EndWithoutDuplicator(IAsynNotify asyn)
        {
            MFLogManager.MfDeviceLogs.Add(new MFDeviceLog { Type = MFLogType.Normal, Content = NoDuplicator });
            Task.Run(() => asyn.Completed(false, NoDuplicator));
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

        /// <summary>Pause: nothing runs on a duplicator here.</summary>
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
