using System;
using System.IO;
using System.Threading;
using DORREVEX.DF.Domain;
using Xunit;

namespace Security.Tests
{
    public class EngineTests
    {
        private static DefaultAsynNotify Notify(ManualResetEventSlim done)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            return new DefaultAsynNotify { OnCompleted = done.Set };
        }

        [Fact]
        public void ImageFileBecomesAMirrorDeviceOfItsRealSize()
        {
            string image = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dd");
            File.WriteAllBytes(image, new byte[4096]);
            var @case = new Case();
            var done = new ManualResetEventSlim();
            var asyn = Notify(done);

            @case.AddMirrorDevices(new[] { new FileX { Name = "disk.dd", FullPath = image } }, asyn, (p, t, s) => throw new InvalidOperationException());

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.True(asyn.IsSuccess);
            var mirror = Assert.IsType<Mirror>(Assert.Single(@case.Devices));
            Assert.Equal(4096UL, mirror.Size);
            Assert.Equal("DD", mirror.DeviceType);
            Assert.Empty(mirror.Partitions);
            var node = Assert.IsType<FileX>(Assert.Single(@case.FileSystemTree.Nodes));
            Assert.Equal(mirror.ID, node.ID);
            @case.RemoveDevices(node);
            Assert.Empty(@case.Devices);
        }

        [Fact]
        public void EngineJobsEndThroughTheirNotifyAndFindNothing()
        {
            var @case = new Case();
            var done = new ManualResetEventSlim();
            var asyn = Notify(done);

            @case.DDMirror(new DDMirrorParas(), asyn);

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.False(asyn.IsSuccess);
            Assert.False(string.IsNullOrEmpty(asyn.Message));
            Assert.Empty(@case.GetAllDevice());
            Assert.NotEqual((int)BitLockerStatus.kBitLockerStatus_ok, BitLockerDllCore.KeyToVerify(IntPtr.Zero, "123456-123456", 0));
        }
    }
}
