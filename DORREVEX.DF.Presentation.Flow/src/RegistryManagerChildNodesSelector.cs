/*
 * Gives the tree only the children that are neither RegTreeNode nor RegValuekey, which are the
 * kinds shown in the list view.
 */
using DevExpress.Xpf.Grid;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class RegistryManagerChildNodesSelector : IChildNodesSelector
    {
        public IEnumerable SelectChildren(object item)
        {
            // The cast throws if the item is not a DFTreeNode.
            return ((DFTreeNode)item).Nodes.Where(i => !(i is RegTreeNode) && !(i is RegValuekey));
      
        }
    }
}
