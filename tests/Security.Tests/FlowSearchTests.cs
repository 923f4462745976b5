using System;
using System.IO;
using System.Linq;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Domain;
using DORREVEX.DF.Presentation.Flow;
using Xunit;

namespace Security.Tests
{
    /// <summary>The search group of the Flow: its screens' view models running the case's jobs.</summary>
    public class FlowSearchTests
    {
        /// <summary>A case whose evidence is a folder holding notes.txt.</summary>
        private static Case NewCase()
        {
            string folder = TestCase.NewFolder();
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "Hello Secret World");
            return TestCase.WithEvidence("Search", folder);
        }

        [Fact]
        public void KeywordTreeShowsOnlyFoldersUnlessAskedForItems()
        {
            var @case = NewCase();
            SearchWord root = @case.GetSearchWords();
            SearchWord folder = @case.AddSearchWordFolder(root, "Names");
            // Added after the folder; the expected sequences list the folder first because
            // Assert.Equal compares order.
            SearchWord word = @case.AddSearchWord(root, "Secret", "", true, false, new[] { "utf-8" });

            var selector = new SearchWordChildNodesSelector();
            Assert.Equal(new object[] { folder }, selector.SelectChildren(root).Cast<object>());
            // The same selector is reused, so the flag alone turns on the keyword items.
            selector.IsReturnItem = true;
            Assert.Equal(new object[] { folder, word }, selector.SelectChildren(root).Cast<object>());
        }

        [Fact]
        public void BookmarkTreeShowsOnlyFolders()
        {
            var @case = NewCase();
            @case.AddBookmarkFolder(@case.BookmarkTree, "Evidence", "first look");
            // Single holds only while the folder is the tree's one node, so this read precedes
            // AddBookmark.
            var folder = (Bookmark)@case.BookmarkTree.Nodes.Single();
            FileX file = @case.FindFiles(f => f.Name == "notes.txt").Single();
            new BookmarkManager().AddBookmark(@case.BookmarkTree, new DefaultAsynNotify(), new Bookmark { Comment = "a note", Category = BookmarkType.File, RelatedData = file });

            var children = new BookMarkFolderChildNodesSelector().SelectChildren(@case.BookmarkTree).Cast<object>().ToList();

            // Both nodes are in the tree, so the selector's single result comes from filtering out
            // the file bookmark.
            Assert.Equal(2, @case.BookmarkTree.Nodes.Count);
            Assert.Equal(new object[] { folder }, children);
        }
    }
}
