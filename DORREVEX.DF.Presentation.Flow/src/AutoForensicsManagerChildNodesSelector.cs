/*
 * Supplies a DevExpress tree with each DFTreeNode's children, giving final nodes none and leaving
 * file nodes out of every child list.
 */
using DevExpress.Xpf.Grid;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsManagerChildNodesSelector : IChildNodesSelector
    {
        public IEnumerable SelectChildren(object item)
        {
            DFTreeNode node = item as DFTreeNode;
            if (node.IsFinal)
            {
                return null;
            }

            // The cast enables LINQ filtering; the filter runs lazily, each time the tree
            // enumerates the children.
            return ((IEnumerable<DFTreeNode>)node.Nodes).Where(c => c.NodeType != DFTreeNodeType.FileNode);
        }
    }
}
