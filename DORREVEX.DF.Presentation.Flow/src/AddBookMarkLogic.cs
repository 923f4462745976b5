/*
 * Opens the modal Add Bookmark dialog for a case and reacts to what its view model reports.
 * Execute reads the bookmark data, type, checked count, source type and file items from the invoke
 * arguments. It then sets which selection options the view model offers, based on the bookmark
 * type. It hooks the view model's completed and error events before showing the window as a
 * dialog. On completion the hosting window is closed and, only for the Enter behavior, the
 * bookmark manager's grid and tree are asked to refresh through the default messenger; errors are
 * shown in a message box.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Windows.Threading;
using DORREVEX.DF.DeviceService;
using DORREVEX.XDD.ForensicService;
using DevExpress.Xpf.Grid;
using System.Wpf.Control;
using DORREVEX.DF.Core.Service;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Shared through the Single property; the private constructor leaves the static constructor as
    /// the only place this class creates an instance.
    /// </summary>
    public class AddBookMarkLogic : FlowLogicBase
    {
        private static AddBookMarkLogic _provider;
        private AddBookMarkLogic() { }

        public static AddBookMarkLogic Single { get { return _provider; } set { _provider = value; } }

        static AddBookMarkLogic()
        {
            Single = new AddBookMarkLogic();
        }

        public override void Execute(Case _case,UIElement ui, InvokeArgs args)
        {
            AddBookMarkViewModel vm;
            Window window = null;
            BookmarkDataInfo dataInfo;

            var view = new AddBookMark();
            view.Case = _case;
            window = GlobalView.GetWindow(
                view,
                DORREVEX.DF.FoundationService.Localization.Language.Get("LANGKEY_TianJiaShuQian_02903"),
                "Add Bookmark",
                1000,
                700);
            window.ShowInTaskbar = false;
            vm = new AddBookMarkViewModel(view, _case);

            // The direct casts throw if a key is missing or has another type, but Count (absent
            // where only the highlighted item can be bookmarked) reads as 0 and FileXItems may
            // be null.
            vm.Data = args["Data"];
            vm.BookMarkType = (BookmarkType)args["Type"];
            vm.CheckedCount = (int)(args["Count"] ?? 0);
            vm.AddSourceType = (AddBookMarkSourceType)args["SourceType"];
            vm.FileXItems = args["FileXItems"] as IEnumerable<FileX>;

            switch (vm.BookMarkType)
            {
                case BookmarkType.File:
                case BookmarkType.Hash:
                    // With nothing checked, only the highlighted item can be bookmarked, so that
                    // option is selected and the checked option is disabled; otherwise the checked
                    // items are preselected and the option stays enabled.
                    if (vm.CheckedCount == 0)
                    {
                        vm.IsHighLightChecked = true;
                        vm.IsCheckedEnabled = false;
                    }
                    else
                    {
                        vm.IsCheckedChecked = true;
                        vm.IsCheckedEnabled = true;
                    }
                    break;
                // Media bookmarks offer only the data option. DataBlock is copied from Data only
                // when Data is a BookmarkDataInfo; otherwise it keeps whatever value the view
                // model already had.
                case BookmarkType.Media:
                    vm.IsHighLightEnabled = false;
                    vm.IsCheckedEnabled = false;
                    vm.IsDataEnabled = true;
                    vm.IsDataChecked = true;

                    dataInfo = vm.Data as BookmarkDataInfo;

                    if (dataInfo != null)
                    {
                        vm.DataBlock = dataInfo.DataBlock;
                    }
                    break;
                default:
                    // Any other bookmark type returns before the events are attached, so the
                    // window that was created is never shown.
                    return;
            }

            // The handlers are attached to a new view model on each call, so the shared instance
            // does not collect subscriptions on one object.
            vm.OnExecuteCompleted += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            vm.OnExecuteError += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);

            window.DataContext = vm;
            // ShowDialog blocks until the window closes, which vm_OnExecuteCompleted does.
            window.ShowDialog();
        }

        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(new Action(() =>
            {
                // An exception takes precedence over ErrorMessage; a blank ErrorMessage with no
                // exception shows nothing.
                if (e.Error != null)
                {
                    DorrevexMessageBox.ShowError(e.Error.Message, true);
                    return;
                }

                if (e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                {
                    return;
                }

                DorrevexMessageBox.ShowError(e.ErrorMessage, true);
            }));
        }

        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
           DORREVEX.XDD.Control.ControlExtension.BeginInvokeEx(new Action(() =>
           {
               BookMarkManagerRefreshGridViewMessage gridMessage;
               var window = Window.GetWindow(e.View);
               // The window is closed for every behavior; only Enter goes on to request the grid
               // and tree refreshes.
               window.Close();
               var type = (AddBookMarkBehavior)e.BehaviorType;
               if (type != AddBookMarkBehavior.Enter)
               {
                   return;
               }

               gridMessage = new BookMarkManagerRefreshGridViewMessage();
               GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BookMarkManagerRefreshGridViewMessage>(gridMessage);

               var treeMessage = new BookMarkManagerRefreshTreeMessage();
               GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<BookMarkManagerRefreshTreeMessage>(treeMessage);
           }));
        }
    }
}
