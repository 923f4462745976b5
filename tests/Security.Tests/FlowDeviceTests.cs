using System.IO;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    public class FlowDeviceTests
    {
        /// <summary>The resume log of an interrupted image or copy (jobs 11, 14) comes back field by field, and Delete drops it.</summary>
        [Fact]
        public void ResumeLogRoundTrips()
        {
            string path = Path.GetTempFileName();
            var info = new DeviceManagerInfo { Key = "Disk;d;1 GB;SN;2 GB", BeginTime = "t", MirrorPath = @"D:\img\disk.DD", MirrorType = "DD", VerifyType = "MD5", IsCopyFill = "True", CopyChar = "0xFF", TargetKey = "Disk;e" };
            info.Save(path);

            var back = DeviceManagerInfo.Load(path);
            Assert.Equal(new[] { info.Key, info.BeginTime, info.MirrorPath, info.MirrorType, info.VerifyType, info.IsCopyFill, info.CopyChar, info.TargetKey },
                new[] { back.Key, back.BeginTime, back.MirrorPath, back.MirrorType, back.VerifyType, back.IsCopyFill, back.CopyChar, back.TargetKey });

            DeviceManagerInfo.Delete(path);
            Assert.Null(DeviceManagerInfo.Load(path));
        }
    }
}
