using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CaseProfile : UserControl
    {
        /// <summary>
        /// Counts the case's results each time the overview is shown.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.GetViewModel<CaseProfileViewModel>().LoadCaseProfile();
        }
    }
}
