using System;
using System.Collections.Generic;
using System.IO;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    public class FlowDeviceTests
    {
        /// <summary>The resume log of an interrupted image or copy comes back field by field, and Delete drops it.</summary>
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

        /// <summary>A resume log written without a hash is matched against the screen's hash choice instead of failing the start.</summary>
        [Fact]
        public void ResumeLogWithoutAHashIsComparedWithTheHashChoice()
        {
            Device source = new Disk { ID = "s", Discription = "source" };
            Device target = new Disk { ID = "t", Discription = "target" };
            var copyLog = new DeviceManagerInfo { Key = DeviceManagerInfo.GetKey(DeviceInfo.Convert(source)), TargetKey = DeviceManagerInfo.GetKey(DeviceInfo.Convert(target)) };
            Assert.True(new DriveCopySlotViewModel { IsMD5Verify = false }._IsUiArgsEqulas(copyLog, source, target));

            var mirror = new DriveMirrorSlotViewModel { Target = new DeviceInfo { Name = "E:" }, IsDDMirror = true, IsMD5Verify = true };
            var mirrorLog = new DeviceManagerInfo { Key = copyLog.Key, MirrorPath = "E:\\", MirrorType = "DD" };
            Assert.False(mirror._IsUiArgsEqulas(mirrorLog, source));
        }

        /// <summary>A duplicator message marked for the log reaches the log with its marker, which the log box's converter needs to append it.</summary>
        [Fact]
        public void MarkedProgressMessagesGoToTheLog()
        {
            var vm = new DriveCopySlotViewModel { Dsr = new DefaultAsynNotify() };
            vm.Dsr.OnAdvance += vm._ProgressAdvance;

            vm.Dsr.Advance(50, "#Sector 9 unreadable");
            vm.Dsr.Advance(60, "Copying");

            Assert.Equal("#Sector 9 unreadable", vm.LogMessage);
            Assert.Equal("Copying", vm.ProgressMessage);
        }

        /// <summary>The device tree of deep recovery, carving and deep search holds a disk without partitions and an image's partition under the image alone.</summary>
        [Fact]
        public void CaseDeviceTreeTakesADiskWithoutPartitionsAndAnImagesPartition()
        {
            var disk = new Disk { ID = "d" };
            var image = new Mirror { ID = "m", Partitions = new List<Partition>() };
            var partition = new Partition { ID = "p", Parent = image };
            image.Partitions.Add(partition);
            var @case = new Case();
            @case.Devices.AddRange(new Device[] { disk, partition, image });

            List<DeviceInfo> rows = DeviceInfo.GetCaseDevice(@case);

            Assert.Equal(new[] { "d", "m" }, rows.ConvertAll(r => r.ID));
            Assert.Empty(rows[0].Items);
            Assert.Equal("p", Assert.Single(rows[1].Items).ID);
        }
    }
}
