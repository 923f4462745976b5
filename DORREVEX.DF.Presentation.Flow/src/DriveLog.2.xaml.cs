/*
 * Backs a device-log page: it holds every device log, a list of log types to filter by, the
 * filtered rows shown and the selected row, and offers delete, export, print and close actions on
 * that row. Reset loads the logs and picks the first type. Choosing a type rebuilds the displayed
 * collection from the full list, and the first displayed row becomes the selection. Export and
 * print use the selected log's text content. Printing splits that text into lines and keeps a
 * shared index across page events, which is reset after each job.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Grid;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Wpf.Control;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.DeviceService;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DriveLogViewModel : DriveViewModelBase
    {
        /// <summary>
        /// Choices for the type filter; Reset fills it with All followed by four specific types.
        /// </summary>
        public IEnumerable<MFLogType> MFLogTypeItems
        {
            get
            {
                return _MFLogTypeItems;
            }
            set
            {
                _MFLogTypeItems = value;
                OnPropertyChanged("MFLogTypeItems");
            }
        }

        /// <summary>
        /// Full, unfiltered log list that the type filter reads from, so it must be set before a
        /// type is selected.
        /// </summary>
        public List<MFDeviceLog> MFDeviceLogItems
        {
            get
            {
                return _MFDeviceLogItems;
            }
            set
            {
                _MFDeviceLogItems = value;
                OnPropertyChanged("MFDeviceLogItems");
            }
        }

        /// <summary>
        /// Rows actually shown; a filter change replaces this with a new collection, while delete
        /// edits it in place.
        /// </summary>
        public ObservableCollection<MFDeviceLog> MFDeviceLogDisplayItems
        {
            get
            {
                return _MFDeviceLogDisplayItems;
            }
            set
            {
                _MFDeviceLogDisplayItems = value;
                OnPropertyChanged("MFDeviceLogDisplayItems");
            }
        }

        public MFDeviceLog SelectedMFDeviceLog
        {
            get
            {
                return _SelectedMFDeviceLog;
            }
            set
            {
                _SelectedMFDeviceLog = value;
                OnPropertyChanged("SelectedMFDeviceLog");
            }
        }
        public MFLogType SelectedMFLogType
        {
            get
            {
                return _SelectedMFLogType;
            }
            set
            {
                _SelectedMFLogType = value;
                OnPropertyChanged("SelectedMFLogType");
                // Filtering runs after the change notice, so the display collection is rebuilt on
                // every assignment, even when the same type is assigned again.
                _SetLogType(value);
            }
        }

        public override void Reset()
        {
            {
                // Order matters: the log list is assigned before the type, because setting the
                // type filters MFDeviceLogItems at once; with All first in the list, the initial
                // view shows every log.
                List<MFLogType> lstMFLogType = new List<MFLogType>();
                lstMFLogType.Add(MFLogType.All);
                lstMFLogType.Add(MFLogType.Begin);
                lstMFLogType.Add(MFLogType.ComApi);
                lstMFLogType.Add(MFLogType.CommonMsg);
                lstMFLogType.Add(MFLogType.Normal);
                MFLogTypeItems = lstMFLogType;
                MFDeviceLogItems = DeviceService.MFLogManager.MfDeviceLogs;
                SelectedMFLogType = lstMFLogType.FirstOrDefault();
            }
            // Runs after the filter has built the display collection; on an empty log list
            // FirstOrDefault yields null, leaving nothing selected.
            SelectedMFDeviceLog = MFDeviceLogDisplayItems.FirstOrDefault();
        }

        private void _SetLogType(MFLogType type)
        {
            IEnumerable<MFDeviceLog> lstTmp;
            // All bypasses filtering; any other type keeps only logs whose Type equals it, e.g.
            // CommonMsg over logs typed Normal, CommonMsg, CommonMsg gives two rows.
            if (type == MFLogType.All)
            {
                lstTmp = MFDeviceLogItems;
            }
            else
            {
                lstTmp = from l in MFDeviceLogItems where l.Type == type select l;
            }
            // The query is deferred, so it is evaluated here while copying into a fresh
            // collection, which is then published in one property change.
            ObservableCollection<MFDeviceLog> deviceLogTmp = new ObservableCollection<MFDeviceLog>();

            foreach (MFDeviceLog item in lstTmp)
            {
                deviceLogTmp.Add(item);
            }
            MFDeviceLogDisplayItems = deviceLogTmp;
        }
        protected override void _ProgressCompleted()
        {
        }

        public void SaveLog()
        {
            MFLogManager.SaveMFAllLogs();
        }

        RelayCommand _DeleteCommand;
        public RelayCommand DeleteCommand
        {
            get
            {
                return _DeleteCommand;
            }
            set
            {
                _DeleteCommand = value;
            }
        }

        private void _DoDeleteCommand()
        {
            // Nothing is removed unless the user confirms the question box.
            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShiFouShanChuGaiTiaoBaoGaoJiLu_03477"), Language.Get("LANGKEY_Shi_03478"), Language.Get("LANGKEY_Fou_03479"), true))
            {
                // The selected log is removed from the manager's list and from both view lists;
                // List and ObservableCollection Remove return false rather than throw when the
                // item is absent.
                MFLogManager.MfDeviceLogs.Remove(SelectedMFDeviceLog);
                MFDeviceLogDisplayItems.Remove(SelectedMFDeviceLog);
                MFDeviceLogItems.Remove(SelectedMFDeviceLog);
            }
        }

        RelayCommand _ExportCommand;
        public RelayCommand ExportCommand
        {
            get
            {
                return _ExportCommand;
            }
            set
            {
                _ExportCommand = value;
            }
        }

        private void _DoExportCommand()
        {
            // With no row selected the command does nothing.
            if (SelectedMFDeviceLog == null)
            {
                return;
            }
            string fname = null;
            // Writing happens only when the dialog returns true; fname is filled through the ref
            // argument.
            if (DORREVEX.XDD.Control.ResourceBrowser.SaveFileDialog(ref fname, Language.Get("LANGKEY_RiZhiBaoGaotxt_03480"), "*.txt"))
            {
                // An existing file is deleted first, then the log content is written as the whole
                // file.
                if (File.Exists(fname) == true)
                {
                    File.Delete(fname);
                }
                File.WriteAllText(fname, SelectedMFDeviceLog.Content);
                // The user can open the exported file straight away through Shell.Open.
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_03481"), Language.Get("LANGKEY_ChaKan_03482"), Language.Get("LANGKEY_GuanBi_03483"), true))
                {
                    Shell.Open(fname);
                    return;
                }
            }
        }

        RelayCommand _PrintCommand;
        public RelayCommand PrintCommand
        {
            get
            {
                return _PrintCommand;
            }
            set
            {
                _PrintCommand = value;
            }
        }
        private void _DoPrintCommand()
        {
            // Printing runs only when a log is selected.
            if (SelectedMFDeviceLog != null)
            {
                PrintReport(SelectedMFDeviceLog.Content);
            }
        }

        private void PrintEvent(object sender, PrintPageEventArgs e)
        {
            // Called once per page by PrintDocument; the line counter restarts on each page while
            // _CurrentIndex carries the position across pages.
            int iCurrentLineNumber = 0;
            Rectangle iMargin = e.MarginBounds;
            float iLeftMargin = iMargin.Left;
            float fTopMargin = iMargin.Top;
            string lineToPrint = null;
            // Number of lines that fit: with a 900-unit margin height and an 18-unit font, 50
            // lines; 120 lines then print as 50, 50 and 20 across three pages.
            float iLinesPerPage = iMargin.Height / printFont.GetHeight(e.Graphics);
            // Stops at Length - 1 because _CurrentIndex is pre-incremented before use; a job
            // starts at -1, so the first line read is index 0.
            while (iCurrentLineNumber < iLinesPerPage && _CurrentIndex < _PrintAllContent.Length - 1)
            {
                _CurrentIndex++;
                lineToPrint = _PrintAllContent[_CurrentIndex];
                float yPos;
                // Each line sits one font height below the previous one, starting at the top
                // margin.
                yPos = fTopMargin + iCurrentLineNumber * printFont.GetHeight(e.Graphics);
                e.Graphics.DrawString(lineToPrint, printFont,
                   Brushes.Black, iLeftMargin, yPos,
                   new StringFormat());
                iCurrentLineNumber++;
            }
            // Another page is requested only if this page printed something and lines remain; an
            // empty split ends the job after one blank page.
            if (lineToPrint != null && _CurrentIndex < _PrintAllContent.Length - 1)
            {
                e.HasMorePages = true;
                return;
            }
            // Reached once the last line has been printed, which ends the job.
            e.HasMorePages = false;
        }

        private void PrintReport(string printMsg)
        {
            try
            {
                // Splitting on CRLF with RemoveEmptyEntries drops blank lines from the printout;
                // text separated only by bare LF is not split here.
                _PrintAllContent = printMsg.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(PrintEvent);
                // Print raises PrintPage repeatedly until PrintEvent clears HasMorePages.
                pd.Print();
            }
            catch
            {
            }
            finally
            {
                // Runs whether printing succeeds or throws, so the next job starts from index -1
                // with no leftover lines.
                _PrintAllContent = null;
                _CurrentIndex = -1;
            }
        }

        RelayCommand _CloseCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _CloseCommand;
            }
            set
            {
                _CloseCommand = value;
            }
        }
        private void _DoCloseCommand()
        {
            // Closes the window that hosts this view model's View.
            Window.GetWindow((DependencyObject)View).Close();
        }

        /// <summary>
        /// The page lifecycle hooks need no action on this page.
        /// </summary>
        public override void OnBegin(object sender, DorrevexPageEventArgs args)
        {
        }

        public override void OnPause(object sender, DorrevexPageEventArgs args)
        {
        }

        public override void OnCompleted(object sender, DorrevexPageEventArgs args)
        {
        }

        public override void OnError(object sender, DorrevexPageEventArgs args)
        {
        }

        public override void OnContinue(object sender, DorrevexPageEventArgs args)
        {
        }

        public override void OnStop(object sender, DorrevexPageEventArgs args)
        {
        }

        /// <summary>
        /// This page has no input to check and no work to run, so both methods report success.
        /// </summary>
        public override bool Verify()
        {
            return true;
        }

        public override bool Execute()
        {
            return true;
        }
    }
}
