using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace DORREVEX.DF.Domain
{
    public enum DFTreeNodeType
    {
        DFTreeNode,
        Folder,
        Leaf,
        Final,
        FileNode,
        DataItem,
        DorrevexPart,
        Unallocated
    }

    /// <summary>
    /// A node of the case trees (files, results, bookmarks, search words...).
    /// </summary>
    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    [JsonDerivedType(typeof(Bookmark), "Bookmark")]
    [JsonDerivedType(typeof(SearchWord), "SearchWord")]
    [JsonDerivedType(typeof(FileX), "FileX")]
    public class DFTreeNode : ModelBase
    {
        /// <summary>
        /// New nodes start unticked (false), not mixed (null).
        /// </summary>
        private bool? _Checked = false;
        private NodeCollection _Nodes;
        private string _NodeText;
        private int _TotalDesc;

        public DFTreeNode()
        {
            // The collection gets this node as Owner, so nodes added later get it as Parent.
            Nodes = new NodeCollection();
        }

        public string ID { get; set; }

        public string Icon { get; set; }

        public DFTreeNodeType NodeType { get; set; }

        /// <summary>
        /// Type of the data items below (columns of the grid).
        /// </summary>
        [JsonIgnore]
        public Type ItemType { get; set; }

        public bool IsCaseNode { get; set; }

        public bool IsFalculateFolder { get; set; }

        public virtual bool IsFinal
        {
            get { return NodeType == DFTreeNodeType.Final; }
        }

        public List<string> SourceFilePaths { get; set; }

        public virtual string NodeText
        {
            get { return _NodeText; }
            set
            {
                _NodeText = value;
                OnPropertyChanged("NodeText");
            }
        }

        public virtual bool? Checked
        {
            get { return _Checked; }
            set
            {
                _Checked = value;
                OnPropertyChanged("Checked");
            }
        }

        [JsonIgnore]
        public DFTreeNode Parent { get; set; }

        public NodeCollection Nodes
        {
            get { return _Nodes; }
            set
            {
                _Nodes = value;
                if (value != null)
                {
                    // Later additions get Parent through InsertItem; nodes already in the
                    // collection get it here.
                    value.Owner = this;
                    foreach (var node in value)
                    {
                        node.Parent = this;
                    }
                }
            }
        }

        /// <summary>
        /// Number of leaf items below (a leaf counts itself); set by SetNodeCount.
        /// </summary>
        [JsonIgnore]
        public int TotalDesc
        {
            get { return _TotalDesc; }
            set
            {
                _TotalDesc = value;
                OnPropertyChanged("TotalDesc");
            }
        }

        /// <summary>
        /// This node and the nodes below that match; deep false stops at a match.
        /// </summary>
        public IEnumerable<DFTreeNode> GetNodes(Func<DFTreeNode, bool> predicate, bool deep)
        {
            // With deep false a match's subtree is skipped, but the walk still goes through nodes
            // that don't match to reach matches further down.
            if (predicate(this))
            {
                yield return this;
                if (!deep)
                {
                    yield break;
                }
            }
            foreach (var node in GetSubNodes(predicate, deep))
            {
                yield return node;
            }
        }

        /// <summary>
        /// The nodes below (not this one) that match; deep false stops at a match.
        /// </summary>
        public IEnumerable<DFTreeNode> GetSubNodes(Func<DFTreeNode, bool> predicate, bool deep = true)
        {
            return Nodes == null ? Enumerable.Empty<DFTreeNode>() : Nodes.GetNodes(predicate, deep);
        }

        public int GetNodeCount(Func<DFTreeNode, bool> predicate)
        {
            return GetNodes(predicate, true).Count();
        }

        public int GetSubNodeCount(Func<DFTreeNode, bool> predicate)
        {
            return GetSubNodes(predicate, true).Count();
        }

        /// <summary>
        /// Sets TotalDesc on this node and every node below.
        /// </summary>
        public int SetNodeCount()
        {
            if (Nodes == null || Nodes.Count == 0)
            {
                // An empty node counts 1 unless it is a Folder or plain DFTreeNode. Example: a
                // folder holding two empty Leaf nodes and an empty Folder gets 2.
                TotalDesc = NodeType == DFTreeNodeType.Folder || NodeType == DFTreeNodeType.DFTreeNode ? 0 : 1;
            }
            else
            {
                // Sum recurses into every child, so TotalDesc is set on the whole subtree, not
                // only on this node.
                TotalDesc = Nodes.ToList().Sum(n => n.SetNodeCount());
            }
            return TotalDesc;
        }

        /// <summary>
        /// Ticks this node and all below, then brings the ancestors' state up to date.
        /// </summary>
        public void SetChecked(bool? value)
        {
            foreach (var node in GetNodes(n => true, true))
            {
                node.Checked = value;
            }
            // Ancestors are done after the whole subtree, bottom-up, so each sees its child's new
            // state.
            UpdateParentChecked();
        }

        /// <summary>
        /// Sets each ancestor to true, false or null (mixed) from its children.
        /// </summary>
        public void UpdateParentChecked()
        {
            for (var parent = Parent; parent != null; parent = parent.Parent)
            {
                // No children gives false; mixed children give null.
                parent.Checked = parent.Nodes.GetNodeState(n => n.Checked);
            }
        }

        public override string ToString()
        {
            return NodeText;
        }
    }

    public class NodeCollection : ObservableCollection<DFTreeNode>
    {
        /// <summary>
        /// The node that owns this collection; its children get it as Parent.
        /// </summary>
        internal DFTreeNode Owner { get; set; }

        public void AddRange(IEnumerable<DFTreeNode> nodes)
        {
            // ToList first, so passing this collection or a query over it does not fail with a
            // modified-collection error.
            foreach (var node in nodes.ToList())
            {
                Add(node);
            }
        }

        protected override void InsertItem(int index, DFTreeNode item)
        {
            // Removing a node does not clear its Parent.
            if (Owner != null)
            {
                item.Parent = Owner;
            }
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, DFTreeNode item)
        {
            if (Owner != null)
            {
                item.Parent = Owner;
            }
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// Walks of trees given by a children selector.
    /// </summary>
    public static class TreeExtension
    {
        private static IEnumerable<T> Flatten<T>(IEnumerable<T> source, Func<T, IEnumerable<T>> children)
        {
            if (source == null)
            {
                yield break;
            }
            // Pre-order over a snapshot: a node comes before its children, and actions may change
            // the children lists; a null children list is skipped.
            foreach (var item in source.ToList())
            {
                yield return item;
                foreach (var child in Flatten(children(item), children))
                {
                    yield return child;
                }
            }
        }

        public static bool AllEx<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children, Func<T, bool> predicate)
        {
            return Flatten(source, children).All(predicate);
        }

        public static bool AnyEx<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children, Func<T, bool> predicate)
        {
            return Flatten(source, children).Any(predicate);
        }

        public static T FirstOrDefaultEx<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children, Func<T, bool> predicate)
        {
            return Flatten(source, children).FirstOrDefault(predicate);
        }

        public static void SetValueEx<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children, Action<T> action)
        {
            // The whole walk is collected before any action runs.
            foreach (var item in Flatten(source, children).ToList())
            {
                action(item);
            }
        }

        public static T FirstOrDefaultEx<T>(this T source, Func<T, IEnumerable<T>> children, Func<T, bool> predicate) where T : DFTreeNode
        {
            return Flatten(new[] { source }, children).FirstOrDefault(predicate);
        }

        public static void SetValueEx<T>(this T source, Func<T, IEnumerable<T>> children, Action<T> action) where T : DFTreeNode
        {
            SetValueEx(new[] { source }, children, action);
        }

        /// <summary>
        /// True when all items are true, false when all are false, otherwise null.
        /// </summary>
        public static bool? GetNodeState<T>(this IEnumerable<T> source, Func<T, bool?> state)
        {
            var states = source.Select(state).Distinct().ToList();
            // Examples: {true, true} gives true; {true, false} gives null; {} gives false; {null}
            // gives null.
            return states.Count == 1 ? states[0] : (states.Count == 0 ? false : null);
        }

        public static IEnumerable<DFTreeNode> GetNodes(this IEnumerable<DFTreeNode> source, Func<DFTreeNode, bool> predicate, bool deep)
        {
            return source.ToList().SelectMany(n => n.GetNodes(predicate, deep));
        }

        public static int GetNodeCount(this IEnumerable<DFTreeNode> source, Func<DFTreeNode, bool> predicate)
        {
            return source.GetNodes(predicate, true).Count();
        }
    }
}
