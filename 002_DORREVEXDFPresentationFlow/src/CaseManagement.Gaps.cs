using System.Windows.Controls;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CaseManagement : UserControl
    {
        public CaseManagement()
        {
            InitializeComponent();
            DataContext = CaseManagementViewModel.Instance;
            Load();
        }
    }
}
