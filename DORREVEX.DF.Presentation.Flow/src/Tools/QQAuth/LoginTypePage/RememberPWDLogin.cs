using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth.LoginTypePage
{
    /// <summary>
    /// The login page of an account whose password was remembered.
    /// </summary>
    public class RememberPWDLogin : PasswordLogin
    {
        public RememberPWDLogin(Case caseInfo, object viewModel) : base(caseInfo, viewModel)
        {
        }
    }
}
