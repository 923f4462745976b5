/*
 * Opens a modal dialog for editing an existing search keyword. Execute takes the SearchWord passed
 * as args["Current"], copies its case, mode, key, remark and encoding settings into a new
 * KeyWordEditerViewModel, binds it to a KeyWordEditer view and shows it in a window. The view
 * model's completed and error events come back to this class, which closes the window after a save
 * or cancel and shows error messages. One shared instance is exposed through Single.
 */
using System;
using System.Linq;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Wpf.Control;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;

namespace DORREVEX.DF.Presentation.Flow
{
    public class EditKeyWordLogic : FlowLogicBase
    {
        /// <summary>
        /// The static constructor creates the shared instance before Single is first read.
        /// </summary>
        static EditKeyWordLogic()
        {
            Single = new EditKeyWordLogic();
        }

        private EditKeyWordLogic()
        {

        }

        public static EditKeyWordLogic Single { get; set; }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            var editer = new KeyWordEditer();
            var vm = new KeyWordEditerViewModel(_case);
            vm.IsEdit = true;
            vm.Current = args["Current"] as SearchWord;
            vm.IsIngnoreCase = vm.Current.IsIngoreCase;
            // Starting values only; the encoding branch below may override the mode flags.
            vm.IsSimplifiedChineseChecked = !vm.Current.IsRegularExp;
            vm.IsRegexChecked = vm.Current.IsRegularExp;
            vm.KeyWord = vm.Current.Key;
            vm.Remark = vm.Current.Remark;
            if (vm.Current.Encodings != null)
            {
                if (vm.Current.IsRegularExp)
                {
                    vm.IsSimplifiedChineseChecked = false;
                    foreach (var item in vm.Current.Encodings)
                    {
                        // Names are matched after lower-casing and trimming, so a stored " UTF-8"
                        // still checks the "utf-8" entry; a stored name with no entry is skipped.
                        var Encoding = vm.RegexEncodings.Where(p => p.Encoding.ToLower().Trim().Equals(item.ToLower().Trim())).SingleOrDefault();
                        if (Encoding != null)
                            Encoding.IsChecked = true;
                    }
                }
                else
                {
                    vm.IsSimplifiedChineseChecked = true;
                    foreach (var item in vm.Current.Encodings)
                    {
                        var Encoding = vm.SimplifiedChineseEncodings.Where(p => p.Encoding.ToLower().Trim().Equals(item.ToLower().Trim())).SingleOrDefault();
                        if(Encoding!=null)
                        Encoding.IsChecked = true;
                    }
                }
            }
            else
            {
                // With no stored encodings, the Simplified Chinese option is checked whatever
                // IsRegularExp says.
                vm.IsSimplifiedChineseChecked = true;
            }
            editer.DataContext = vm;
            // The view model keeps the view, and the event handlers below use it as e.View to find
            // the hosting window.
            vm.View=  editer;
            // Handlers are attached before ShowDialog, because ShowDialog does not return until
            // the window closes.
            vm.OnExecuteError+=new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);
            vm.OnExecuteCompleted += new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            editer.GetWindow(FoundationService.Localization.Language.Get("LANGKEY_BianJiGuanJianZi_03392"), "Edit Keyword", 1000, 700).ShowDialog();
        }

        /// <summary>
        /// Only AddEnter and Cancel close the window, and the close is queued through
        /// BeginInvokeEx. Other behaviours leave the dialog open.
        /// </summary>
        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(()=>
            {
             var t= (KeyWordBehavior)e.BehaviorType;
            // AddEnter (saved) and Cancel (Cancel or Esc: the Cancel button's command runs instead
            // of WPF's own close) both close the window.
            if(t==KeyWordBehavior.AddEnter || t==KeyWordBehavior.Cancel)
            Window.GetWindow(e.View).Close();
            });
        }

        /// <summary>
        /// The exception message takes precedence. Otherwise a non-blank ErrorMessage is shown, and
        /// a blank one shows nothing.
        /// </summary>
        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                if(e.Error != null)
                {
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                    return;
                }
                if (e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                {
                    return;
                }
                DorrevexMessageBox.ShowError(e.ErrorMessage, true);
            });
        }
    }
}
