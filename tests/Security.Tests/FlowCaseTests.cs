/*
 * These tests drive the case flow's view models against a case saved on disk and against result
 * trees built in memory. The first test adds two folders and an image to a new case, saves it and
 * reopens it from its .xpj file. It then records the case in the history list and loads its
 * overview. The second test checks the per-device figures the overview derives from a hand-built
 * result tree. The third test ticks rows of the device tree and checks that the ticks reach the
 * Disk objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    /// <summary>CaseManagementViewModel writes the history file outside the case's lock, so its test runs alone.</summary>
    [CollectionDefinition("History file", DisableParallelization = true)]
    public class HistoryFileCollection
    {
    }

    [Collection("History file")]
    public class FlowCaseTests
    {
        [Fact]
        public void HistoryAndOverviewListTheEvidenceBeforeAnyForensics()
        {
            var @case = new Case { Name = "History2", WorkSpace = TestCase.NewFolder() };
            @case.Create();
            string image = Path.Combine(TestCase.NewFolder(), "disk.dd");
            File.WriteAllBytes(image, new byte[512]);
            string folderA = TestCase.NewFolder(), folderB = TestCase.NewFolder();
            File.WriteAllBytes(Path.Combine(folderA, "five.bin"), new byte[5]);
            File.WriteAllBytes(Path.Combine(folderB, "one.bin"), new byte[1]);
            // The folders are added before the image, yet both lists below expect the image first.
            // TestCase.Run waits for each job to complete and asserts that it succeeded.
            TestCase.Run(a => @case.AddFileFolderDevies(new[] { new FileX { Name = "A", FullPath = folderA }, new FileX { Name = "B", FullPath = folderB } }, a));
            TestCase.Run(a => @case.AddMirrorDevices(new[] { new FileX { Name = "disk.dd", FullPath = image } }, a, null));
            @case.Save();
            // Later steps use the reopened case, so the lists are built from what Save wrote
            // rather than from the object in memory.
            @case = Case.Open(Path.Combine(@case.CasePath, "History2.xpj"));

            new CaseManagementViewModel().Save(@case);
            var overview = new CaseProfileViewModel(@case);
            overview.LoadCaseProfile();

            // A second CaseManagementViewModel reads the history back, so this entry comes from
            // what Save(@case) recorded.
            HistoryCaseModel entry = new CaseManagementViewModel().HistoryCaseList.Single(h => h.CasePath == @case.CasePath);
            Assert.Equal("History2", entry.CaseName);
            Assert.NotNull(entry.OpenLocalCaseCommand);
            Assert.Equal(new[] { "disk.dd", "A", "B" }, entry.Materials.Select(m => m.Name));
            // Skip(1) leaves out the image, so only the folders' sizes are compared: 5 and 1
            // bytes, the one file written into each.
            Assert.Equal(new[] { FileX.GetSizeDesc(5), FileX.GetSizeDesc(1) }, entry.Materials.Skip(1).Select(m => m.Size));
            Assert.Equal(new[] { "disk.dd", "A", "B" }, overview.Materials.Select(m => m.Node.NodeText));
        }

        [Fact]
        public void CaseOverviewCountsTheResultsOfEachDevice()
        {
            var @case = new Case();
            @case.ForensicsResultTree.Nodes.Add(new CaseBaseInformation { Devices = new List<Device> { new Disk { ID = "d1", Name = "Disk 1" } } });
            var device = new DFTreeNode { ID = "d1", NodeText = "Disk 1", TotalDesc = 10 };
            device.Nodes.Add(new DFTreeNode { NodeText = "即时通讯", TotalDesc = 3 });
            var recycle = new DFTreeNode { NodeText = "回收站删除记录" };
            recycle.Nodes.Add(new RecycleFileInfo { SourcePath = @"C:\a.doc", Extension = ".DOC", RecycleTime = new DateTime(2024, 1, 1) });
            recycle.Nodes.Add(new RecycleFileInfo { SourcePath = @"C:\b.doc", Extension = "doc", RecycleTime = new DateTime(2024, 2, 1) });
            device.Nodes.Add(recycle);
            @case.ForensicsResultTree.Nodes.Add(device);

            var vm = new CaseProfileViewModel(@case);
            vm.LoadCaseProfile();

            MaterialInfos material = vm.CurrentMaterial;
            Assert.Same(device, material.Node);
            Assert.Equal(3, material.ImportantTypes.Single(p => p.Argument == "即时通讯").Value);
            // The 7 is the device's TotalDesc of 10 less the 3 under its first child.
            Assert.Equal(7, material.ImportantTypes.Last().Value);
            // b.doc has the later RecycleTime, so it is the last record.
            Assert.Equal(@"C:\b.doc", material.RecycleBinLastRecord.SourcePath);
            // The extensions ".DOC" and "doc" are counted together under "doc", which gives 2.
            Assert.Equal(2, material.RecycleBinFileTypes.Single(p => p.Argument == "doc").Value);

            var withoutInformation = new Case();
            withoutInformation.ForensicsResultTree.Nodes.Add(new DFTreeNode { ID = "d1" });
            var empty = new CaseProfileViewModel(withoutInformation);
            empty.LoadCaseProfile();
            // A result node with no matching base information yields no material.
            Assert.Empty(empty.Materials);
        }

        [Fact]
        public void TicksOnTheDeviceTreeReachTheDisksToAdd()
        {
            var disk = new Disk { ID = "d1", Name = "Disk 1", Partitions = new List<Partition> { new Partition { ID = "p1" }, new Partition { ID = "p2" } } };
            List<DeviceInfo> rows = DeviceInfo.Convert(new[] { disk });
            // Null is the disk row's partly ticked state, matching one partition ticked and one
            // not.
            rows[0].Checked = null;
            rows[0].Alias = "Suspect";
            rows[0].Items.First().Checked = true;
            rows[0].Items.Last().Checked = false;

            Disk added = DeviceInfo.Update(rows).Single();

            // Update writes the rows back onto the same Disk that was passed to Convert rather
            // than making a new one.
            Assert.Same(disk, added);
            Assert.Null(added.Checked);
            Assert.Equal("Suspect", added.Alias);
            Assert.True(added.Partitions[0].Checked);
            Assert.False(added.Partitions[1].Checked);
        }
    }
}
