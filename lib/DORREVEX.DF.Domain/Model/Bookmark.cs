using System;
using System.Text.Json.Serialization;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// The callers name one kind several ways (AddBookMarkLogic knows File, Hash and Media only): files, result items, data blocks.
    /// </summary>
    public enum BookmarkType
    {
        New = File,
        Bookmark = File,
        Folder = 3,
        BookmarkContainer = Folder,
        File,
        FileX = File,
        Data = 6,
        Search = File,
        FileFilter = File,
        Hash = 9,
        Hex = Data,
        Media = Data,
        Audio = Hash,
        Extended = Hash
    }

    public class Bookmark : DFTreeNode
    {
        public string Name { get; set; }

        public string Comment { get; set; }

        public string Summary { get; set; }

        public BookmarkType Category { get; set; }

        private string _RelatedPath;

        /// <summary>
        /// What the bookmark points at (a FileX, a result node...).
        /// </summary>
        [JsonIgnore]
        public object RelatedData { get; set; }

        /// <summary>
        /// The full path of the bookmarked file (saved with the case).
        /// </summary>
        public string RelatedPath
        {
            get { return (RelatedData as FileX)?.FullPath ?? _RelatedPath; }
            set { _RelatedPath = value; }
        }

        public override string NodeText
        {
            get { return base.NodeText ?? Name; }
            set { base.NodeText = value; }
        }
    }

    public class BookmarkDataInfo
    {
        public string DataBlock { get; set; }
    }

    public class BookMarkTable
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class BookmarkNameAttribute : Attribute
    {
        public string Text { get; set; }
    }
}

namespace DORREVEX.DF.FoundationService.Domain
{
    using System;
    using DORREVEX.DF.Domain;

    /// <summary>
    /// Adds bookmarks to the current case's bookmark tree.
    /// </summary>
    public class BookmarkManager
    {
        /// <summary>
        /// Adds the bookmarks to the container (a bookmark folder); reports through asyn.
        /// </summary>
        public void AddBookmark(Bookmark container, IAsynNotify asyn, params Bookmark[] bookmarks)
        {
            try
            {
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    var bookmark = bookmarks[i];
                    bookmark.ID = bookmark.ID ?? Guid.NewGuid().ToString();
                    bookmark.NodeType = DFTreeNodeType.Leaf;
                    bookmark.Name = bookmark.Name ?? (bookmark.RelatedData as FileX)?.Name ?? (bookmark.RelatedData as DFTreeNode)?.NodeText;
                    bookmark.Checked = false;
                    container.Nodes.Add(bookmark);
                    asyn?.Advance((i + 1) * 100.0 / bookmarks.Length, bookmark.Name);
                }
                asyn?.Completed(true, null);
            }
            catch (Exception ex)
            {
                LogHelper.Error("BookmarkManager.AddBookmark", ex);
                asyn?.Completed(false, ex.Message);
            }
        }
    }
}
