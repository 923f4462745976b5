using System;
using System.IO;
using System.Threading;
using DORREVEX.DF.Domain;
using Xunit;

namespace Security.Tests
{
    /// <summary>What the tests share: temporary folders, running a job to its end, a case made from a folder.</summary>
    internal static class TestCase
    {
        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "SecurityTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Starts a job (no UI context here), waits until it completes through its notify and checks how it ended.</summary>
        public static DefaultAsynNotify Run(Action<DefaultAsynNotify> start, bool success = true)
        {
            SynchronizationContext.SetSynchronizationContext(null);
            var done = new ManualResetEventSlim();
            var asyn = new DefaultAsynNotify { OnCompleted = done.Set };
            start(asyn);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.True(success == asyn.IsSuccess, asyn.Message);
            return asyn;
        }

        /// <summary>A case created in a new workspace whose evidence is the folder, walked in.</summary>
        public static Case WithEvidence(string name, string folder)
        {
            var @case = new Case { Name = name, WorkSpace = NewFolder() };
            @case.Create();
            Run(a => @case.AddFileFolderDevies(new[] { new FileX { Name = "Evidence", FullPath = folder, Type = FileItemType.Folder } }, a));
            return @case;
        }
    }
}
