/*
 * Shows a modal report-generation dialog for a case and handles the view model's outcome events.
 * Execute builds the view and window, attaches a new AutoForensicsReportViewModel with both
 * handlers subscribed, then blocks in ShowDialog. Each handler defers its work through
 * ControlExtension.BeginInvokeEx. The completion handler closes the dialog and, on success, offers
 * to open index.html under ReportPath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Wpf.Control;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AutoForensicsReportLogic : FlowLogicBase
    {
        public static AutoForensicsReportLogic Single { get; set; }

        private AutoForensicsReportLogic() { }

        static AutoForensicsReportLogic()
        {
            // Set once in the static constructor; the private constructor blocks other instances,
            // though the public setter can replace Single.
            Single = new AutoForensicsReportLogic();
        }

        /// <summary>
        /// 执行报告生成
        /// </summary>
        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            AutoForensicsReport view = new AutoForensicsReport();
            view.Case = _case;

            Window win = GlobalView.GetWindow(view, Language.Get("LANGKEY_QuZhengBaoGao_02844"), "Forensics Reports", 600, 500);
            win.ShowInTaskbar = false;//窗体不显示在任务栏上
            //创建ViewModel
            var vm = new AutoForensicsReportViewModel(_case);
            vm.View = view;
            // Subscribing before ShowDialog matters, since ShowDialog blocks until the window
            // closes.
            vm.OnExecuteCompleted += vm_OnExecuteCompleted;
            vm.OnExecuteError += vm_OnExecuteError;
            win.DataContext = vm;
            win.ShowDialog();
        }

        /// <summary>
        /// 报告状态处理事件
        /// </summary>
        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // An exception wins; ErrorMessage is shown only when Error is null and the text is
                // not blank.
                if (e.Error != null)
                {
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                }
                else if (!e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                {
                    DorrevexMessageBox.ShowError(e.ErrorMessage, true);
                }
            });
        }

        /// <summary>
        /// 报告生成完成（包括正常处理和异常处理）事件
        /// </summary>
        private void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // Closing the window found from e.View ends ShowDialog in Execute before any
                // outcome message appears.
                Window.GetWindow(e.View).Close();
                // Any other BehaviorType value only closes the window.
                switch ((AutoForensicsReportBehavior)e.BehaviorType)
                {
                    case AutoForensicsReportBehavior.Success:
                        {
                            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_02845"), Language.Get("LANGKEY_ChaKan_02846"), Language.Get("LANGKEY_GuanBi_02847"), true))
                            {
                                // ReportPath comes from the view model bound to the view, not from
                                // the event arguments.
                                AutoForensicsReportViewModel vm = (e.View as UserControl).GetViewModel<AutoForensicsReportViewModel>();
                                Shell.Open(Path.Combine(vm.ReportPath, "index.html"));
                            }
                            break;
                        }
                    case AutoForensicsReportBehavior.Fail:

                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_DaoChuShiBai_02848"), true, true);
                        break;
                }
            });
        }
    }
}
