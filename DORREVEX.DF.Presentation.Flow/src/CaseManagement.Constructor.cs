using System.Windows.Controls;
using System.Windows.Data;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CaseManagement : UserControl
    {
        public CaseManagement()
        {
            InitializeComponent();
            DataContext = CaseManagementViewModel.Instance;
            // Lets the bound view accept HistoryCaseList changes made off the UI thread, under
            // this lock object.
            BindingOperations.EnableCollectionSynchronization(CaseManagementViewModel.Instance.HistoryCaseList, new object());
            Load();
        }
    }
}
