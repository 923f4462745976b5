/*
 * Opens a modal keyword editor for adding a keyword under a parent search word taken from the
 * invocation arguments. Execute builds the view and its view model, links them both ways,
 * subscribes this object's handlers to the view model's completion and error events, and shows the
 * window as a dialog. On completion the window hosting the event's view is closed; on error a
 * message box is shown. Both handlers queue their work through BeginInvokeEx.
 */
using System;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Wpf.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class AddKeyWordLogic : FlowLogicBase
    {
        /// <summary>
        /// Filled by the static constructor before the class is first used; the public setter lets
        /// callers replace it.
        /// </summary>
        private static AddKeyWordLogic single;

        private AddKeyWordLogic()
        {
        }

        public static AddKeyWordLogic Single
        {
            get
            {
                return AddKeyWordLogic.single;
            }
            set
            {
                AddKeyWordLogic.single = value;
            }
        }

        static AddKeyWordLogic()
        {
            AddKeyWordLogic.Single = new AddKeyWordLogic();
        }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            KeyWordEditer keyWordEditer;
            KeyWordEditerViewModel keyWordEditerViewModel;

            keyWordEditer = new KeyWordEditer();
            keyWordEditerViewModel = new KeyWordEditerViewModel(_case);
            keyWordEditerViewModel.IsEdit = false;

            // If the "Parent" entry is not a SearchWord, the as cast leaves Parent null.
            keyWordEditerViewModel.Parent = args["Parent"] as SearchWord;

            keyWordEditer.DataContext = keyWordEditerViewModel;

            keyWordEditerViewModel.View = keyWordEditer;

            keyWordEditerViewModel.OnExecuteError += new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);

            keyWordEditerViewModel.OnExecuteCompleted += new System.EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);

            keyWordEditerViewModel.IsSimplifiedChineseChecked = true;

            // ShowDialog blocks here until the window is closed, which the completion handler
            // does.
            GlobalView.GetWindow(keyWordEditer, Language.Get("LANGKEY_XinJianGuanJianZi_03391"), "Add Keyword", 1000, 700).ShowDialog();
        }

        private void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
                {
                    // Window.GetWindow finds the window containing the event's view, so closing it
                    // ends the ShowDialog call in Execute.
                    Window.GetWindow(e.View).Close();

                    switch (((KeyWordBehavior)e.BehaviorType))
                    {
                        case KeyWordBehavior.AddEnter:
                            break;
                        default:
                            break;
                    }
                });
        }

        private void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
                {
                    // An exception's message takes precedence; if there is no exception and
                    // ErrorMessage is blank, nothing is shown.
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
    }
}
