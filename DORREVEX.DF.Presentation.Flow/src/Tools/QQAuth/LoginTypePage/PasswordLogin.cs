using System.Windows.Controls;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth.LoginTypePage
{
    /// <summary>
    /// The password login page; FullPath is the account's data folder.
    /// </summary>
    public class PasswordLogin : Page
    {
        public PasswordLogin(Case caseInfo, object viewModel)
        {
            CaseInfo = caseInfo;
        }

        public Case CaseInfo { get; }

        public string FullPath { get; set; }
    }
}
