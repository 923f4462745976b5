using System;
using System.IO;
using System.Linq;
using System.Threading;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    /// <summary>The analysis group of the Flow: its screens' view models running the case's jobs.</summary>
    public class FlowAnalysisTests
    {
        /// <summary>A case whose evidence is a folder holding notes.txt and a JPEG named photo.txt.</summary>
        private static Case NewCase()
        {
            string folder = TestCase.NewFolder();
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "Hello World");
            File.WriteAllBytes(Path.Combine(folder, "photo.txt"), new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 0x10 });
            return TestCase.WithEvidence("Analysis", folder);
        }

        /// <summary>Waits for the job's result: the screens' completion handlers touch their WPF view, so they are not awaited.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            // Polls for up to 30 seconds and returns false on timeout. An IOException counts as
            // "not yet", since the job may still be writing the file being read.
            return SpinWait.SpinUntil(() =>
            {
                try
                {
                    return condition();
                }
                catch (IOException)
                {
                    return false;
                }
            }, TimeSpan.FromSeconds(30));
        }

        private static FileExtensionModifiedInfo[] Disguised(Case @case)
        {
            return @case.FileExtensionModifdTree.GetNodes(n => n is FileExtensionModifiedInfo, true).Cast<FileExtensionModifiedInfo>().ToArray();
        }

        [Fact]
        public void DisguisedExtensionScreenFindsThePictureNamedAsText()
        {
            var @case = NewCase();
            // IsAllChecked selects every file for the screen's job.
            var vm = new FileSuspiciousViewModel { Case = @case, IsAllChecked = true };

            // Star only starts the job and returns true; the result arrives later.
            Assert.True(vm.Star());

            Assert.True(WaitFor(() => Disguised(@case).Length > 0));
            FileExtensionModifiedInfo info = Assert.Single(Disguised(@case));
            Assert.Equal("photo.txt", info.ProxyFileX.Name);
        }

        [Fact]
        public void AnalysisReportScreenWritesTheModuleResults()
        {
            var @case = NewCase();
            TestCase.Run(a => @case.SuspiciousFileAnalysis(false, a));
            var root = new DFTreeNode { NodeText = "Suspicious" };
            root.Nodes.Add(@case.FileExtensionModifdTree);
            string folder = Path.Combine(TestCase.NewFolder(), "report");
            var vm = new FileAnalysisReportViewModel(@case, root) { ReportPath = folder };
            string index = Path.Combine(folder, "index.html");

            vm.StarCommand.Execute(null);

            Assert.True(WaitFor(() => File.Exists(index) && File.ReadAllText(index).Contains("photo.txt")));
            // Only results under root reach the report, and notes.txt is not suspicious.
            Assert.DoesNotContain("notes.txt", File.ReadAllText(index));
        }
    }
}
