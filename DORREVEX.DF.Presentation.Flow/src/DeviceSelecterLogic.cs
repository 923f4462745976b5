/*
 * Shows a modal device-selection dialog and passes the user's result back to the calling flow
 * through args. Execute builds the view and its window, creates a view model for the current case,
 * subscribes to its completion and error events, and then blocks on ShowDialog. When the dialog
 * closes, it copies DevieInfoSource and IsOk into args. Both handlers queue their work through
 * BeginInvokeEx. The completion handler closes the window hosting the event's view and, when a
 * mirror behavior is reported, reports the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.XDD.Control;
using DORREVEX.Presentation.Core;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class DeviceSelecterLogic : FlowLogicBase
    {
        /// <summary>
        /// Shared instance created by the static constructor; the public setter lets callers
        /// replace it.
        /// </summary>
        public static DeviceSelecterLogic Single { get; set; }
        private DeviceSelecterLogic()
        {
        }

        static DeviceSelecterLogic()
        {
            Single = new DeviceSelecterLogic();
        }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            DeviceSelecter dataLoaderSet = new DeviceSelecter();
            Window window = GlobalView.GetWindow(
                dataLoaderSet,
                Language.Get("LANGKEY_SheBeiXuanZe_03194"),//"设备选择", 
                "Device Selecter", 
                800, 
                600
                );
            window.Style = GlobalView.CloseWindowStyle;
            window.ShowInTaskbar = false;

            DeviceSelecterViewModel vm = new DeviceSelecterViewModel(_case);
            vm.View = dataLoaderSet;
            vm.OnExecuteCompleted += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            vm.OnExecuteError += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);
            window.DataContext = vm;
            // ShowDialog blocks until the window closes, so the values copied below reflect the
            // view model's final state.
            window.ShowDialog();

            // The key keeps the spelling "DevieInfoSource"; code reading args must use the same
            // string.
            args["DevieInfoSource"] = vm.DevieInfoSource;
            args["IsOk"] = vm.IsOk;
        }

        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            // An exception's message takes priority over ErrorMessage, and a blank ErrorMessage
            // shows nothing.
            ControlExtension.BeginInvokeEx(() =>
                {
                    if (e.Error != null)
                    {
                        DorrevexMessageBox.ShowError(e.Error.Message, true);
                    }
                    else
                    {
                        if (e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                        {
                            return;
                        }
                        DorrevexMessageBox.ShowError(e.ErrorMessage, true);
                    }
                });
        }

        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // Closing this window is what returns control to ShowDialog in Execute.
                Window window = Window.GetWindow(e.View);
                window.Close();

                // Events without a BehaviorType stop here after the window is closed; the
                // selecter's commands set only View.
                if (e.BehaviorType == null)
                {
                    return;
                }

                E01MirrorBehavior behavior = (E01MirrorBehavior)e.BehaviorType;
                // On Success, the folder containing MirrorPath is opened only when ShowQuestion
                // returns true.
                if (behavior == E01MirrorBehavior.Success
                    && DorrevexMessageBox.ShowQuestion(
                        Language.Get("LANGKEY_ShengChengELuoJiWenJianChengGo_03195"),
                        Language.Get("LANGKEY_ChaKan_03196"),
                        Language.Get("LANGKEY_GuanBi_03197"),
                        true))
                {
                    // This cast assumes the event's view carries an E01MirrorViewModel.
                    E01MirrorViewModel mirrorVm = (e.View as UserControl).GetViewModel<E01MirrorViewModel>();
                    Shell.Open(Path.GetDirectoryName(mirrorVm.MirrorPath));
                }
                if (behavior == E01MirrorBehavior.Filed)
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_ShengChengELuoJiWenJianShiBai_03198"), true);
                }
            });
        }
    }
}
