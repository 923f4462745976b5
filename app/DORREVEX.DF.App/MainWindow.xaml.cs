using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DORREVEX.DF.Domain;
using DORREVEX.DF.Presentation.Flow;
using DORREVEX.DF.Presentation.Flow.Tools.QQAuth;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.Presentation.Core;
using DORREVEX.XDD.Control;
using GalaSoft.MvvmLight.Messaging;
using FileClassification = DORREVEX.DF.Presentation.Flow.FileClassification;

namespace DORREVEX.DF.App
{
    /// <summary>
    /// The shell: the case history, the open case's module views in tabs, and a menu entry for every
    /// job. Pages run in their own windows; a page's outcome closes its window and moves the flow on.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The page outcomes after which the page's results are shown.
        /// </summary>
        private static readonly string[] Done = { "Enter", "Success", "Run", "DepthSearchResult" };

        /// <summary>
        /// Entries keep the order of the Add calls, which is the item order inside each menu.
        /// </summary>
        private readonly List<(string Menu, string Header, Action<Case> Run)> entries = new List<(string, string, Action<Case>)>();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = this;
            GlobalView.MainWindow = this;
            // The Cases tab must stay first: OpenCase keeps only tab 0, and "Case history" selects
            // index 0.
            tabs.Items.Add(new TabItem { Header = "Cases", Content = new CaseManagement() });
            AddEntries();
            // Only these top menus are built; an entry whose Menu is not listed here never gets a
            // menu item.
            foreach (var name in new[] { "File", "Case", "Evidence", "Forensics", "Analysis", "Results", "Tools", "Help" })
            {
                var top = new MenuItem { Header = name };
                foreach (var entry in entries.Where(e => e.Menu == name))
                {
                    var item = new MenuItem { Header = entry.Header };
                    // The foreach variable is captured per iteration, so each item runs its own
                    // entry.
                    item.Click += (s, e) => Run(entry);
                    top.Items.Add(item);
                }
                menu.Items.Add(top);
            }
        }

        /// <summary>
        /// Opens a case from its project file (CaseManagementViewModel calls it).
        /// </summary>
        public void OpenCaseHandler(string xpjPath)
        {
            OpenCase(Case.Open(xpjPath));
        }

        private void AddEntries()
        {
            Add("File", "New case...", c => ShowPage("New case", Bind(new CreateCase(), new CreateCaseViewModel()), b =>
            {
                // Cancel leaves the case history as it is; any other outcome opens the case the
                // page made current.
                if (Equals(b, CreateCaseBehavior.Cancel))
                {
                    return;
                }
                OpenCase(GlobalView.CurrentCase);
                // Next goes straight on to adding evidence to the new case.
                if (Equals(b, CreateCaseBehavior.Next))
                {
                    AddDevice(GlobalView.CurrentCase);
                }
            }));
            Add("File", "Save case", c => CommandStore.Default.SaveCurrentCaseResult.Execute(c));
            Add("File", "Case history", c => tabs.SelectedIndex = 0);
            Add("File", "Settings", c => ShowPage("Settings", Bind(new SystemSet(), new SystemSetViewModel())));
            Add("Case", "Case details", c => ShowModule("Case details", new CaseInfo { Case = c }));
            Add("Case", "Case overview", c => ShowModule("Case overview", new CaseProfile { Case = c }));
            Add("Case", "Operation log", c => ShowModule("Operation log", new Log { Case = c }));
            Add("Case", "Add evidence...", AddDevice);
            Add("Case", "Select devices...", c => ShowPage("Select devices", Bind(new SelectDevice(), new SelectDeviceViewModel(c))));
            Add("Evidence", "Browse evidence", c => ShowModule("Evidence", Evidence(c)));
            Add("Evidence", "Image a disk...", c => ImageDisk(c, null));
            Add("Evidence", "Capture memory...", c => ShowPage("Capture memory", Bind(new MemoryMirror(), new MemoryMirrorViewModel(c))));
            // The highlighted item is read when the menu is clicked; it is null with no evidence
            // tab or nothing highlighted.
            Add("Evidence", "Copy files out with MD5 log...", c => HostWindow("Copy files out", new ResourceOutPutDialog { FileInfo = SelectedEvidence() }, 700, 500).Show());
            // Reset runs on the view model returned by ShowPage, after its window is shown.
            Add("Evidence", "Duplicator: disk copy (D-One)...", c => ShowPage("Disk copy", Bind(new DriveCopy(), new DriveCopySlotViewModel { DriveActionType = MfDriveActionType.One })).Reset());
            Add("Evidence", "Duplicator: disk copy (D-Two)...", c => ShowPage("Disk copy", Bind(new DriveCopy(), new DriveCopySlotViewModel { DriveActionType = MfDriveActionType.Right })).Reset());
            Add("Evidence", "Duplicator: disk to image (fixed disk)...", c => ShowPage("Disk to image", Bind(new DriveMirror(), new DriveMirrorSlotViewModel { DriveActionType = MfDriveActionType.Left })).Reset());
            Add("Evidence", "Duplicator: disk to image (removable disk)...", c => ShowPage("Disk to image", Bind(new DriveMirror(), new DriveMirrorSlotViewModel { DriveActionType = MfDriveActionType.Right })).Reset());
            Add("Evidence", "Duplicator: hash verify...", c => ShowPage("Hash verify", Bind(new DriveCheck(), new DriveCheckSlotViewModel())).Reset());
            Add("Evidence", "Duplicator: wipe pattern...", c => HostWindow("Wipe pattern", new DriveWipe()).Show());
            Add("Evidence", "Duplicator log...", c => ShowPage("Duplicator log", Bind(new DriveLog(), new DriveLogViewModel())).Reset());
            Analysis("Forensics", "Automatic forensics", c => Bind(new AutoForensics(), new AutoForensicsViewModel(c, true)), ForensicsResults);
            Analysis("Forensics", "Live forensics", c => Bind(new DynamicForensics(), new AutoForensicsViewModel(c, false)), ForensicsResults);
            Add("Results", "Forensics results", c => ShowModule("Forensics results", ForensicsResults(c)));
            Analysis("Analysis", "File classification", c => Bind(new FileClassification(), new FileClassificationViewModel()), c => Bind(new FileClassificationManager(), new FileClassificationManagerViewModel()));
            Analysis("Analysis", "File filter", c => Bind(new FileFilter(), new FilterViewModel()), c => Bind(new FileFilterManager(), new FileFilterManagerViewModel()));
            // These builders are shared by the File search chooser and the Results entries, so
            // both build the same views.
            Func<Case, FrameworkElement> quick = c => Bind(new FileSearch(), new FileSearchViewModel());
            Func<Case, FrameworkElement> quickResults = c => Bind(new FileSearchManager(), new FileSearchManagerViewModel());
            Func<Case, FrameworkElement> deep = c => Bind(new FileDepthSearch(), new FileDepthSearchViewModel(c));
            Func<Case, FrameworkElement> deepResults = c => Bind(new FileDepthSearchManager(), new FileDepthSearchManagerViewModel());
            Add("Analysis", "File search", c => ShowPage("File search", Bind(new FileSearchHome(), new FileSearchHomeViewModel()), b =>
            {
                // Every outcome other than QuickSearch leads to the keyword search.
                bool isQuick = Equals(b, FileSearchBehavior.QuickSearch);
                RunAnalysis(isQuick ? "File-name search" : "Keyword search", (isQuick ? quick : deep)(c), isQuick ? quickResults : deepResults);
            }));
            // With a null page only the Results entry is added.
            Analysis("Results", "File-name search", null, quickResults);
            Analysis("Results", "Keyword search", null, deepResults);
            Add("Analysis", "Keyword library...", c => HostWindow("Keyword library", Bind(new KeyWordManager(), new KeyWordManagerViewModel(c)), 900, 600).Show());
            Analysis("Analysis", "Encrypted files", c => Bind(new FileEncrypt(), new EncryptFileAnalysis(c)), c => Bind(new FileEncryptManager(), new FileEncryptManagerViewModel()));
            Analysis("Analysis", "Disguised file extensions", c => Bind(new FileSuspicious(), new FileSuspiciousViewModel()), c => Bind(new FileSuspiciousManager(), new FileSuspiciousManagerViewModel()));
            Analysis("Analysis", "Classified documents", c => Bind(new SecretDocumentAnalysis(), new SecretDocumentAnalysisViewModel(c)), c => Bind(new SecretDocumentAnalysisManager(), new SecretDocumentAnalysisManagerViewModel()));
            Analysis("Analysis", "Thumbs.db", c => Bind(new ThumbFile(), new ThumbFileViewModel()), c => Bind(new ThumbFileAnalysisManager(), new ThumbFileAnalysisManagerViewModel()));
            Analysis("Analysis", "MFT access", c => Bind(new FileAccessAnalysis(), new FileAccessAnalysisViewModel(c)), c => Bind(new FileAccessAnalysisManager(), new FileAccessAnalysisManagerViewModel()));
            Analysis("Analysis", "Timeline", c => Bind(new TimeLine(), new TimeLineViewModel(c)), c => Bind(new TimeLineManager(), new TimeLineManagerViewModel(c)));
            Add("Results", "File-time chart", c => ShowModule("File-time chart", new TimelineControl { Case = c }));
            Func<Case, FrameworkElement> carving = c => Bind(new RawScan(), new RawScanViewModel(c));
            Func<Case, FrameworkElement> carvingResults = c => Bind(new RawScanManager(), new RawScanManagerViewModel(c));
            Analysis("Analysis", "Signature carving", carving, carvingResults);
            Add("Analysis", "Deep recovery...", c =>
            {
                // The raw-or-deep choice first, as RegistryLogic asks for its mode; no choice opens nothing.
                var choice = new DeepRecoverySelectPage();
                var window = HostWindow("Deep recovery", choice, 640, 440);
                window.Style = GlobalView.CloseWindowStyle;
                window.ShowDialog();
                // IsRaw is bool?; null, as left when the window is closed without a choice, opens
                // nothing.
                if (choice.IsRaw == true)
                {
                    RunAnalysis("Signature carving", carving(c), carvingResults);
                }
                else if (choice.IsRaw == false)
                {
                    // Whatever the deep recovery page's outcome, the evidence browser is shown
                    // afterwards.
                    ShowPage("Deep recovery", new DeepRecovery(), b => ShowModule("Evidence", Evidence(c)));
                }
            });
            Analysis("Analysis", "Image analysis", c => Bind(new ImageDeepAnalysis(), new ImageDeepAnalysisVM(c)), c => Bind(new ImageDeepAnalysisManager(), new ImageDeepAnalysisManagerVM()));
            Analysis("Analysis", "Video key frames", c => Bind(new VideoSection(), new VideoSectionViewModel(c)), c => Bind(new VideoSectionManager(), new VideoSectionManagerViewModel()));
            Analysis("Analysis", "Video times", c => Bind(new VideoTimeAnalysis(), new VideoTimeAnalysisViewModel(c)), c => Bind(new VideoTimeAnalysisManager(), new VideoTimeManagerViewModel()));
            Add("Results", "Bookmarks", c => ShowModule("Bookmarks", Bind(new BookMarkManager(), new BookMarkManagerViewModel())));
            Add("Results", "Result tree", c => ShowModule("Result tree", new DefaultFlowView { Case = c, ItemsSource = c.ForensicsResultTree.Nodes }));
            Add("Tools", "QQ login and QQ data folder...", c => HostWindow("QQ", new Container { DataContext = new ContainerViewModel(c) }, 800, 600).Show());
            Add("Tools", "WeChat accounts...", c => HostWindow("WeChat accounts", new ResourceFolderChooser { CurrentCase = c }, 600, 450).ShowDialog());
            Add("Help", "Welcome", c => ShowModule("Welcome", new WelcomeView()));
            Add("Help", "About", c => HostWindow("About", new AboutUs()).ShowDialog());
        }

        private void Add(string menu, string header, Action<Case> run)
        {
            entries.Add((menu, header, run));
        }

        /// <summary>
        /// An analysis page (in the menu) and its results view (under Results).
        /// </summary>
        private void Analysis(string menu, string header, Func<Case, FrameworkElement> page, Func<Case, FrameworkElement> results)
        {
            // Menu entries get "..." because they open a window; the Results entry keeps the plain
            // header.
            if (page != null)
            {
                Add(menu, header + "...", c => RunAnalysis(header, page(c), results));
            }
            // Added even without a page, so every analysis has a Results entry.
            Add("Results", header, c => ShowModule(header, results(c)));
        }

        /// <summary>
        /// The File and Help entries need no case; the others work on the open case.
        /// </summary>
        private void Run((string Menu, string Header, Action<Case> Run) entry)
        {
            var c = GlobalView.CurrentCase;
            // File and Help entries are run with a null case when none is open.
            if (c == null && entry.Menu != "File" && entry.Menu != "Help")
            {
                MessageBox.Show(this, "Create or open a case first.", Title);
                return;
            }
            entry.Run(c);
        }

        private void OpenCase(Case c)
        {
            GlobalView.CurrentCase = c;
            CaseManagementViewModel.Instance.Save(c);
            Title = "Security - " + c.Name;
            // Drops every module tab of the previous case and keeps tab 0 (Cases).
            while (tabs.Items.Count > 1)
            {
                tabs.Items.RemoveAt(1);
            }
            ShowModule("Evidence", Evidence(c));
        }

        /// <summary>
        /// The evidence browser; its tree menu asks the shell to add evidence or image a disk.
        /// </summary>
        private FrameworkElement Evidence(Case c)
        {
            var view = new ResourceManager();
            Bind(view, new ResourceManagerViewModel(c));
            // These handlers capture c, the case the browser was built for, not whatever case is
            // current at click time.
            view.OnAddDeviceClick += (s, e) => AddDevice(c);
            view.OnMirrorClik += (s, e) => ImageDisk(c, e.FileX);
            return view;
        }

        /// <summary>
        /// The item highlighted in the evidence browser (the copy-out dialog's "highlighted" choice), if any.
        /// </summary>
        private FileX SelectedEvidence()
        {
            // The browser is found by content type, not by tab header; the first one wins.
            var view = tabs.Items.OfType<TabItem>().Select(t => t.Content).OfType<ResourceManager>().FirstOrDefault();
            return (view?.Content as TreeMulitiView)?.SelectedItem as FileX;
        }

        private FrameworkElement ForensicsResults(Case c)
        {
            return Bind(new AutoForensicsManager(), new AutoForensicsManagerViewModel(c));
        }

        private void AddDevice(Case c)
        {
            ShowPage("Add evidence", Bind(new AddDevice(), new AddDeviceViewModel(c)), b =>
            {
                if (!Equals(b, AddDeviceBehavior.Cancel))
                {
                    Messenger.Default.Send(new ResourceManagerRefreshTreeMessage());
                    CaseManagementViewModel.Instance.Save(c);
                }
            });
        }

        private void ImageDisk(Case c, FileX fileX)
        {
            // 700 replaces the default height of 640.
            ShowPage("Image a disk", Bind(new DeviceManager(), new DeviceManagerViewModel(c) { CurrentFileX = fileX }), null, 700).Reset();
        }

        /// <summary>
        /// Gives the view its view model and the current case.
        /// </summary>
        private static FrameworkElement Bind(FrameworkElement view, DFPageViewModelBase vm)
        {
            vm.View = view;
            view.DataContext = vm;
            // The case is read at bind time, so a view bound before OpenCase gets the previous
            // case, or null.
            if (view is IView caseView)
            {
                caseView.Case = GlobalView.CurrentCase;
            }
            return view;
        }

        private static Window HostWindow(string title, FrameworkElement view, double width = double.NaN, double height = double.NaN)
        {
            return GlobalView.GetWindow(view, title, title, width, height);
        }

        /// <summary>
        /// Runs an analysis page; when it is done, shows its results in the main window.
        /// </summary>
        private void RunAnalysis(string title, FrameworkElement page, Func<Case, FrameworkElement> results)
        {
            ShowPage(title, page, b =>
            {
                // Outcomes are compared by name, so enums of different types with the same member
                // name all count; a null outcome never matches.
                if (Done.Contains(b?.ToString()))
                {
                    // Results are built for the case that is current when the page finishes.
                    ShowModule(title, results(GlobalView.CurrentCase));
                }
            });
        }

        /// <summary>
        /// Shows a page (its DataContext is its view model) in a window of a fixed size (its lists would
        /// otherwise grow the window to all their rows), closes the window on the page's outcome and
        /// hands the outcome on; an error is shown. An Add of the evidence page keeps it open for more;
        /// a Failure (duplicator) keeps it open to show its message. A close on the outcome (in the
        /// window's Tag) is not asked about again (CloseingWindow); the title bar's close still is.
        /// </summary>
        private DFPageViewModelBase ShowPage(string title, FrameworkElement page, Action<object> next = null, double height = 640)
        {
            // The page must already have a DFPageViewModelBase as DataContext, or the cast throws;
            // pages not made by Bind must set it themselves.
            var vm = (DFPageViewModelBase)page.DataContext;
            var window = HostWindow(title, page, 900, height);
            // BeginInvoke moves the handling onto this window's UI thread, whatever thread raises
            // the event.
            vm.OnExecuteCompleted += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                // Add and Failure leave the window open, but next still gets the outcome.
                if (!Equals(e.BehaviorType, AddDeviceBehavior.Add) && e.BehaviorType?.ToString() != "Failure")
                {
                    // Tag is set before Close because the closing handler reads it to tell an
                    // outcome close from the title bar's close.
                    window.Tag = e;
                    window.Close();
                }
                // Runs after the window has closed, except for Add and Failure.
                next?.Invoke(e.BehaviorType);
            }));
            // On an error, next is never called.
            vm.OnExecuteError += (s, e) => Dispatcher.BeginInvoke(new Action(() =>
            {
                window.Tag = e;
                window.Close();
                // ErrorMessage takes precedence over the exception's message; with neither, the
                // window closes without a message.
                var text = e.ErrorMessage ?? e.Error?.Message;
                if (text != null)
                {
                    DorrevexMessageBox.ShowError(text, true);
                }
            }));
            // Show does not block, so callers' Reset runs with the window open, and several pages
            // can be open at once.
            window.Show();
            return vm;
        }

        /// <summary>
        /// Shows a module view in the tab of that name, replacing what it showed.
        /// </summary>
        private void ShowModule(string header, FrameworkElement view)
        {
            // Tabs are matched by header, so every view shown under "Evidence" (open, menu, deep
            // recovery) shares one tab.
            var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => Equals(t.Header, header));
            if (tab == null)
            {
                tab = new TabItem { Header = header };
                tabs.Items.Add(tab);
            }
            // The earlier view in this tab is dropped, not kept.
            tab.Content = view;
            tabs.SelectedItem = tab;
        }
    }
}
