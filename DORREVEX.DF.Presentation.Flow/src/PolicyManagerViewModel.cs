/*
 * Edits a two-level policy tree in a page view model, where top-level policies hold item nodes and
 * the extract-item groups' check marks mirror the selected policy's children. _save_root keeps a
 * Name/NodeLevel snapshot of Root in _root, and isChanged compares Root against it so that
 * ViewModelClosing can offer to save. Enter saves and retakes the snapshot, Reset reloads the
 * defaults, and Add appends a new policy to both PolicysSource and Root. _root must be set before
 * isChanged runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DORREVEX.Presentation.Core;
using System.Collections.ObjectModel;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Presentation.ViewControl;
using GalaSoft.MvvmLight.Messaging;
using DORREVEX.DF.Presentation.DomainRelay;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class PolicyManagerViewModel : DFPageViewModelBase
    {
        #region

        /// <summary>
        /// Copies only Name and NodeLevel, two levels deep: child copies get no Nodes list and no
        /// other properties. isChanged therefore compares only these fields.
        /// </summary>
        private void _save_root()
        {
            _root = new PolicyNode() { Name = Root.Name, NodeLevel = Root.NodeLevel };
            _root.Nodes = new List<PolicyNode>();
            foreach (var node in Root.Nodes)
            {
                PolicyNode nodeCopy = new PolicyNode() { 
                    Name = node.Name,
                    NodeLevel = node.NodeLevel,
                    Nodes = new List<PolicyNode>()
                };
                _root.Nodes.Add(nodeCopy);
                foreach (var child in node.Nodes)
                {
                    PolicyNode childCopy = new PolicyNode() { 
                        Name = child.Name,
                        NodeLevel = child.NodeLevel
                    };
                    nodeCopy.Nodes.Add(childCopy);
                }
            }
        }
        /// <summary>
        /// Returning false cancels the close. A null answer is Cancel, true saves Root before
        /// closing, and false closes without saving.
        /// </summary>
        public override bool ViewModelClosing()
        {
            #region 保存专家配置策略

            if (isChanged())
            {
                var r = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouBaoCunYiJingGaiBianDeCeL_02877"), Language.Get("LANGKEY_Shi_02878"), Language.Get("LANGKEY_Fou_02879"), Language.Get("LANGKEY_QuXiao_02880"), true);

                if (r == null)
                {
                    return false;
                }
                else if (r == true)
                {
                    Case.SavePolicyConfigFile(Root);
                }
            }
            #endregion

            return true;
        }
        #endregion
        #region 选取分组时更新对应抽取项

        private ObservableCollection<ExtractItem> _GroupsSource;
        public ObservableCollection<ExtractItem> GroupsSource
        {
            get{ return _GroupsSource;}
            set
            {
                _GroupsSource = value;
                OnPropertyChanged("GroupsSource");
            }
        }

        private ObservableCollection<ExtractItem> _ItemsSource;
        public ObservableCollection<ExtractItem> ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }

        private ObservableCollection<PolicyNode> _PolicysSource;
        public ObservableCollection<PolicyNode> PolicysSource
        {
            get
            {
                return _PolicysSource;
            }
            set
            {
                _PolicysSource = value;
                OnPropertyChanged("PolicysSource");
            }
        }

        public RelayCommand<ExtractItem> OnGroupSelectionChangedCommand { get; set; }
        /// <summary>
        /// Builds a new collection from the group's Items and assigns it, rather than filling the
        /// old one, so the setter raises the change notification. A null group leaves ItemsSource
        /// as it was.
        /// </summary>
        private void _DoOnGroupSelectionChangedCommand(ExtractItem group)
        {
            if (group != null)
            {
                ObservableCollection<ExtractItem> items = new ObservableCollection<ExtractItem>();
                foreach (var q in group.Items)
                {
                    items.Add(q);
                }
                ItemsSource = items;
            }
        }
        public RelayCommand<PolicyNode> OnPolicysSelectionChangedCommand { get; set; }
        private void _DoOnPolicysSelectionChangedCommand(PolicyNode node)
        {
            _UpdateExtractItem(node);
        }
        /// <summary>
        /// Checks each item in every group when the node has a child with the same name, and
        /// unchecks it otherwise. For example, children {A, B} and group items {A, C} give A
        /// checked and C unchecked. SingleOrDefault throws if two children share a name, so names
        /// must be unique within a node. A null node returns before the group states are touched.
        /// </summary>
        public void _UpdateExtractItem(PolicyNode node)
        {
            if (node != null)
            {
                foreach (var c in GroupsSource)
                {
                    foreach (var item in c.Items)
                    {
                        if (node.Nodes.Where(i => i.Name.Equals(item.Name)).SingleOrDefault() == null)
                        {
                            item.Checked = false;
                            continue;
                        }
                        item.Checked = true;

                    }

                }
            }
            else
            {
                return;
            }
            // Recomputes each group's Checked from its items, then sets the select-all box from
            // the groups. This needs View to be a PolicyManager.
            foreach (var k in GroupsSource)
            {
                k.Checked = k.Items.GetNodeState(p => p.Checked);
            }
            (this.View as PolicyManager).cbAll.IsChecked = GroupsSource.GetNodeState(p => p.Checked);
        }
        #endregion

        #region 保存
        public RelayCommand EnterCommand { get; set; }
        /// <summary>
        /// Takes the snapshot after saving, so closing without further edits finds no change and
        /// does not prompt.
        /// </summary>
        private void _DoEnterCommand()
        {
            Case.SavePolicyConfigFile(Root);

            _save_root();

            DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_CeLueBaoCunChengGong_02881"), true, true);

        }
        #endregion

        #region 取消
        public RelayCommand CancelCommand { get;set; }
        private void _DoCancelCommand()
        {
            Window window = Window.GetWindow(this.View);
            if (window != null)
                window.Close();
        }
        #endregion

        #region 判断是否改变
        /// <summary>
        /// Ignores order. Counts must match at both levels, and each node needs a snapshot node
        /// with equal Name and NodeLevel. For example, groups [X, Y] against snapshot [Y, X] are
        /// unchanged, while renaming one child reports a change. More than one matching snapshot
        /// node makes SingleOrDefault throw.
        /// </summary>
        private bool isChanged()
        {
            if (Root.Nodes.Count != _root.Nodes.Count)
            {
                return true;
            }
            foreach (var group in Root.Nodes)
            {
                var n = _root.Nodes.SingleOrDefault(p => isEquals(p, group));
                if (n == null)
                {
                    return true;
                }

                if (group.Nodes.Count() != n.Nodes.Count)
                {
                    return true;
                }

                foreach (var item in group.Nodes)
                {
                    if (n.Nodes.SingleOrDefault(i => isEquals(i, item)) == null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Name.Equals is case-sensitive, and a null Name on n1 throws.
        /// </summary>
        private bool isEquals(PolicyNode n1, PolicyNode n2)
        {
            return n1.Name.Equals(n2.Name) && n1.NodeLevel == n2.NodeLevel;
        }
        #endregion

        #region 重置
        public RelayCommand ResetCommand { get; set; }
        /// <summary>
        /// Replaces Root but does not call _save_root. If the defaults differ from the last
        /// snapshot, closing afterwards asks whether to save.
        /// </summary>
        private void _DoResetCommand()
        {
            if(!DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingHuiFuMoRenPeiZhi_02882"), Language.Get("LANGKEY_Shi_02883"), Language.Get("LANGKEY_Fou_02884"), true))
                return;
            Root = Case.ReadDefaultPolicyConfigFile();
            // Clears and refills PolicysSource instead of assigning a new collection, so the bound
            // view keeps the same instance.
            PolicysSource.Clear();
            foreach (var k in Root.Nodes)
            {
                PolicysSource.Add(k);
            }
            // Shows the check state of the first policy so the extract items match the reloaded
            // tree.
            if (Root.Nodes.Count > 0)
            {
                 _UpdateExtractItem(Root.Nodes.FirstOrDefault());
            } 

        }
        #endregion

        #region  增加策略
        public RelayCommand<string> AddPolicyCommand { get; set; }
        private void _DoAddPolicyCommand(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_CeLueMingBuNengWeiKongQingShuR_02885"), true, true);
                return;
            }

            // Duplicate detection is a case-sensitive, exact match against top-level names only.
            if (Root.Nodes.Any(n => n.Name.Equals(name)))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_GaiCeLueYiJingCunZaiQingZhongX_02886"), true, true);
                return;
            }

            // Adds the node to both the view list and Root, so the next save includes it and
            // isChanged sees the count differ.
            PolicyNode p = new PolicyNode() { Name = name, NodeLevel = PolicyNodeLevelEnum.Type1 };
            PolicysSource.Add(p);
            Root.Nodes.Add(p);
            // Clears the input text once the policy has been added.
            PolicyText = string.Empty;
        }
        #endregion
        public string PolicyText
        {
            get
            {
                return _PolicyText;
            }
            // Raises the change notification so the bound input box empties when the value is
            // reset to empty.
            set
            {
                _PolicyText = value;
                OnPropertyChanged("PolicyText");
            }
        }
    }
}
