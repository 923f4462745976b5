/*
 * Shows a modal export dialog for a case and reports how the export ended. Execute builds the
 * view, window and view model, copies the caller's arguments into the view model, fills in a
 * summary text from one of the GetDetail overloads and blocks on ShowDialog. The view model raises
 * completion or error events, which are handled on the UI dispatcher and turn into message boxes.
 * One shared instance is exposed through Single.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.Text;
using System.Windows.Controls;
using System.Wpf.Control;
using System.Utility;

namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceOutPutLogic : FlowLogicBase
    {
        /// <summary>
        /// Set once by the static constructor; the private constructor keeps other code from
        /// creating instances.
        /// </summary>
        public static ResourceOutPutLogic Single { get; set; }

        static ResourceOutPutLogic()
        {
            Single = new ResourceOutPutLogic();
        }

        private ResourceOutPutLogic() { }

        public override void Execute(Case _case, UIElement ui, InvokeArgs args)
        {
            var view = new ResourceOutPut()
            {
                Case = _case
            };

            var window = GlobalView.GetWindow(view, Language.Get("LANGKEY_DaoChu_03654"), "Output", 600, 540);

            window.ShowInTaskbar = false;

            var vm = new ResourceOutPutViewModel(_case)
            {
                View = view
            };

            // The handlers are subscribed before ShowDialog, so events raised while the dialog is
            // open reach this instance.
            vm.OnExecuteCompleted += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteCompleted);
            vm.OnExecuteError += new EventHandler<DorrevexPageEventArgs>(vm_OnExecuteError);

            vm.Data = args["Data"];

            // Unboxing cast: it fails unless the entry holds a boxed int, and the same holds for
            // Type and ExportType below.
            vm.CheckedCount = (int)args["CheckedCount"];

            vm.Items = (IEnumerable)args["Items"];
            vm.OutPutType = (ResourceOutPutType)args["Type"];

            vm.ExportResultType = (ResourceExportType)args["ExportType"];

            // Only the default type (a FileX) and Path get a summary; any other type leaves Detail
            // as the view model set it. If Data is not a FileX, the as-cast yields null and the
            // summary is empty.
            if (vm.OutPutType == default(ResourceOutPutType))
            {
                vm.Detail = GetDetail(vm.Data as FileX);
            }
            else if (vm.OutPutType == ResourceOutPutType.Path)
            {
                vm.Detail = GetDetail(vm.Data.ToSafeString());
            }

            // With no single item and no list, the method returns before ShowDialog, so no dialog
            // appears. With a list, highlight mode is turned off and checked-items mode is used
            // instead.
            if (vm.Data == null)
            {
                if (IsNullOrZero(vm.Items))
                {
                    return;
                }

                vm.IsHighlightEnabled = false;
                vm.IsCheckedSelected = true;
            }

            window.DataContext = vm;

            window.ShowDialog();
        }

        void vm_OnExecuteError(object sender, DorrevexPageEventArgs e)
        {
            // An Error object wins over ErrorMessage. If Error is null and the message is blank,
            // nothing is shown.
            ControlExtension.BeginInvokeEx(() =>
            {
                if (e.Error == null)
                {
                    if (false == e.ErrorMessage.IsNullOrEmptyOrWhiteSpace())
                    {
                        DorrevexMessageBox.ShowError(e.ErrorMessage, true);
                    }
                    return;
                }

                DorrevexMessageBox.ShowError(e.Error.Message, true);
            });
        }

        void vm_OnExecuteCompleted(object sender, DorrevexPageEventArgs e)
        {
            ControlExtension.BeginInvokeEx(() =>
            {
                // The dialog is closed before any follow-up message, so the prompt does not sit on
                // top of it.
                Window.GetWindow(e.View).Close();

                // Only Success and Filed are handled; any other behavior value closes the dialog
                // silently.
                switch ((ResourceOutPutBehavior)e.BehaviorType)
                {
                    case ResourceOutPutBehavior.Success:
                        if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_03655"), Language.Get("LANGKEY_ChaKan_03656"), Language.Get("LANGKEY_GuanBi_03657"), true))
                        {
                            // The chosen output path comes from the view model behind the event's
                            // view, which Execute set as View.
                            Shell.Open(((e.View as UserControl)).GetViewModel<ResourceOutPutViewModel>().SelectedPath);
                        }
                        break;
                    case ResourceOutPutBehavior.Filed:
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_DaoChuShiBai_03658"), true, true);
                        break;
                }
            });
        }

        private bool IsNullOrZero(IEnumerable items)
        {
            if (items == null)
            {
                return true;
            }

            // Any stops after the first element, so a long sequence is not walked in full.
            return items.Cast<object>().Any() == false;
        }

        public string GetDetail(FileX fileX)
        {
            if (fileX == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            // A single file reports its own size. Any other item type is summed as a folder below.
            if (fileX.Type == FileItemType.File)
            {
                sb.AppendLine(Language.Get("LANGKEY_DaoChuGaoLiangXuanZhongWenJian_03659"));
                sb.AppendLine("----------------------------------");
                sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianMing_03660") + (fileX.Name));
                sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianDaXiao_03661") + System.Utility.Helper.File.GetFileSize(fileX.Size, "F2", false));

                return sb.ToString();
            }

            sb.AppendLine(Language.Get("LANGKEY_DaoChuGaoLiangXuanZhongWenJian_03662"));
            sb.AppendLine("----------------------------------");
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianJiaMing_03663") + (fileX.Name));

            var size = 0L;

            // Each visited node is cast to FileX and its Size is added to the running total, which
            // is then formatted with two decimals.
            DFTreeNodeLogic.Single.Traversal(fileX as DFTreeNode, n =>
            {
                size += (n as FileX).Size;
            });

            return sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianZongDaXiao_03664") + System.Utility.Helper.File.GetFileSize(size, "F2", false)).ToString();
        }

        public string GetDetail(string path)
        {
            var sb = new StringBuilder();

            // Only the name part after the last backslash separator is shown, not the full path.
            var fileName = System.Utility.Helper.File.GetFileName(path, '\\');

            sb.AppendLine(Language.Get("LANGKEY_DaoChuGaoLiangXuanZhongWenJian_03665"));

            sb.AppendLine("----------------------------------");
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianMing_03666") + fileName);

            return sb.ToString();
        }

        public string GetDetail(IEnumerable<DFTreeNode> items)
        {
            var sb = new StringBuilder();

            // The count line comes before the separator, unlike the other summaries.
            sb.AppendLine(Language.Get("LANGKEY_DaoChuDatas_0658") + items.Count());

            sb.AppendLine("----------------------------------");

            return sb.ToString();
        }

        public string GetDetail(IEnumerable<FileX> items)
        {
            var sb = new StringBuilder();

            sb.AppendLine(Language.Get("LANGKEY_DaoChuGouXuanWenJian_03667"));
            sb.AppendLine("----------------------------------");
            // Anything that is not a File is counted as a folder. The sequence is enumerated once
            // for each of the three counts.
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianJiaShuLiang_03668") + items.Where(p => p.Type != FileItemType.File).Count());
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianShuLiang_03669") + items.Where(p => p.Type == FileItemType.File).Count());
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianZongDaXiao_03670") + System.Utility.Helper.File.GetFileSize(items.Sum(f => f.Size), "F2", false));

            return sb.ToString();
        }

        public string GetDetail(IEnumerable<string> items)
        {
            var sb = new StringBuilder();

            sb.AppendLine(Language.Get("LANGKEY_DaoChuGouXuanWenJian_03671"));
            sb.AppendLine("----------------------------------");
            // Each string counts as one file, with no check on what it names.
            sb.AppendLine(Language.Get("LANGKEY_DaoChuWenJianShuLiang_03672") + items.Count());

            return sb.ToString();
        }
    }
}
