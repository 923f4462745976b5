/*
 * Lets the Enter key in the dialog's text box submit the bookmark. The handler casts the
 * DataContext to AddBookMarkViewModel and runs its EnterCommand, so Enter and the command share
 * one code path, with the same checks and the same background save.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DataRelationalAnalyses;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.ExternalCore;
using System.Wpf.Control;
using DORREVEX.DF.PersistableService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Domain;
using DORREVEX.XDD.Control;
using DORREVEX.XDD.ViewControl;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.Domain.Authentication;
using WFH = System.Windows.Forms.Integration.WindowsFormsHost;
using System.Windows.Threading;
using DORREVEX.DF.Presentation.Controls;
using DORREVEX.DF.Presentation.Panel;
namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// AddBookMark.xaml 的交互逻辑
    /// </summary>
    public partial class AddBookMark
    {

        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var vm = this.DataContext as AddBookMarkViewModel;
                // CanExecute is asked first so Enter does nothing while the command is disabled;
                // null is passed because the parameterless RelayCommand takes no argument.
                if (vm.EnterCommand.CanExecute(null))
                {
                    vm.EnterCommand.Execute(null);
                }
            }
        }
    }
}
