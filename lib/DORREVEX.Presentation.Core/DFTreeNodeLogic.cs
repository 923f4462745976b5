using System;
using System.Collections.Generic;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.Presentation.Core
{
    /// <summary>
    /// Ticking and walking of the case trees (DFTreeNode).
    /// </summary>
    public class DFTreeNodeLogic
    {
        private DFTreeNodeLogic()
        {
        }

        public static DFTreeNodeLogic Single { get; } = new DFTreeNodeLogic();

        /// <summary>
        /// Ticks the node and all below it, then updates its ancestors.
        /// </summary>
        public void SetChecked(DFTreeNode node, bool value)
        {
            node?.SetChecked(value);
        }

        /// <summary>
        /// After a child was added to the node: its state and its ancestors' follow the children.
        /// </summary>
        public void UpdateCheckedWithAdd(DFTreeNode node)
        {
            UpdateFromChildren(node);
        }

        /// <summary>
        /// After the node was removed: its former parent and the ancestors follow the remaining children.
        /// </summary>
        public void UpdateChekcedWithDelete(DFTreeNode node)
        {
            UpdateFromChildren(node?.Parent);
        }

        /// <summary>
        /// Recomputes every node with children below the root, bottom up.
        /// </summary>
        public void UpdateCheckedFromChildren(DFTreeNode root)
        {
            if (root == null || root.Nodes == null || root.Nodes.Count == 0)
            {
                return;
            }
            foreach (var node in root.Nodes.ToList())
            {
                UpdateCheckedFromChildren(node);
            }
            root.Checked = root.Nodes.GetNodeState(n => n.Checked);
        }

        /// <summary>
        /// Calls the action on the node and on every node below it.
        /// </summary>
        public void Traversal(DFTreeNode node, Action<DFTreeNode> action)
        {
            new[] { node }.SetValueEx(n => n.Nodes, action);
        }

        /// <summary>
        /// The nodes of the same type as the first one (a grid shows one item type).
        /// </summary>
        public List<DFTreeNode> GetNodeTypeListWithFirstNode(IEnumerable<DFTreeNode> nodes)
        {
            var first = nodes?.FirstOrDefault(n => n != null);
            if (first == null)
            {
                return new List<DFTreeNode>();
            }
            return nodes.Where(n => n != null && n.GetType() == first.GetType()).ToList();
        }

        /// <summary>
        /// The evidence file of the current case at that path, else the file read from disk.
        /// </summary>
        public FileX ConvertPathToFilex(string path)
        {
            var found = GlobalView.CurrentCase?.FindFiles(f => string.Equals(f.FullPath, path, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            return found ?? FileX.FromPath(path);
        }

        private static void UpdateFromChildren(DFTreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.Nodes != null && node.Nodes.Count > 0)
            {
                node.Checked = node.Nodes.GetNodeState(n => n.Checked);
            }
            node.UpdateParentChecked();
        }
    }
}
