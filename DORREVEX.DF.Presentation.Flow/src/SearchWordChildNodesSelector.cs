/*
 * Supplies child nodes for a DevExpress tree grid of SearchWord items: a word's Nodes are returned
 * in full when IsReturnItem is set, otherwise only children marked IsContainer; other items or
 * null Nodes give null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DORREVEX.DF.Domain;
namespace DORREVEX.DF.Presentation.Flow
{
    public class SearchWordChildNodesSelector : DevExpress.Xpf.Grid.IChildNodesSelector
    {
        public bool IsReturnItem
        {
            get;
            set;
        }
        public IEnumerable SelectChildren(object item)
        {
            if(item is SearchWord)
            {
                var word = (SearchWord)item;
                if(word.Nodes == null) return null;
                if(IsReturnItem) return word.Nodes;
                return word.Nodes.Where(p => ((SearchWord)p).IsContainer);
            }
            return null;
        }
    }
}
