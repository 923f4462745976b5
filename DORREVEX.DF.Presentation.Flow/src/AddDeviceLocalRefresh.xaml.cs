/*
 * Code-behind for a WPF user control that passes its progress control's start, stop and exit
 * events to its view model. Each handler gets the AddDeviceLocalRefreshViewModel from the control
 * and calls the matching method. When that method returns false, the handler clears e.IsContinue,
 * so the view model can refuse the step.
 */
using System.Windows;
using System.Windows.Controls;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.DF.FoundationService.Localization;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// AddDeviceLocalRefresh.xaml 的交互逻辑
    /// </summary>
    public partial class AddDeviceLocalRefresh : UserControl
    {
        private void progress_OnStar(object sender, ProgressControlEventArgs e)
        {
            AddDeviceLocalRefreshViewModel vm = this.GetViewModel<AddDeviceLocalRefreshViewModel>();

            // Only a false result changes the event args; a true result leaves IsContinue as the
            // sender set it.
            if (!vm.Star())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnStop(object sender, ProgressControlEventArgs e)
        {
            AddDeviceLocalRefreshViewModel vm = this.GetViewModel<AddDeviceLocalRefreshViewModel>();

            if (!vm.Stop())
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, ProgressControlEventArgs e)
        {
            AddDeviceLocalRefreshViewModel vm = this.GetViewModel<AddDeviceLocalRefreshViewModel>();

            if (!vm.Exit()) 
            {
                e.IsContinue = false;
            }
        }
        public AddDeviceLocalRefresh()
        {
            InitializeComponent();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
