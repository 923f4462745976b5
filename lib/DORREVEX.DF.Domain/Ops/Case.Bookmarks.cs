using System;
using System.IO;
using System.Linq;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Bookmark folders, comments and the bookmark report.
    /// </summary>
    public partial class Case
    {
        public void AddBookmarkFolder(DFTreeNode parent, string name, string comment)
        {
            parent.Nodes.Add(new Bookmark { ID = Guid.NewGuid().ToString(), Name = name, Comment = comment, Category = BookmarkType.Folder, NodeType = DFTreeNodeType.Folder });
            Changed("Add bookmark folder " + name);
        }

        /// <summary>
        /// bookmark must be a Bookmark; the cast throws InvalidCastException for any other node.
        /// </summary>
        public void ModifyBookmark(DFTreeNode bookmark, string comment)
        {
            ((Bookmark)bookmark).Comment = comment;
            bookmark.OnPropertyChanged("Comment");
            Changed("Edit bookmark " + bookmark.NodeText);
        }

        public void RenameBookmarkFolderName(Bookmark bookmark, string name)
        {
            bookmark.Name = name;
            bookmark.OnPropertyChanged("NodeText");
            Changed("Rename bookmark folder " + name);
        }

        public void DelBookmarks(DFTreeNode[] bookmarks)
        {
            foreach (var bookmark in bookmarks)
            {
                // A node with no Parent is not removed, yet its text still appears in the change
                // entry below.
                bookmark.Parent?.Nodes.Remove(bookmark);
            }
            Changed("Delete bookmarks " + string.Join(", ", bookmarks.Select(b => b.NodeText)));
        }

        /// <summary>
        /// Writes the bookmark report into the case's temporary folder and gives its path.
        /// </summary>
        public string CreateBookmarkReport()
        {
            // The file name is fixed, so each call overwrites the previous report.
            string path = Path.Combine(CaseTempPath, "BookmarkReport.html");
            File.WriteAllText(path, BookmarkReport());
            return path;
        }

        /// <summary>
        /// Writes the bookmark report into the report folder beside path, where the screen opens it.
        /// </summary>
        public void SaveBookmarkReport(string path, IAsynNotify asyn)
        {
            RunJob(asyn, "Export bookmark report " + path, _ =>
            {
                // GetFullPath runs first, so a bare file name still yields a folder. Only the
                // directory of path is used, and the folder and file names come from the language
                // table, so they change with the UI language.
                string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Language.Get("LANGKEY_ShuQianBaoGao_00203"));
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, Language.Get("LANGKEY_ShuQianRiZhiBaoGaohtml_02925")), BookmarkReport());
            });
        }

        private string BookmarkReport()
        {
            return Report("Bookmarks", HtmlReport.Tree(BookmarkTree.Nodes, _ => true));
        }
    }
}
