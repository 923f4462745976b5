/*
 * Runs the MFT export flow through one shared instance. Execute builds the view and its view model
 * for a case, then opens them in a modal window. It also wires the view model's completion and
 * error events before showing the window. Both handlers queue their work through BeginInvokeEx. On
 * completion the window is closed, and then either the report's index.html can be opened or a
 * failure notice is shown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.Presentation.Core.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class MFTExportLogic : FlowLogicBase
    {
        public static MFTExportLogic Single { get; set; }

        /// <summary>
        /// Private, so the static constructor is the only place an instance is created.
        /// </summary>
        private MFTExportLogic()
        {
        }

        static MFTExportLogic()
        {
            Single = new MFTExportLogic();
        }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            var view = new MFTExport();
            view.Case = _case;
            // These exits come after the view is built but before any window exists, so a null or
            // empty tree shows nothing.
            if (_case.MftTree == null)
                return;
            if (!_case.MftTree.Nodes.Any())
                return;
            Window window = GlobalView.GetWindow(view,
                        Language.Get("LANGKEY_MFTWenJianJieGouJieXiBaoGao_03524"),
                        "MFT Analysis Report", 760, 480);
            window.ShowInTaskbar = false;
            var vm = new MFTExportViewModel(_case);

            vm.View = view;
            vm.OnExecuteCompleted += vm_OnExecuteCompleted;
            vm.OnExecuteError += vm_OnExecuteError;
            view.DataContext = vm;
            // ShowDialog blocks until the window closes; the completion handler closes it by
            // finding the window from the view.
            window.ShowDialog();
        }

        private void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            new Action(() =>
            {
                // Error takes precedence over ErrorMessage; when both are empty, no message is
                // shown.
                if (e.Error != null)
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                else if (!e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                    DorrevexMessageBox.ShowError(e.ErrorMessage, true);
            }).BeginInvokeEx();
        }

        private void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            new Action(() =>
            {
                Window window = Window.GetWindow(e.View);
                window.Close();
                // Behavior values other than Success and Failed fall through the switch with no
                // message.
                MFTExportBehavior result = (MFTExportBehavior)e.BehaviorType;
                switch (result)
                {
                    case MFTExportBehavior.Success:
                        if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_03525"), Language.Get("LANGKEY_ChaKan_03526"), Language.Get("LANGKEY_GuanBi_03527"), true))
                        {
                            // ReportPath is read from the closed view's view model, and index.html
                            // under it is handed to Shell.Open.
                            Shell.Open(Path.Combine((e.View as System.Windows.Controls.UserControl).GetViewModel<MFTExportViewModel>().ReportPath, "index.html"));
                        }
                        break;
                    case MFTExportBehavior.Failed:
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_DaoChuShiBai_03528"), true, true);
                        break;
                }
            }).BeginInvokeEx();
        }
    }
}
