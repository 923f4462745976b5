using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    /// <summary>The browse group of the Flow: the evidence browser's ticking and flat view, the forensics results' preview dispatch.</summary>
    public class FlowBrowseTests
    {
        /// <summary>Evidence folder: a/x.txt, a/y.txt, z.txt.</summary>
        private static FileX NewTree()
        {
            string folder = TestCase.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "a"));
            File.WriteAllText(Path.Combine(folder, "a", "x.txt"), "x");
            File.WriteAllText(Path.Combine(folder, "a", "y.txt"), "y");
            File.WriteAllText(Path.Combine(folder, "z.txt"), "z");
            return FileX.FromPath(folder);
        }

        private static FileX Child(FileX node, string name)
        {
            return node.Nodes.Cast<FileX>().Single(n => n.Name == name);
        }

        [Fact]
        public void EvidenceBrowserTicksUpwardsAndFlattensAFolder()
        {
            var root = NewTree();
            var a = Child(root, "a");
            var x = Child(a, "x.txt");
            var logic = ResourceManagerLogic.Single;

            // Ticking one of two children makes both the folder and the root partial.
            logic.SetChecked(x, true);
            Assert.Null(a.Checked);
            Assert.Null(root.Checked);

            // Ticking a folder ticks its children. The root stays partial while z.txt is unticked.
            logic.SetChecked(a, true);
            Assert.True(a.Checked);
            Assert.True(Child(a, "y.txt").Checked);
            Assert.Null(root.Checked);

            logic.SetChecked(Child(root, "z.txt"), true);
            Assert.True(root.Checked);

            // The flat view lists folders as well as files and marks each item IsFlat. Passing
            // false clears the mark.
            var flat = logic.SetFlatItemsSource(root, true).Cast<FileX>().Select(f => f.Name).ToList();
            Assert.Equal(new[] { "a", "x.txt", "y.txt", "z.txt" }, flat.OrderBy(n => n));
            Assert.True(x.IsFlat);
            logic.SetFlatItemsSource(root, false);
            Assert.False(x.IsFlat);

            // A folder counts as a logic disk here; a file does not.
            Assert.True(logic.IsLogicDisk(a));
            Assert.False(logic.IsLogicDisk(x));
        }

        [Fact]
        public void ForensicsResultsDispatchEachNodeTypeToItsPreviewCommand()
        {
            var type = typeof(ResourceManagerLogic).Assembly.GetType("DORREVEX.DF.Presentation.Flow.MessageExecutor");
            var executor = Activator.CreateInstance(type);
            // Reads the private map from type name to preview method. Every key maps to a method
            // named the key plus "Command".
            var map = (Dictionary<string, MethodInfo>)type.GetField("m_messageExecutor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(executor);

            Assert.Equal("FileXCommand", map[nameof(FileX)].Name);
            Assert.Equal("RecycleFileInfoCommand", map[nameof(RecycleFileInfo)].Name);
            Assert.Equal("HtmlSourceRecordCommand", map["HtmlSourceRecord"].Name);
            Assert.All(map, p => Assert.Equal(p.Key + "Command", p.Value.Name));
        }
    }
}
