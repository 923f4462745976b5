using System.Collections.ObjectModel;
using DORREVEX.DF.Domain;

namespace DORREVEX.Presentation.Core
{
    /// <summary>
    /// A case tree node as a tree shows it: its text, icon and child nodes.
    /// </summary>
    public class PresentableTreeNode
    {
        public PresentableTreeNode(DFTreeNode node)
        {
            Node = node;
            NodeText = node.NodeText;
            Icon = node.Icon;
            Nodes = new ObservableCollection<PresentableTreeNode>();
        }

        public DFTreeNode Node { get; private set; }

        public string NodeText { get; set; }

        public string Icon { get; set; }

        public bool? Checked
        {
            get { return Node.Checked; }
            set { Node.SetChecked(value); }
        }

        public ObservableCollection<PresentableTreeNode> Nodes { get; private set; }

        public override string ToString()
        {
            return NodeText;
        }
    }

    public interface IResidenceBusiness
    {
        /// <summary>
        /// The node that shows the residence; null for none.
        /// </summary>
        PresentableTreeNode CreatePresentableResidence(Residence residence);
    }

    public class ResidenceBusiness : IResidenceBusiness
    {
        public PresentableTreeNode CreatePresentableResidence(Residence residence)
        {
            return residence == null ? null : new PresentableTreeNode(residence);
        }
    }
}
