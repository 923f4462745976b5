/*
 * Keeps a list of previously opened cases in a JSON file next to the application and provides
 * commands to open, export, delete and search them. The constructor creates the commands before
 * calling Load. Load restores entries from the file, drops any whose folder is gone, attaches the
 * commands to each entry, and rewrites the file. Save(case) merges a case into the list by
 * CasePath and writes the whole list back. Export and delete run their file work on a background
 * task behind a loading dialog, and that dialog is closed on the UI thread afterwards. A lazily
 * created shared instance is available through Instance.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using System.IO;
using System.Linq;
using System.Text;
using System.Wpf.Control;
using System.Threading.Tasks;
using System.Security.Cryptography;
using ViewModelBase = GalaSoft.MvvmLight.ViewModelBase;

namespace DORREVEX.DF.Presentation.Flow
{
    public class CaseManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Lock object used only while Instance creates _instance for the first time.
        /// </summary>
        private static object _instanceLocked = new object();
        private static CaseManagementViewModel _instance;
        /// <summary>
        /// Full path of historyCaseMapping.json, set by Load; Save writes the list to this path.
        /// </summary>
        private string historyPath;
        private ObservableCollection<HistoryCaseModel> _historyCaseList;
        private ObservableCollection<HistoryCaseModel> _historyCaseTempList;
        private HistoryCaseModel _selectedHistoryCase;
        private String _searchText;
        private Boolean _isEnabledTool;
        #region 构造函数
        /// <summary>
        /// InitCommand must run before Load, because Load copies OpenLocalCaseCommand and
        /// DeleteCaseCommand onto every restored entry, and those properties would still be null
        /// otherwise.
        /// </summary>
        public CaseManagementViewModel()
        {
            historyPath = string.Empty;
            _historyCaseList = new ObservableCollection<HistoryCaseModel>();
            _historyCaseTempList = new ObservableCollection<HistoryCaseModel>();
            _searchText = string.Empty;
            InitCommand();
            Load();
        }
        #endregion

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once an instance exists, and the
        /// inner check stops two threads that both saw null from each constructing one. The
        /// constructor is public, so instances made elsewhere are separate from this one.
        /// </summary>
        public static CaseManagementViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLocked)
                    {
                        if (_instance == null)
                        {
                            _instance = new CaseManagementViewModel();
                        }
                    }
                }
                return _instance;
            }
        }
        public ICommand DeleteCaseCommand
        {
            get;
            set;
        }
        public ICommand ExportCaseCommand
        {
            get;
            set;
        }
        public ICommand OpenLocalCaseCommand
        {
            get;
            set;
        }
        public ICommand SearchCommand
        {
            get;
            set;
        }
        public HistoryCaseModel SelectedHistoryCase
        {
            get { return _selectedHistoryCase; }
            // IsEnabledTool follows the selection, true for any case and false for null, and it
            // raises its own notification before SelectedHistoryCase does.
            set
            {
                _selectedHistoryCase = value;
                this.IsEnabledTool = _selectedHistoryCase != null;
                RaisePropertyChanged("SelectedHistoryCase");
            }
        }
        public ObservableCollection<HistoryCaseModel> HistoryCaseList
        {
            get { return _historyCaseList; }
            set
            {
                _historyCaseList = value;
                RaisePropertyChanged("HistoryCaseList");
            }
        }
        public String SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }
        public Boolean IsEnabledTool
        {
            get { return _isEnabledTool; }
            set
            {
                _isEnabledTool = value;
                RaisePropertyChanged("IsEnabledTool");
            }
        }
        #region 命令实现
        /// <summary>
        /// Each RelayCommand passes its command parameter to the handler, so the case commands
        /// expect a HistoryCaseModel and SearchCommand expects a string.
        /// </summary>
        private void InitCommand()
        {
            this.DeleteCaseCommand = new RelayCommand<HistoryCaseModel>(OnDeleteCaseCommand);
            this.ExportCaseCommand = new RelayCommand<HistoryCaseModel>(OnExportCaseCommand);
            this.OpenLocalCaseCommand = new RelayCommand<HistoryCaseModel>(OnOpenLocalCaseCommand);
            this.SearchCommand=new RelayCommand<String>(OnSearchCommand);
           
        }

        /// <summary>
        /// Only stores the text and raises SearchText; no filtering of HistoryCaseList happens
        /// here.
        /// </summary>
        private void OnSearchCommand(String searchText) 
        {
            this.SearchText = searchText;
        }

        /// <summary>
        /// Any exception is logged and shown as an error, including a null history or a main-window
        /// DataContext without an OpenCaseHandler method. The dynamic call is bound at run time, so
        /// that missing method surfaces as a RuntimeBinderException caught below.
        /// </summary>
        private void OnOpenLocalCaseCommand(HistoryCaseModel history)
        {
            String path = string.Empty;
            try
            {
                path = history.CasePath;
                if (!Directory.Exists(path))
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_ExportCaseFailed_1"), true);
                    return;
                }
                string[] files = Directory.GetFiles(path);
                // Only top-level files are searched, and the extension test is case-insensitive
                // through ToLower. For example, if a folder holds a.XPJ and b.xpj, the one that
                // GetFiles lists first is opened.
                string file = files?.ToList().Find(p => p.ToLower().EndsWith(".xpj"));
                if (String.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_OpenCaseFailed_2"), true);
                    return;
                }
                // The new LastTime stays in memory until Save next writes the list.
                history.LastTime = DateTime.Now;
                dynamic viewModel = GlobalView.MainWindow.DataContext;
                viewModel.OpenCaseHandler(file);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"OnOpenLocalCaseCommand Exception:{ex}");
                DorrevexMessageBox.ShowError(Language.Get("LANGKEY_OpenCaseFailed_3"), true);
            }
        }

        /// <summary>
        /// Validates the case folder the same way as opening does. It then lets the user pick a
        /// destination and copies the whole case folder there.
        /// </summary>
        private void OnExportCaseCommand(HistoryCaseModel history)
        {
            string path = string.Empty;
            string targetFolder = string.Empty;
            string dirName = string.Empty;
            try
            {
                path = (string)history.CasePath;
                if(!Directory.Exists(path)) 
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_ExportCaseFailed_1"), true);
                    return;
                }
                string[] files = Directory.GetFiles(path);
                string file = files?.ToList().Find(p => p.ToLower().EndsWith(".xpj"));
                if (String.IsNullOrEmpty(file) || !File.Exists(file))
                {
                    DorrevexMessageBox.ShowError(Language.Get("LANGKEY_ExportCaseFailed_2"), true);
                    return;
                }
                // The dialog fills targetFolder through ref; when it returns false nothing is
                // exported.
                if (ResourceBrowser.OpenDirectoryDialog(ref targetFolder))
                {
                    // For a case folder D:\cases\A, dirName is "A", and the copy goes to a new
                    // folder named A, or A(1) and so on, under the chosen destination.
                    dirName = Path.GetFileName(path);
                    targetFolder = GetExportDirectoryPath(targetFolder, dirName);
                    bool copySucceeded = false;
                    // The copy runs on a thread-pool task started from the loading dialog's
                    // callback. The dialog is closed through InvokeEx whether the copy succeeded
                    // or failed.
                    DorrevexMessageBox.ShowLoading(Language.Get("LANGKEY_DaoChuCaseZhong_1"), true, delegate(Window window)
                    {
                        Task.Factory.StartNew(delegate
                        {
                            Action action;
                            try
                            {
                                CopyCaseFiles(path, targetFolder);
                                // Captured by the closure, and set only after the whole recursive
                                // copy finishes without throwing.
                                copySucceeded = true;
                            }
                            catch (Exception ex)
                            {
                                DorrevexMessageBox.ShowError(Language.Get("LANGKEY_DaoChuCaseFailed_1"), true);
                                LogHelper.Error(string.Format("OnDeleteCaseCommand.CopyCaseFiles Exception:{0}", ex), null);
                            }
                            action = delegate
                            {
                                if (window != null)
                                {
                                    window.Close();
                                }
                            };
                            ControlExtension.InvokeEx(action);
                        });
                    });
                    // The prompt to open the exported folder appears only when copySucceeded is
                    // already true at this point.
                    if (copySucceeded && DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_DaoChuChengGong_03655"), Language.Get("LANGKEY_ChaKan_03656"), Language.Get("LANGKEY_GuanBi_03657"), true))
                    {
                       Shell.Open(targetFolder);
                    }
                }
                
            }
            catch(Exception ex)
            {
                DorrevexMessageBox.ShowError(Language.Get("LANGKEY_DaoChuCaseFailed_1"), true);
                LogHelper.Error($"OnDeleteCaseCommand Exception:{ex}");
            }
        }

        /// <summary>
        /// Copies a directory tree recursively and creates each target directory if it is absent.
        /// File.Copy is called without overwrite, so an existing file of the same name throws
        /// IOException, which the export task catches and reports. Any entry that is not a file is
        /// treated as a subdirectory.
        /// </summary>
        private void CopyCaseFiles(string source, string target)
        {
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            var entries = Directory.GetFileSystemEntries(source);

            foreach (var entry in entries)
            {
                if (File.Exists(entry)) // 如果是文件
                {
                    File.Copy(entry, Path.Combine(target, Path.GetFileName(entry))); // 复制文件
                }
                else // 如果是文件夹
                {
                    string subTarget = Path.Combine(target, Path.GetFileName(entry));
                    CopyCaseFiles(entry, subTarget); // 递归复制子目录
                }
            }
        }

        /// <summary>
        /// Finds the first free folder name and creates it. With baseDir E:\out and dirName Case1,
        /// where E:\out\Case1 and E:\out\Case1(1) already exist, the loop tries Case1, Case1(1) and
        /// Case1(2), then creates and returns E:\out\Case1(2).
        /// </summary>
        private string GetExportDirectoryPath(string baseDir,string dirName)
        {
            int start = 1;
            string resultPath = Path.Combine(baseDir, dirName);
            while (Directory.Exists(resultPath))
            {
                string _dirName = $"{dirName}({start})";
                resultPath = Path.Combine(baseDir, _dirName);
                start++;
            }
            Directory.CreateDirectory(resultPath);
            return resultPath;
        }

        /// <summary>
        /// After confirmation, a background task removes the entry, clears the selection, and
        /// deletes the case folder with all its contents. Errors there are only logged. Save is not
        /// called, so the JSON file still lists the case until the next Save, and the next Load
        /// skips the entry because its folder is gone.
        /// </summary>
        private void OnDeleteCaseCommand(HistoryCaseModel history)
        {
            if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ShanChuCaseMessage_1"), Language.Get("LANGKEY_QueRen_1"), Language.Get("LANGKEY_QuXiao_1"), true))
            {
                DorrevexMessageBox.ShowLoading(Language.Get("LANGKEY_ShanCuCaseZhong_1"), true, delegate (Window window)
                {
                    Task.Factory.StartNew(delegate
                    {
                        Action action;
                        try
                        {
                            this.HistoryCaseList.Remove(history);
                            String path = history.CasePath;
                            SelectedHistoryCase = null;
                            if (Directory.Exists(path))
                            {
                                Directory.Delete(path, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.Error(string.Format("OnDeleteCaseCommand Exception:{0}", ex), null);
                        }
                        action = delegate
                        {
                            if (window != null)
                            {
                                window.Close();
                            }
                        };
                        ControlExtension.InvokeEx(action);
                    });
                });
            }
        }
        #endregion

        #region  数据维护
        /// <summary>
        /// Reads the JSON file as UTF-8 and keeps only entries whose CasePath is non-empty and
        /// still exists as a directory. If an exception occurs, it is logged, and the entries added
        /// before it stay in the list.
        /// </summary>
        private void Load()
        {
            try
            {
                historyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "historyCaseMapping.json");
                if (File.Exists(historyPath))
                {
                    List<HistoryCaseModel> historyCase = System.Utility.Helper.Serialize.DeSerializeFromJson<List<HistoryCaseModel>>(File.ReadAllText(historyPath, Encoding.UTF8));
                    if (historyCase != null)
                    {
                        foreach (HistoryCaseModel item in historyCase)
                        {
                            if (string.IsNullOrEmpty(item.CasePath))
                            {
                                continue;
                            }
                            if(!Directory.Exists(item.CasePath)) 
                            {
                                continue;
                            }
                            item.OpenLocalCaseCommand = this.OpenLocalCaseCommand;
                            item.DeleteCaseCommand = this.DeleteCaseCommand;
                            HistoryCaseList.Add(item);
                        }
                        // Rewriting the file right after filtering removes stale entries from disk
                        // as well as from memory.
                        this.Save();
                    }
                }
                // Selecting the first entry also turns on IsEnabledTool through the
                // SelectedHistoryCase setter.
                if (_historyCaseList.Count > 0)
                {
                    SelectedHistoryCase = _historyCaseList[0];
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("CaseManagementViewModel.Load Exception:{0}", ex));
            }
        }

        /// <summary>
        /// With a null case this only writes the current list. Otherwise the case is matched by
        /// exact, case-sensitive string equality on CasePath, so "C:\A" and "c:\a" become two
        /// entries. A new entry gets both commands, and UpdateMaterialInfo runs for both new and
        /// existing entries. The whole list then overwrites the file, and any error is only logged.
        /// </summary>
        public void Save(Case @case=null)
        {
            try
            {
                if (@case != null)
                {
                    HistoryCaseModel helper = this._historyCaseList.ToList().Find(p => p.CasePath == @case.CasePath);
                    if (helper == null)
                    {
                        helper = new HistoryCaseModel(@case);
                        helper.OpenLocalCaseCommand = this.OpenLocalCaseCommand;
                        helper.DeleteCaseCommand = this.DeleteCaseCommand;
                        this.HistoryCaseList.Add(helper);
                    }
                    helper.UpdateMaterialInfo(@case);
                }
                File.WriteAllText(historyPath, System.Utility.Helper.Serialize.SerializeToJson(this._historyCaseList.ToList()), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("CaseManagementViewModel.Save Exception:{0}", ex));
            }
        }
        #endregion
    }
}
