using System;
using System.IO;
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Domain;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Creating a case writes the shared history file, so these tests join the collection that
    /// never runs in parallel.
    /// </summary>
    [Collection("History file")]
    public class CaseTests
    {
        private static Case NewCase()
        {
            var @case = new Case
            {
                Name = "Case1",
                WorkSpace = TestCase.NewFolder(),
                CensorshipPeople = "Examiner",
                Remarks = "Remarks",
                IncidentTime = new DateTime(2024, 5, 1)
            };
            @case.Create();
            return @case;
        }

        [Fact]
        public void CreatedCaseOpensAgain()
        {
            var @case = NewCase();
            @case.SearchWords.Nodes.Add(new SearchWord { Key = "secret", IsIngoreCase = true });
            @case.Devices.Add(new Disk { ID = "d1", Name = "Disk 1", Partitions = new System.Collections.Generic.List<Partition> { new Partition { ID = "p1" } } });
            @case.Save();

            string xpj = Path.Combine(@case.CasePath, "Case1.xpj");
            Assert.True(File.Exists(xpj));
            // The history file stores the path with each backslash doubled, as in an escaped
            // string.
            Assert.Contains(@case.CasePath.Replace("\\", "\\\\"), File.ReadAllText(Case.HistoryPath));

            var opened = Case.Open(xpj);
            Assert.Equal("Case1", opened.Name);
            Assert.Equal("Examiner", opened.CensorshipPeople);
            Assert.Equal(new DateTime(2024, 5, 1), opened.IncidentTime);
            Assert.Equal(@case.CasePath, opened.CasePath);
            // Search words and devices, with their partitions, survive the save and reopen.
            Assert.Equal("secret", Assert.IsType<SearchWord>(Assert.Single(opened.GetSearchWords().Nodes)).Key);
            Assert.Equal("p1", Assert.IsType<Disk>(Assert.Single(opened.Devices)).Partitions[0].ID);
        }

        [Fact]
        public void FolderEvidenceIsWalkedIntoTheFileTree()
        {
            string folder = TestCase.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "hello");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllBytes(Path.Combine(folder, "sub", "b.bin"), new byte[10]);

            var @case = TestCase.WithEvidence("Case1", folder);

            var root = Assert.IsType<FileX>(Assert.Single(@case.FileSystemTree.Nodes));
            Assert.Equal("Evidence", root.Name);
            Assert.Equal(FileItemType.Folder, root.Type);
            // A folder's size is the sum of its files: 5 bytes of "hello" plus 10.
            Assert.Equal(15, root.Size);
            var files = @case.FindFiles(f => f.Type == FileItemType.File);
            Assert.Equal(new[] { "a.txt", "b.bin" }, files.Select(f => f.Name).OrderBy(n => n));
            var b = files.Single(f => f.Name == "b.bin");
            Assert.Equal(10, b.Size);
            // The extension is kept without its dot.
            Assert.Equal("bin", b.Extension);
            Assert.Equal("sub", ((FileX)b.Parent).Name);
            Assert.NotNull(b.LastWriteDate);
            // Only files are counted, so the total is two; the folder sub is not included.
            Assert.Equal(2, @case.FileSystemTree.TotalDesc);

            @case.Save();
            var opened = Case.Open(Path.Combine(@case.CasePath, "Case1.xpj"));
            Assert.Equal(2, opened.FindFiles(f => f.Type == FileItemType.File).Count);
            // Removing the evidence from a reopened case also empties its Evidences list.
            opened.RemoveDevices((FileX)opened.FileSystemTree.Nodes[0]);
            Assert.Empty(opened.Evidences);

            @case.RemoveDevices(root);
            Assert.Empty(@case.FileSystemTree.Nodes);
            Assert.Empty(@case.Evidences);
        }

        [Fact]
        public void SavedCaseKeepsEvidenceBookmarkAndLogWithoutAutoSave()
        {
            string folder = TestCase.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "hello");
            var @case = TestCase.WithEvidence("Case1", folder);
            new BookmarkManager().AddBookmark(@case.BookmarkTree, null, new Bookmark { RelatedData = @case.FindFiles(f => f.Name == "a.txt").Single() });
            @case.WriteLog("Looked at a.txt");
            string image = Path.Combine(TestCase.NewFolder(), "disk1.dd");
            File.WriteAllBytes(image, new byte[512]);
            // A mirror image given an alias is shown as "name (alias)".
            TestCase.Run(a => @case.AddMirrorDevices(new[] { new FileX { Name = "disk1.dd", FullPath = image, Alias = "Suspect" } }, a, null));
            @case.Save();

            var opened = Case.Open(Path.Combine(@case.CasePath, "Case1.xpj"));
            // A reopened case starts with auto-save off.
            Assert.False(opened.IsAutoSave);
            Assert.Equal("a.txt", Assert.IsType<FileX>(Assert.IsType<Bookmark>(Assert.Single(opened.BookmarkTree.Nodes)).RelatedData).Name);
            // Log lines carry more text before the message, so only the end is compared.
            Assert.Contains(opened.Logs, l => l.EndsWith("Looked at a.txt"));
            Assert.Contains(opened.FileSystemTree.Nodes, n => n.NodeText == "disk1.dd (Suspect)");
        }

        [Fact]
        public void TickingCascadesAndCounts()
        {
            var root = new DFTreeNode { NodeType = DFTreeNodeType.Folder };
            var folder = new DFTreeNode { NodeType = DFTreeNodeType.Folder };
            var a = new DFTreeNode { NodeType = DFTreeNodeType.Leaf };
            var b = new DFTreeNode { NodeType = DFTreeNodeType.Leaf };
            root.Nodes.Add(folder);
            root.Nodes.Add(new DFTreeNode { NodeType = DFTreeNodeType.Folder });
            folder.Nodes.AddRange(new[] { a, b });
            Assert.Same(folder, a.Parent);

            // One of two leaves ticked leaves the folder and the root partly ticked (null).
            a.SetChecked(true);
            Assert.Null(folder.Checked);
            Assert.Null(root.Checked);
            b.SetChecked(true);
            Assert.True(folder.Checked);
            Assert.Null(root.Checked);

            // Ticking the root cascades down to all four descendants.
            root.SetChecked(true);
            Assert.True(root.Nodes.All(n => n.Checked == true));
            // GetNodeCount counts the node itself (5), and GetSubNodeCount leaves it out (4). With
            // false, GetNodes returns only the root, not its ticked descendants.
            Assert.Equal(5, root.GetNodeCount(n => n.Checked == true));
            Assert.Equal(4, root.GetSubNodeCount(n => n.Checked == true));
            Assert.Single(root.GetNodes(n => n.Checked == true, false));

            // Unticking a folder cascades down and makes the root partial again.
            folder.SetChecked(false);
            Assert.False(a.Checked);
            Assert.Null(root.Checked);

            // SetNodeCount counts leaves, giving two; the empty folder gets 0.
            Assert.Equal(2, root.SetNodeCount());
            Assert.Equal(2, folder.TotalDesc);
            Assert.Equal(0, root.Nodes[1].TotalDesc);
        }
    }
}
