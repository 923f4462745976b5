/*
 * Code-behind that keeps the Checked flags of extract items in the view model's GroupsSource in
 * step with the child nodes of the policy selected in lbPolicy. The check-all, invert and per-item
 * checkbox handlers first change the flags, then refresh cbAll, then rebuild or patch the selected
 * policy's Nodes. Item names are the only link between an ExtractItem and a PolicyNode. Deleting a
 * policy removes it from PolicysSource and Root.Nodes after confirmation. On load, the first
 * group's items are shown and the first root policy is passed to _UpdateExtractItem.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// PolicyManager.xaml 的交互逻辑
    /// </summary>
    public partial class PolicyManager : UserControl
    {
        public PolicyManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets every item in every group to the cbAll value and unchecks cbAnti. With a policy
        /// selected, it then rebuilds that policy's nodes: for example, checking with groups of 3
        /// and 2 items gives 5 nodes, and unchecking leaves none.
        /// </summary>
        private void cbAll_Click(object sender, RoutedEventArgs e)
        {
            var model = this.GetViewModel<PolicyManagerViewModel>();

            var value = cbAll.IsChecked.Value;

            model.GroupsSource.SetValueEx(p => p.Items,
                q => q.Checked = value);

            cbAnti.IsChecked = false;

            var root = lbPolicy.SelectedValue as PolicyNode;

            if (root == null) return;

            // Clearing first means the loop below never adds a name twice, and an unchecked cbAll
            // returns with an empty list.
            root.Nodes.Clear();
            if (!value) return;
            foreach (var item in model.GroupsSource)
            {
                foreach (var child in item.Items)
                {
                    var policy = new PolicyNode
                    {
                        Name = child.Name
                    };

                    policy.NodeLevel = PolicyNodeLevelEnum.Node;

                    root.Nodes.Add(policy);
                }
            }
        }

        /// <summary>
        /// Inverts only items whose Checked is true or false. A null (indeterminate) flag is left
        /// as it is.
        /// </summary>
        private void cbAnti_Click(object sender, RoutedEventArgs e)
        {
            var model = this.GetViewModel<PolicyManagerViewModel>();

            model.GroupsSource.SetValueEx(p => p.Items,
                q =>
                {
                    if (q.Checked == true) q.Checked = false;
                    else if (q.Checked == false) q.Checked = true;
                });

            // cbAll becomes true only when every item is checked after the inversion.
            cbAll.IsChecked = model.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);

            var root = lbPolicy.SelectedValue as PolicyNode;

            if (root == null) return;

            // The selected policy's nodes are rebuilt from scratch, one node for each item still
            // checked.
            root.Nodes.Clear();

            foreach (var item in model.GroupsSource)
            {
                foreach (var child in item.Items)
                {
                    if (child.Checked == true)
                    {
                        var policy = new PolicyNode();
                        policy.NodeLevel = PolicyNodeLevelEnum.Node;
                        policy.Name = child.Name;

                        root.Nodes.Add(policy);
                    }
                }
            }
        }

        void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;

            var policyname = checkbox.DataContext as ExtractItem;

            // Passes SetChecked the item's setter, getter, children (null for a null item) and
            // Parent accessors, so the tree's Checked state is updated before nodes are touched.
            ViewControlLogic.Single.SetChecked<ExtractItem>(policyname, checkbox.IsChecked.Value,
                (q, value) => q.Checked = value, q => q.Checked, q => q != null ? q.Items : null, r => r.Parent);

            var viewmodel = this.GetViewModel<PolicyManagerViewModel>();

            cbAll.IsChecked = viewmodel.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);

            var root = lbPolicy.SelectedValue as PolicyNode;

            if (root == null) return;

            // An item with Items acts as a group: its children are synced by name. A null
            // IsChecked changes no nodes.
            if (policyname.Items != null)
            {
                var data = checkbox.IsChecked;

                if (data == true)
                {
                    foreach (var item in policyname.Items)
                    {
                        // SingleOrDefault assumes node names are unique within the policy. A child
                        // already present is skipped, so nothing is duplicated.
                        var child = root.Nodes.SingleOrDefault(p => p.Name.Equals(item.Name));
                        if (child != null) continue;

                        var node = new PolicyNode();
                        node.Name = item.Name;
                        node.NodeLevel = PolicyNodeLevelEnum.Node;
                        root.Nodes.Add(node);
                    }
                }
                else if (data == false)
                {
                    foreach (var item in policyname.Items)
                    {
                        var child = root.Nodes.SingleOrDefault(p => p.Name.Equals(item.Name));
                        if (child != null) root.Nodes.Remove(child);
                    }
                }

                return;
            }

            // For a leaf item, a checked box adds a node only if none has that name, and an
            // unchecked box removes the existing one.
            var existing = root.Nodes.SingleOrDefault(p => p.Name.Equals(policyname.Name));

            if (existing != null)
            {
                if (checkbox.IsChecked == false) root.Nodes.Remove(existing);

                return;
            }

            if (checkbox.IsChecked == true)
            {
                var node = new PolicyNode();
                node.NodeLevel = PolicyNodeLevelEnum.Node;
                node.Name = policyname.Name;
                root.Nodes.Add(node);
            }
        }

        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's DataContext is the PolicyNode to delete.
            var model = (sender as MenuItem).DataContext as PolicyNode;

            var viewmodel = this.GetViewModel<PolicyManagerViewModel>();

            // The localized question text is concatenated with the policy name and " ?". The other
            // two keys supply the button captions.
            if (DorrevexMessageBox.ShowQuestion(DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_QueDingShanChuCeLue_02874") + model.Name + " ?", DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Shi_02875"), DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_Fou_02876"), true))
            {
                viewmodel.PolicysSource.Remove(model);

                viewmodel.Root.Nodes.Remove(model);
            }

            // This runs whether or not the deletion was confirmed. If any policy remains, the
            // first one is selected.
            if (viewmodel.PolicysSource.Count > 0)
            {
                lbPolicy.SelectedIndex = 0;

                return;
            }

            // With no policies left, all flags are cleared so no items appear checked.
            viewmodel.GroupsSource.SetValueEx(p => p.Items,
                q => q.Checked = false);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //VM
            var model = this.GetViewModel<PolicyManagerViewModel>();

            //首项权限
            var group = model.GroupsSource.FirstOrDefault();

            if (group != null)
            {
                pageChooser.GroupSelectionValue = group;

                // The first group's items are copied into a new collection, so the ItemsSource
                // collection is separate from group.Items.
                var items = new System.Collections.ObjectModel.ObservableCollection<ExtractItem>();
                foreach (var item in group.Items)
                {
                    items.Add(item);
                }

                model.ItemsSource = items;
            }

            if (model.Root.Nodes.Any())
            {
                //启动时的权限
                var policy = model.Root.Nodes.FirstOrDefault();

                // Uses the first root policy as the selection at startup.
                model._UpdateExtractItem(policy);
            }

            // cbAll is synced to the flags after loading, in the same way the click handlers do
            // it.
            cbAll.IsChecked = model.GroupsSource.AllEx(p => p.Items, q => q.Checked == true);

            tbPolicyName.Focus();
        }
    }
}
