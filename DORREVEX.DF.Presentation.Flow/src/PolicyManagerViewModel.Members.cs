using System.Collections.ObjectModel;
using DORREVEX.DF.Domain;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class PolicyManagerViewModel
    {
        #region
        /// <summary>
        /// The policies as last saved, to tell unsaved edits.
        /// </summary>
        private PolicyNode _root;
        #endregion

        private string _PolicyText;

        /// <summary>
        /// Edits the saved policies over the extract items of the case's OS.
        /// </summary>
        public PolicyManagerViewModel(Case @case)
            : base(@case)
        {
            GroupsSource = new ObservableCollection<ExtractItem>(@case.GetAutoExtractItems());
            Root = @case.ReadDefaultPolicyConfigFile();
            PolicysSource = new ObservableCollection<PolicyNode>(Root.Nodes);
            _save_root();
            OnGroupSelectionChangedCommand = new RelayCommand<ExtractItem>(_DoOnGroupSelectionChangedCommand);
            OnPolicysSelectionChangedCommand = new RelayCommand<PolicyNode>(_DoOnPolicysSelectionChangedCommand);
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
            ResetCommand = new RelayCommand(_DoResetCommand);
            AddPolicyCommand = new RelayCommand<string>(_DoAddPolicyCommand);
        }

        #region
        /// <summary>
        /// The root of the policy tree: its Nodes are the policies.
        /// </summary>
        public PolicyNode Root { get; set; }
        #endregion
    }
}
