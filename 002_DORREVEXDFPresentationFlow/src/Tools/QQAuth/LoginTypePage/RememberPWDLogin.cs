using System.Windows.Controls;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth.LoginTypePage
{
    /// <summary>
    /// The login page of an account whose password was remembered.
    /// </summary>
    public class RememberPWDLogin : Page
    {
        public RememberPWDLogin(Case caseInfo, object viewModel)
        {
            CaseInfo = caseInfo;
        }

        public Case CaseInfo { get; }
    }
}
