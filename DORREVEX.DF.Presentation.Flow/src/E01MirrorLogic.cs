/*
 * Shows a modal dialog for generating an E01 logical file from a case, and reports the result when
 * the work finishes. The shared instance comes from the static constructor and is reached through
 * Single. Execute builds the view model from the invocation arguments, subscribes to its
 * completion and error events, and then blocks in ShowDialog. The completion handler closes the
 * dialog and then offers to open the output folder or reports failure. The error handler shows a
 * message box.
 */
using System;
using DORREVEX.Presentation.Core;
using System.Wpf.Control;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;
using System.IO;
using System.Diagnostics;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    public class E01MirrorLogic : FlowLogicBase
    {
        private static E01MirrorLogic single;
        private E01MirrorLogic()
        {
        }
        public static E01MirrorLogic Single
        {
            get { return single; }
            set { single = value; }
        }
        static E01MirrorLogic()
        {
            // Runs once, before the first access to Single; the public setter can still replace
            // the instance.
            Single = new E01MirrorLogic();
        }

        public override void Execute(DORREVEX.DF.Domain.Case _case, UIElement ui, InvokeArgs args)
        {
            E01Mirror view = new E01Mirror();

            Window win = GlobalView.GetWindow(view, Language.Get("LANGKEY_ShengChengELuoJiWenJian_03204"), "Generate E01 Logical File", 650d, 720d);
            win.Style = GlobalView.CloseWindowStyle;
            win.ShowInTaskbar = false;

            E01MirrorViewModel vm = new E01MirrorViewModel(_case);
            // The as-cast yields null when the entry is not a FileX, and highlighting is only
            // enabled for a folder selection.
            vm.SelectionFileX = args["SelectionFileX"] as FileX;
            if (vm.SelectionFileX != null && vm.SelectionFileX.Type == FileItemType.Folder)
                vm.IsHighlightEnabled = true;
            else
                vm.IsHighlightEnabled = false;


            // The unboxing cast throws if the entry is not a boxed Int32.
            vm.CheckedCount = (Int32)args["CheckedCount"];
            if (vm.CheckedCount != 0)
                vm.IsCheckedSelected = true;
            else
                vm.IsHighlightSelected = true;

            vm.View = view;
           
            // Handlers must be attached before ShowDialog, which blocks until the window closes.
            vm.OnExecuteCompleted += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            vm.OnExecuteError += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);
            win.DataContext = vm;

            win.ShowDialog();
        }

        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // An exception's message takes precedence over ErrorMessage, and a blank
                // ErrorMessage shows nothing.
                if (e.Error == null)
                {
                    if (!string.IsNullOrWhiteSpace(e.ErrorMessage))
                        DorrevexMessageBox.ShowError(e.ErrorMessage, true);
                }
                else
                {
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                }
            });

        }
        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                Window.GetWindow(e.View).Close();
                E01MirrorBehavior behavior = (E01MirrorBehavior)e.BehaviorType;
                if (behavior == E01MirrorBehavior.Success)
                {
                    if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShengChengELuoJiWenJianChengGo_03205"), Language.Get("LANGKEY_ChaKan_03206"), Language.Get("LANGKEY_GuanBi_03207"), true))
                    {
                        // Opens the folder holding the output, e.g. MirrorPath "D:\out\case.E01"
                        // opens "D:\out".
                        Shell.Open(Path.GetDirectoryName((e.View as UserControl).GetViewModel<E01MirrorViewModel>().MirrorPath));
                    }
                }
                // Any other behavior value closes the dialog without a message.
                if (behavior == E01MirrorBehavior.Filed)
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_ShengChengELuoJiWenJianShiBai_03208"), true);
                }
            });
        }
    }
}
