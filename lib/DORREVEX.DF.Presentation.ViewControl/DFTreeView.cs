using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using GalaSoft.MvvmLight.Ioc;
using TreeView = DORREVEX.XDD.Control.TreeView;

namespace DORREVEX.DF.Presentation.ViewControl
{
    /// <summary>
    /// A MultiView view showing its case tree nodes as PresentableTreeNodes, made on expand.
    /// </summary>
    public class DFTreeView : UserControl, IViewControl
    {
        private readonly TreeView tree = new TreeView();
        /// <summary>
        /// Holds the tree nodes whose children have already been built. It is cleared with each new
        /// ItemsSource, because the nodes are rebuilt then.
        /// </summary>
        private readonly HashSet<PresentableTreeNode> filled = new HashSet<PresentableTreeNode>();
        private IEnumerable _ItemsSource;
        private MultiView _OwnerMultiView;

        static DFTreeView()
        {
            // Runs once, before the first DFTreeView exists, so GetBusiness<IResidenceBusiness>
            // resolves from any view.
            SimpleIoc.Default.Register<IResidenceBusiness, ResidenceBusiness>();
        }

        /// <summary>
        /// The commands of the case views (the view has no XAML of its own).
        /// </summary>
        public CommandStore CommandStore
        {
            get { return CommandStore.Default; }
        }

        public Case Case { get; set; }

        public bool IsDistinct { get; set; }

        public object ItemsSourceOwner { get; set; }

        public IEnumerable<IGridViewColumn> ColumnsSource { get; set; }

        public TreeView OwnerTreeView { get; set; }

        public string OwnerModuleToken { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                filled.Clear();
                // Only DFTreeNode items are shown, and a null from OnCreatePresentableTreeNode
                // leaves the node out. A null value empties the tree.
                tree.ItemsSource = value?.OfType<DFTreeNode>().Select(OnCreatePresentableTreeNode).Where(p => p != null).ToList();
            }
        }

        public MultiView OwnerMultiView
        {
            get { return _OwnerMultiView; }
            set
            {
                _OwnerMultiView = value;
                if (value != null)
                {
                    OnOwnerMultiViewInited(value);
                }
            }
        }

        public void SetSyncSelected(object obj)
        {
            var selected = tree.GetSelectedValue() as PresentableTreeNode;
            // Nothing is done when obj is already selected, so the SetSyncSelected that MultiView
            // passes on does not move the selection again.
            if (obj != null && selected?.Node != obj)
            {
                // Only roots and the children of nodes already expanded are searched. An item
                // under a node never expanded is not found, and the selection stays.
                var node = filled.SelectMany(p => p.Nodes).Concat(tree.ItemsSource?.OfType<PresentableTreeNode>() ?? Enumerable.Empty<PresentableTreeNode>())
                    .FirstOrDefault(p => p.Node == obj);
                if (node != null)
                {
                    tree.SetSelectedValue(node);
                }
            }
        }

        /// <summary>
        /// A business service (IResidenceBusiness...) from the service locator.
        /// </summary>
        public T GetBusiness<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// The constructor does not call this. Until a subclass does, the tree is not the content
        /// and no children are built.
        /// </summary>
        protected void InitializeComponent()
        {
            tree.ChildNodesSelector = new ChildSelector(this);
            tree.OnSelectedChanged += (s, e) => OwnerMultiView?.SetSyncSelected((e.NewItem as PresentableTreeNode)?.Node);
            Content = tree;
        }

        /// <summary>
        /// The tree node that shows the case node; null leaves it out.
        /// </summary>
        protected virtual PresentableTreeNode OnCreatePresentableTreeNode(DFTreeNode node)
        {
            return OnCreateNewPresentableTreeNode(node, null);
        }

        /// <summary>
        /// The given tree node, or a plain one for the case node when none is given.
        /// </summary>
        protected PresentableTreeNode OnCreateNewPresentableTreeNode(DFTreeNode node, PresentableTreeNode presentable)
        {
            return presentable ?? new PresentableTreeNode(node);
        }

        protected virtual void OnOwnerMultiViewInited(MultiView multiView)
        {
        }

        private IEnumerable GetChildren(object item)
        {
            var presentable = item as PresentableTreeNode;
            if (presentable == null)
            {
                return null;
            }
            // Add returns true only the first time, so children are built once per tree node and
            // later calls return the same collection. A node whose case node has no Nodes is still
            // marked as filled.
            if (filled.Add(presentable) && presentable.Node?.Nodes != null)
            {
                foreach (var child in presentable.Node.Nodes.Select(OnCreatePresentableTreeNode).Where(p => p != null))
                {
                    presentable.Nodes.Add(child);
                }
            }
            return presentable.Nodes;
        }

        private class ChildSelector : IChildNodesSelector
        {
            private readonly DFTreeView owner;

            public ChildSelector(DFTreeView owner)
            {
                this.owner = owner;
            }

            public IEnumerable SelectChildren(object item)
            {
                return owner.GetChildren(item);
            }
        }
    }

    /// <summary>
    /// The commands of the case views.
    /// </summary>
    public class CommandStore
    {
        public static CommandStore Default { get; } = new CommandStore();

        /// <summary>
        /// Saves the current case (off until a case view is shown).
        /// </summary>
        public StoreCommand SaveCurrentCaseResult { get; } = new StoreCommand(() => GlobalView.CurrentCase?.Save());
    }

    public class StoreCommand : ICommand
    {
        private readonly Action execute;
        private bool _IsEnabled;

        public StoreCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // Raises CanExecuteChanged on every set, even when the value is unchanged.
                _IsEnabled = value;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool CanExecute(object parameter)
        {
            return IsEnabled;
        }

        public void Execute(object parameter)
        {
            // Runs even while IsEnabled is false; only CanExecute looks at it.
            execute();
        }
    }
}
