/*
 * Opens the local refresh dialog for the add-device flow and reacts to how it ends. Execute builds
 * the view and its view model, gets the AddDeviceViewModel from the invoke args and passes its
 * _TempItemsSource on as the dialog's items. It then subscribes to the error and completed events
 * and shows a modal window. Both handlers run their work through BeginInvokeEx. Errors appear in a
 * message box. Completion closes the window and, on Success, asks the parent view model to reload
 * its local devices.
 */
using System;
using System.Linq;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Domain;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.XDD.Control;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 数据取证本地刷新处理逻辑控件
    /// </summary>
    public class AddDeviceLocalRefreshLogic : FlowLogicBase
    {

        /// <summary>
        /// The private constructor and static initializer make Single the only instance created
        /// here, though its public setter lets other code replace it.
        /// </summary>
        private AddDeviceLocalRefreshLogic() { }

        public static AddDeviceLocalRefreshLogic Single { get; set; }

        static AddDeviceLocalRefreshLogic()
        {
            Single = new AddDeviceLocalRefreshLogic();
        }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            AddDeviceLocalRefresh add = new AddDeviceLocalRefresh();

            AddDeviceLocalRefreshViewModel vm = new AddDeviceLocalRefreshViewModel(_case);

            vm.View = add;

            // If this entry is null or of another type, the as cast yields null and the next line
            // throws a NullReferenceException.
            vm.AddDeviceViewModel = args["AddDeviceViewModel"] as AddDeviceViewModel;

            vm.ItemsSource = vm.AddDeviceViewModel._TempItemsSource;//设置数据传递

            vm.OnExecuteError += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);

            vm.OnExecuteCompleted += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);

            System.Windows.Window window = GlobalView.GetWindow(add,
                Language.Get("LANGKEY_ShenDuChaZhaoFenQu_03044"), "Depth Lookup Partition", 1000, 700);
            window.Style = GlobalView.CloseWindowStyle;

            // DataContext is set before ShowDialog, which blocks until the window closes.
            add.DataContext = vm;

            window.ShowDialog();
        }


        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(() => 
            {
                // Error takes precedence over ErrorMessage; when neither is set, nothing is shown.
                if (e.Error != null)
                {
                    DorrevexMessageBox.ShowInfo(e.Error.Message, true, true);
                }
                else if (!e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowInfo(e.ErrorMessage, true, true);
                }
            });
        
        }

        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(() => 
            {

                Window.GetWindow(e.View).Close();

                if ((AddDeviceLocalRefreshBehavior)e.BehaviorType == AddDeviceLocalRefreshBehavior.Success)
                {
                    //刷新AddDeviceViewModel
                    DORREVEX.XDD.Control.ControlExtension.GetViewModel<AddDeviceLocalRefreshViewModel>((AddDeviceLocalRefresh)e.View).AddDeviceViewModel.RefershLocalDeviceEx();
                }
        
            });

        }
     
    
    }

}
