/*
 * Shows a modal dialog for editing a bookmark or for creating or editing a bookmark container, and
 * also deletes, deletes-checked and renames bookmarks in a case. Execute builds the view and view
 * model, subscribes to their error and completion events, fills fields according to the edit type,
 * then shows the dialog. On completion the window is closed and, for an Enter result, grid and
 * tree refresh messages are broadcast through the MvvmLight Messenger. The delete and rename paths
 * change the case first, then send the same two messages themselves. One shared instance is built
 * by the static constructor and exposed through Single.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using XDD_F = DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF.Presentation.Flow
{
    public class EditBookMarkLogic : FlowLogicBase
    {
        static EditBookMarkLogic ph;
        /// <summary>
        /// The setter is public, so callers can replace the instance created by the static
        /// constructor.
        /// </summary>
        public static EditBookMarkLogic Single { set { ph = value; } get { return ph; } }
        static EditBookMarkLogic() { Single = new EditBookMarkLogic(); }


        /// <summary>
        /// Private, so instances come only from inside the class, as the static constructor does.
        /// </summary>
        private EditBookMarkLogic() { }

        /// <summary>
        /// Expects args to hold an "EditType" value castable to EditBookMarkType and a "Bookmark"
        /// entry; ShowDialog blocks until the dialog closes.
        /// </summary>
        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            EditBookMark view;
            EditBookMarkViewModel vm;
            Window win;

            view = new EditBookMark();
            vm = new EditBookMarkViewModel(_case);
            vm.View = view;
            // Handlers are attached to each new view model before the dialog opens, so errors and
            // completion raised while it is shown reach this class.
            vm.OnExecuteError += vm_OnExecuteError;
            vm.OnExecuteCompleted += vm_OnExecuteCompleted;

            vm.EditType = (EditBookMarkType)args["EditType"];
            // The "as" cast yields null when the entry is not a Bookmark.
            vm.Bookmark = args["Bookmark"] as Bookmark;
            win = null;
            if (vm.EditType == EditBookMarkType.EditBookMark)
            {
                // Editing a plain bookmark keeps the name read-only, while the container cases
                // enable it.
                vm.IsNameEnabled = false;
                vm.Name = vm.Bookmark.Name;
                vm.Comment = vm.Bookmark.Comment;
                win = GlobalView.GetWindow(view, Language.Get("LANGKEY_BianJi_02934"), "Edit Bookmark");
            }
            else if (vm.EditType == EditBookMarkType.CreateBookMarkContainer)
            {
                // Creating a container leaves Name and Comment at the view model's defaults rather
                // than copying from the bookmark.
                vm.IsNameEnabled = true;
                win = GlobalView.GetWindow(view, Language.Get("LANGKEY_XinJianShuQianJia_02935"), "Create Bookmark Container");
            }
            else if (vm.EditType == EditBookMarkType.EditBookMarkContainer)
            {
                vm.IsNameEnabled = true;
                vm.Name = vm.Bookmark.Name;
                vm.Comment = vm.Bookmark.Comment;
                win = GlobalView.GetWindow(view, Language.Get("LANGKEY_BianJi_02936"), "Create Bookmark Container");
            }

            // DataContext is assigned only after all fields are filled for the chosen edit type.
            view.DataContext = vm;
            // Height is forced to 400 on the window returned by GetWindow, before it is shown.
            win.Height = 400;
            win.ShowDialog();
        }

        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // Error takes precedence over ErrorMessage; when Error is null and ErrorMessage is
                // empty or whitespace, nothing is shown.
                if (e.Error != null)
                    DorrevexMessageBox.ShowInfo(e.Error.Message, true, true);
                else if (e.ErrorMessage.IsNullOrEmptyOrWhiteSpace()==false)
                    DorrevexMessageBox.ShowInfo(e.ErrorMessage, true, true);
            });
        }

        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                Window win;
                // Window.GetWindow finds the window hosting the event's view, which is closed
                // before any refresh is sent.
                win = Window.GetWindow(e.View);
                win.Close();

                // Only an Enter result (a folder added or a bookmark changed) refreshes the list
                // and tree here; Cancel closes the dialog without sending refresh messages.
                if (((EditBookMarkBehavior)e.BehaviorType) == EditBookMarkBehavior.Enter)
                {
                    BookMarkManagerRefreshGridViewMessage grid = new BookMarkManagerRefreshGridViewMessage();
                    Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(grid);
                    BookMarkManagerRefreshTreeMessage tree = new BookMarkManagerRefreshTreeMessage();
                    Messenger.Default.Send<BookMarkManagerRefreshTreeMessage>(tree);
                }
            });
        }

        public void ExecuteDelete(global::DORREVEX.DF.Domain.Case _case, global::DORREVEX.DF.Domain.Bookmark _bookmark)
        {
            // Nothing is deleted or refreshed unless the user answers yes to the confirmation.
            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingShanChuMa_02937"), Language.Get("LANGKEY_Shi_02938"), Language.Get("LANGKEY_Fou_02939"), true))
            {
                _case.DelBookmarks(new DFTreeNode[] { _bookmark });
                // Checked state is updated for the deleted node before the grid and tree refresh.
                DFTreeNodeLogic.Single.UpdateChekcedWithDelete(_bookmark);

                BookMarkManagerRefreshGridViewMessage grid = new BookMarkManagerRefreshGridViewMessage();
                Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(grid);

                BookMarkManagerRefreshTreeMessage tree = new BookMarkManagerRefreshTreeMessage();
                Messenger.Default.Send<BookMarkManagerRefreshTreeMessage>(tree);
            }
        }

        public void ExecuteDeleteChecked(global::DORREVEX.DF.Domain.Case _case)
        {
            if (DORREVEX.XDD.Control.DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_QueDingShanChuGouXuanDeShuQian_02940"), Language.Get("LANGKEY_Shi_02941"), Language.Get("LANGKEY_Fou_02942"), true))
            {
                List<DFTreeNode> list;
                // Collects every node whose Checked is true, which may include the tree root.
                list = _case.BookmarkTree.GetNodes(n => n.Checked == true , false).ToList();

                // The root is taken out of the list so DelBookmarks never receives the tree
                // itself, even when it is checked.
                list.Remove(_case.BookmarkTree);

                _case.DelBookmarks(list.ToArray());

                // After deletion all remaining check marks are cleared from the root down.
                DFTreeNodeLogic.Single.SetChecked(_case.BookmarkTree, false);

                BookMarkManagerRefreshGridViewMessage grid = new BookMarkManagerRefreshGridViewMessage();
                Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(grid);

                BookMarkManagerRefreshTreeMessage tree = new BookMarkManagerRefreshTreeMessage();
                Messenger.Default.Send<BookMarkManagerRefreshTreeMessage>(tree);
            }
        }

        public void ExecuteRename(global::DORREVEX.DF.Domain.Case _case, global::DORREVEX.DF.Domain.Bookmark _bookmark)
        {
            string newCaseName;

            // Each pass either breaks on a confirmed input or returns on cancel, so the body runs
            // at most once.
            while (true)
            {
                newCaseName = string.Empty;
                // The prompt starts from the bookmark's current name; the validator rejects null,
                // empty or whitespace input, e.g. "  " shows an info message and returns false.
                if (DorrevexMessageBox.ShowInput(Language.Get("LANGKEY_ZhongMingMing_02943"), _bookmark.Name, ref newCaseName, s =>
                {
                    if (string.IsNullOrWhiteSpace(s))
                    {
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_MingChengBuNengWeiKongHuoBuNen_02944"), true, true);
                        return false;
                    }
                    return true;
                }))
                {
                    break;
                }
                else
                    return;
            }

            // Reached only after ShowInput returned true, with newCaseName holding the accepted
            // text.
            _case.RenameBookmarkFolderName(_bookmark, newCaseName);
            BookMarkManagerRefreshGridViewMessage grid = new BookMarkManagerRefreshGridViewMessage();
            Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(grid);

            BookMarkManagerRefreshTreeMessage tree = new BookMarkManagerRefreshTreeMessage();
            Messenger.Default.Send<BookMarkManagerRefreshTreeMessage>(tree);
        }

    }
}
