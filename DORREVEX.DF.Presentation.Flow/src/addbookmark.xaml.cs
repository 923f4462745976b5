/*
 * A WPF user control that shows a case's bookmark tree and edits it through a context menu,
 * passing the selected Bookmark and the Case property to EditBookMarkLogic.Single. On load it
 * selects the tree's first item, and when ResourceHelper.CheckVersion() returns true it calls
 * GenerateFinalFolder on the tree. A BookMarkManagerRefreshTreeMessage sent through the MVVM Light
 * messenger refreshes the tree. Progress control handlers forward start, stop and exit to the
 * AddBookMarkViewModel returned by GetViewModel and clear IsContinue when a step fails.
 * ContextMenu_Opened and progress_OnStop read Case, so the host sets it before the user acts.
 */
#define BUILD
#define FORMAL
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.PythonInterface;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// AddBookMark.xaml 的交互逻辑
    /// </summary>
    public partial class AddBookMark : UserControl, IView
    {
        #region<< -- Fields -- >>

        /// <summary>
        /// Backing field for Case; nothing in this control assigns it, so it stays null until the
        /// host sets the property.
        /// </summary>
        private Case _Case;

        #endregion

        #region<< -- Constructions -- >>

        public AddBookMark()
        {
#region<< -- Step 3. -- >>

            InitializeComponent();

#endregion

#region<< -- Step 4. -- >>

            // Removing before adding leaves at most one Window_Loaded subscription from these
            // lines.
            Loaded -= Window_Loaded;
            Loaded += Window_Loaded;
            // Loaded can fire each time the control re-enters the visual tree, so
            // GenerateFinalFolder may run more than once.
            this.Loaded += (s, e) =>
                {
                    if (ResourceHelper.CheckVersion())
                    {
                        this.tree.GenerateFinalFolder();
                    }
                };

#endregion

#region<< -- Step 5. -- >>

            // Senders anywhere that post this message through Messenger.Default trigger a refresh
            // of this tree.
            Messenger.Default.Register<BookMarkManagerRefreshTreeMessage>(this, _DoBookMarkManagerRefreshTreeMessage);

#endregion
        }

#endregion

        #region<< -- Event Methods -- >>

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selects the first item of ItemsSource on every load, giving the context menu a node
            // to act on.
            tree.SetSelectedValue(tree.ItemsSource.FindFirst());
        }

        private void _DoBookMarkManagerRefreshTreeMessage(BookMarkManagerRefreshTreeMessage message)
        {
            tree.Refresh();
        }

        #endregion

        #region<< -- ContextMenu -- >>

        public Case Case
        {
            get { return _Case; }
            set { _Case = value; }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void add_click(object sender, RoutedEventArgs e)
        {
#region<< -- Declare And Init Variables. -- >>

            Bookmark bookmark;
            InvokeArgs args;
            
#endregion

#region<< -- Do Business. -- >>


            // Only a selected Bookmark node starts an add; no selection or another item type does
            // nothing.
            bookmark = tree.GetSelectedValue() as Bookmark;
            if (bookmark == null)
            {
                return;
            }

            args = new InvokeArgs();
            // The edit type and the target bookmark travel as named entries of InvokeArgs, with
            // this control passed as the view.
            args["EditType"] = EditBookMarkType.CreateBookMarkContainer;
            args["Bookmark"] = bookmark;

            EditBookMarkLogic.Single.Execute(Case, this, args);

#endregion
        }

#region<< -- Progress -- >>

        private void progress_OnStar(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            try
            {
                // A refused start (Start still enabled) or an exception sets IsContinue to false,
                // so the progress control does not go on.
                var vm = this.GetViewModel<AddBookMarkViewModel>();
                // EnterCommand runs first; IsStartEnabled is only checked after it returns.
                vm.EnterCommand.Execute(null);
                if (vm.IsStartEnabled)
                {
                    e.IsContinue = false;
                }
            }
            catch
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnStop(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            try
            {
                // Stop receives the view model's Dsr; a null Case or a throwing Stop is caught and
                // ends the run.
                Case.Stop(this.GetViewModel<AddBookMarkViewModel>().Dsr);
            }
            catch
            {
                e.IsContinue = false;
            }
        }

        private void progress_OnExit(object sender, DORREVEX.Presentation.Core.Control.ProgressControlEventArgs e)
        {
            try
            {
                // Exit runs the view model's CancelCommand; any exception is swallowed and
                // reported only through IsContinue.
                this.GetViewModel<AddBookMarkViewModel>().CancelCommand.Execute(null);
            }
            catch
            {
                e.IsContinue = false;
            }
        }

#endregion

        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rename_Click(object sender, RoutedEventArgs e)
        {
#region<< -- Declare And Init Variables. -- >>

            Bookmark bookmark;

#endregion

#region<< -- Do Business. -- >>

            bookmark = tree.GetSelectedValue() as Bookmark;
            if (bookmark == null)
            {
                return;
            }

            // Rename takes just the case and bookmark, unlike add, which goes through InvokeArgs.
            EditBookMarkLogic.Single.ExecuteRename(Case, bookmark);
#endregion
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delete_Click(object sender, RoutedEventArgs e)
        {
#region<< -- Declare And Init Variables. -- >>

            Bookmark bookmark;

#endregion

#region<< -- Do Business. -- >>

            bookmark = tree.GetSelectedValue() as Bookmark;
            if (bookmark == null)
            {
                return;
            }

            EditBookMarkLogic.Single.ExecuteDelete(Case, bookmark);

#endregion
        }

        /// <summary>
        /// ContextMenu_Opened
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
#region<< -- Declare And Init Variables. -- >>

            ContextMenu cm;
            List<string> submenus;
            Bookmark bookmark;

#endregion

#region<< -- Do Business. -- >>

            // The handler is wired to a ContextMenu, so cm is used without a null check.
            cm = sender as ContextMenu;
            // Names of menu items to enable; items not listed here are the ones the helper does
            // not enable.
            submenus = new List<string>();

            // With an invalid item source the empty list is passed, so none of Add, Rename or
            // Delete is named.
            if (tree.ItemsSource.IsInvalid())
            {
                DORREVEX.Presentation.Core.ContextMenuHelper.SetMenuItemEmabled(cm.Items, submenus);
                return;
            }

            bookmark = tree.GetSelectedValue() as Bookmark;
            if(bookmark!=null)
            {
                submenus.Add("Add");
                submenus.Add("Rename");
                submenus.Add("Delete");
            }

            // The root BookmarkTree can only take Add: selecting the root yields ["Add"], while a
            // child yields ["Add", "Rename", "Delete"].
            if (bookmark != null && bookmark == Case.BookmarkTree)
            {
                submenus.Remove("Rename");
                submenus.Remove("Delete");
            }

            DORREVEX.Presentation.Core.ContextMenuHelper.SetMenuItemEmabled(cm.Items, submenus);

#endregion
        }

        #endregion
    }
}
