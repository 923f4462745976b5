using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    /// <summary>
    /// Lets the examiner pick the QR code login or the QQ data folder of the case.
    /// </summary>
    public partial class LoginChoicePage : Page
    {
        private readonly Case _case;

        public LoginChoicePage(Case caseInfo)
        {
            _case = caseInfo;
            InitializeComponent();
        }

        private void QRCode_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new LoginTypePage.QRCodeLogin(_case, null));
        }

        private void Folder_Click(object sender, RoutedEventArgs e)
        {
            var page = new FolderChooser();
            NavigationService.Navigated += page.Navigated;
            NavigationService.Navigate(page, new NavigationData { CaseInfo = _case });
        }
    }
}
