/*
 * Gives the DevExpress grid's tree the children of a Bookmark, keeping only the child nodes whose
 * Category is Folder, so only folders appear as child nodes.
 */
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;
using DevExpress.Xpf.Grid;

namespace DORREVEX.DF.Presentation.Flow
{
    public class BookMarkFolderChildNodesSelector : IChildNodesSelector
    {
        public System.Collections.IEnumerable SelectChildren(object item)
        {
            if (item is Bookmark)
            {
                return (item as Bookmark).Nodes.Where(n => ((Bookmark)n).Category == BookmarkType.Folder);
            }
            // Any item that is not a Bookmark gets null instead of a collection.
            return null;
        }
    }
}
