/*
 * Holds the options of a deep search page and starts, stops or ends that search through Case. Each
 * option property stores its value and raises change notification under its own name, so the bound
 * view follows it. Star checks the options and creates a DefaultAsynNotify in Dsr, with
 * _DepthSearchCompleted as its completion handler. It then hands either a DeepSearchParameter
 * built from the checked partitions to Case.DeepDeviceSearch, or a SearchParameter built from the
 * filter options to Case.DeepFileSearch. IsOperating is set just before either call and cleared in
 * the completion handler. CloseingWindow reads it to decide whether to ask before closing, and
 * Stop passes the current Dsr to Case.Stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.Presentation.Core;
using System.Wpf.Control;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileDepthSearchViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// Checked first by Star; while it is zero no search is started and the user is shown a
        /// message.
        /// </summary>
        private int _KeyCount;
        private List<SearchWord> _ItemsSource;
        private bool _IsAllFileChecked;
        private bool _IsCheckedFreeSpace;
        private bool _IsCheckedZipFile;
        private bool _IsCheckedExtensions;
        private bool _IsCheckedExtensions_Un;
        private string _Extensions;
        private string _Extensions_Un;
        private IEnumerable _ExtensionsSource;
        private IEnumerable _Extensions_UnSource;
        private List<DeviceInfo> _DeviceSource;
        private bool _IsDeviceSearchChecked;
        private bool _IsCheckedCreateTime;
        private DateTime _CreateTimeMin;
        private DateTime _CreateTimeMax;
        private bool _IsCheckedLastAccessTime;
        private DateTime _LastAccessTimeMin;
        private DateTime _LastAccessTimeMax;
        private bool _IsCheckedLastModifyTime;
        private DateTime _LastModifyTimeMin;
        private DateTime _LastModifyTimeMax;
        /// <summary>
        /// Notifier of the most recently started search. Star replaces it on each start, and Stop
        /// hands whatever it holds at that moment to Case.Stop.
        /// </summary>
        private DefaultAsynNotify _Dsr;

        public int KeyCount
        {
            get
            {
                return _KeyCount;
            }
            set
            {
                _KeyCount = value;
                OnPropertyChanged("KeyCount");
            }
        }
        /// <summary>
        /// 单关键字
        /// </summary>
        public List<SearchWord> ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                _ItemsSource = value;
                OnPropertyChanged("ItemsSource");
            }
        }
           /// <summary>
        /// 选项全盘选中(见图片注释中红色框)
        /// </summary>
        public bool IsAllFileChecked
        {
            get
            {
                return _IsAllFileChecked;
            }
            set
            {
                _IsAllFileChecked = value;
                OnPropertyChanged("IsAllFileChecked");
            }
        }
        /// <summary>
        /// 选项搜索删除文件
        /// </summary>
        public bool IsCheckedFreeSpace
        {
            get
            {
                return _IsCheckedFreeSpace;
            }
            set
            {
                _IsCheckedFreeSpace = value;
                OnPropertyChanged("IsCheckedFreeSpace");
            }
        }
        /// <summary>
        /// 选项搜索压缩包文件
        /// </summary>
        public bool IsCheckedZipFile
        {
            get
            {
                return _IsCheckedZipFile;
            }
            set
            {
                _IsCheckedZipFile = value;
                OnPropertyChanged("IsCheckedZipFile");
            }
        }
           /// <summary>
        /// 指定文件后缀
        /// </summary>
        public bool IsCheckedExtensions
        {
            get
            {
                return _IsCheckedExtensions;
            }
            set
            {
                _IsCheckedExtensions = value;
                OnPropertyChanged("IsCheckedExtensions");
            }
        }
              /// <summary>
        ///  不指定文件后缀
        /// </summary>
        public bool IsCheckedExtensions_Un
        {
            get
            {
                return _IsCheckedExtensions_Un;
            }
            set
            {
                _IsCheckedExtensions_Un = value;
                OnPropertyChanged("IsCheckedExtensions_Un");
            }
        }
           /// <summary>
        /// 指定文件后缀
        /// </summary>
        public string Extensions
        {
            get
            {
                return _Extensions;
            }
            set
            {
                _Extensions = value;
                OnPropertyChanged("Extensions");
            }
        }
         /// <summary>
        /// 不指定文件后缀
        /// </summary>
        public string Extensions_Un
        {
            get
            {
                return _Extensions_Un;
            }
            set
            {
                _Extensions_Un = value;
                OnPropertyChanged("Extensions_Un");
            }
        }

        /// <summary>
        /// 指定后缀的combox下拉内容
        /// </summary>
        public IEnumerable ExtensionsSource
        {
            get
            {
                return _ExtensionsSource;
            }
            set
            {
                _ExtensionsSource = value;
                OnPropertyChanged("ExtensionsSource");
            }
        }
           /// <summary>
        /// 不指定后缀的combox下拉内容
        /// </summary>
        public IEnumerable Extensions_UnSource
        {
            get
            {
                return _Extensions_UnSource;
            }
            set
            {
                _Extensions_UnSource = value;
                OnPropertyChanged("Extensions_UnSource");
            }
        }
        /// <summary>
        /// 右上角待搜索区域的列表
        /// </summary>
        public List<DeviceInfo> DeviceSource
        {
            get
            {
                return _DeviceSource;
            }
            set
            {
                _DeviceSource = value;
                OnPropertyChanged("DeviceSource");
            }
        }

        /// <summary>
        /// 选项搜索设备(见图片注释中蓝色框)
        /// </summary>
        public bool IsDeviceSearchChecked
        {
            get
            {
                return _IsDeviceSearchChecked;
            }
            set
            {
                _IsDeviceSearchChecked = value;
                OnPropertyChanged("IsDeviceSearchChecked");
            }
        }
          /// <summary>
        /// 选项按文件创建时间过滤(图片注释中绿色2框)
        /// </summary>
        public bool IsCheckedCreateTime
        {
            get
            {
                return _IsCheckedCreateTime;
            }
            set
            {
                _IsCheckedCreateTime = value;
                OnPropertyChanged("IsCheckedCreateTime");
            }
        }
        /// <summary>
        ///  图片注释中绿色2框 - 创建时间起
        /// </summary>
        public DateTime CreateTimeMin
        {
            get
            {
                return _CreateTimeMin;
            }
            set
            {
                _CreateTimeMin = value;
                OnPropertyChanged("CreateTimeMin");
            }
        }
        /// <summary>
        /// 图片注释中绿色2框 - 创建时间止
        /// </summary>
        public DateTime CreateTimeMax
        {
            get
            {
                return _CreateTimeMax;
            }
            set
            {
                _CreateTimeMax = value;
                OnPropertyChanged("CreateTimeMax");
            }
        }
        /// <summary>
        ///  选项按文件访问时间过滤(图片注释中绿色1框)
        /// </summary>
        public bool IsCheckedLastAccessTime
        {
            get
            {
                return _IsCheckedLastAccessTime;
            }
            set
            {
                _IsCheckedLastAccessTime = value;
                OnPropertyChanged("IsCheckedLastAccessTime");
            }
        }
        /// <summary>
        ///  图片注释中绿色1框 - 访问时间起
        /// </summary>
        public DateTime LastAccessTimeMin
        {
            get
            {
                return _LastAccessTimeMin;
            }
            set
            {
                _LastAccessTimeMin = value;
                OnPropertyChanged("LastAccessTimeMin");
            }
        }
        /// <summary>
        /// 图片注释中绿色1框 - 访问时间止
        /// </summary>
        public DateTime LastAccessTimeMax
        {
            get
            {
                return _LastAccessTimeMax;
            }
            set
            {
                _LastAccessTimeMax = value;
                OnPropertyChanged("LastAccessTimeMax");
            }
        }
         /// <summary>
        ///  选项按文件修改时间过滤(图片注释中绿色3框)
        /// </summary>
        public bool IsCheckedLastModifyTime
        {
            get
            {
                return _IsCheckedLastModifyTime;
            }
            set
            {
                _IsCheckedLastModifyTime = value;
                OnPropertyChanged("IsCheckedLastModifyTime");
            }
        }
        /// <summary>
        ///  图片注释中绿色3框 - 修改时间起
        /// </summary>
        public DateTime LastModifyTimeMin
        {
            get
            {
                return _LastModifyTimeMin;
            }
            set
            {
                _LastModifyTimeMin = value;
                OnPropertyChanged("LastModifyTimeMin");
            }
        }
        /// <summary>
        /// 图片注释中绿色3框 - 修改时间止
        /// </summary>
        public DateTime LastModifyTimeMax
        {
            get
            {
                return _LastModifyTimeMax;
            }
            set
            {
                _LastModifyTimeMax = value;
                OnPropertyChanged("LastModifyTimeMax");
            }
        }


        /// <summary>
        /// Decides whether the window may close. With a search running the user is asked: yes
        /// queues a stop and still returns true so closing goes on, no returns false to keep the
        /// window open. With no search running it returns true without asking.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                var msgID = DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiJinXingSouSuoRuGuoGuan_03350"), Language.Get("LANGKEY_Shi_03351"), Language.Get("LANGKEY_Fou_03352"), true);

                // Stop only queues Case.Stop on the thread pool, so closing continues without
                // waiting for the search to end.
                if (msgID) Stop();
                else return false;
            }
            return true;
        }
        /// <summary>
        /// 深度搜索异步线程类
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get
            {
                return _Dsr;
            }
            // Star assigns a fresh instance before any parameters are built, and both search
            // branches put that same instance in their Asyn field.
            set
            {
                _Dsr = value;
                OnPropertyChanged("Dsr");
            }
        }
       
        /// <summary>
        /// Starts a search and returns whether it was started. IsDeviceSearchChecked picks the
        /// branch: true searches sector ranges of checked partitions, false searches files with the
        /// time, extension, compressed and free-space filters. Any failed check returns false
        /// before Case is called, leaving IsOperating unchanged. On success it records a shot log
        /// for the window with the branch's behavior text and returns true.
        /// </summary>
        public bool Star()
        {
            if (KeyCount == 0)
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingGouXuanSouSuoGuanJianCi_03353"), true, true);
                return false;
            }

            // Created before the partition checks below, so a start rejected by them still leaves
            // a new notifier in Dsr that no search uses.
            Dsr = new DefaultAsynNotify();
            Dsr.OnCompleted = _DepthSearchCompleted;

            string sBehavior = string.Empty;

            if (IsDeviceSearchChecked)
            {
                DeepSearchParameter dsp = new DeepSearchParameter();
                dsp.Asyn = Dsr;
                sBehavior = Language.Get("LANGKEY_CiPanSouSuoJieMianSheZhi_03354");

                // Takes the checked nodes of the case's search words and drops container nodes,
                // keeping only real keywords; GetNodes gets false here but true in the file
                // branch.
                dsp.SearchWords = Case.GetSearchWords().GetNodes(n => n.Checked == true, false).Select(n => (SearchWord)n).Where(p => !p.IsContainer);
                // Any keyword whose encoding list is invalid gets gb2312 as its only encoding
                // before the device search receives it.
                foreach (var word in dsp.SearchWords)
                {
                    if (word.Encodings.IsInvalid())
                    {
                        word.Encodings = new string[] { "gb2312" };
                    }
                }

                #region -设备参数设置-
                List<DiskParams> listdp = new List<DiskParams>();

                DiskParams dp = null;

                // DeviceSource holds groups whose Items are the partitions. An entry is used only
                // when Checked is true; any other value skips it.
                foreach (var v in DeviceSource)
                {
                    foreach (DeviceInfo dv in v.Items)
                    {
                        if (dv.Checked != true)
                        {
                            continue;
                        }

                        dp = new DiskParams();
                        dp.Device = (Partition)dv.Data;

                        // A checked partition that fails any check aborts the whole start, so
                        // nothing is searched and the DiskParams already collected are dropped.
                        // Only the end-before-start case shows a message. IsError, an end past
                        // EndOffset, and a start or end below SectorOffset return false silently.
                        if (dv.IsError)
                        {
                            return false;
                        }
                        // Example with SectorOffset 2048 and EndOffset 100000: the range 4096 to
                        // 8192 passes all four checks. 8192 to 4096 fails here, 4096 to 120000
                        // fails the EndOffset check, and 1024 to 8192 fails the start check.
                        if (dv.EndSearchSection < dv.StarSearchSection)
                        {
                            DorrevexMessageBox.ShowInfo(string.Format(Language.Get("LANGKEY_JieShuShanQuBiXuDaYuKaiShiShan_03355"), dv.Name + dv.Discription), true, true);
                            return false;
                        }
                        if (dv.EndSearchSection > dv.EndOffset)
                        {
                            return false;
                        }
                        if (dv.EndSearchSection < dv.SectorOffset)
                        {
                            return false;
                        }
                        if (dv.StarSearchSection < dv.SectorOffset)
                        {
                            return false;
                        }

                        // The checks above use StarSearchSection and EndSearchSection, while the
                        // values passed on are SearchStartSectionValue and SearchSizeSection.
                        dp.Begin_Sec = dv.SearchStartSectionValue;
                        dp.End_Sec = dv.SearchSizeSection;//不用管历史 ，只搜用户指定扇区

                        listdp.Add(dp);
                    }
                }
                // The list is empty when no partition is checked, including when the groups have
                // no items; in that case no search starts.
                if (listdp.Count <= 0)
                {
                    DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingGouXuanSheBei_03356"), true, true);

                    return false;
                }
                else
                {
                    dsp.DiskSearchParams = listdp;
                    // Both flags are set before the search call, so CloseingWindow treats the
                    // search as running from here on. IsAlreadyOperating is later copied into the
                    // completion and exit event args.
                    IsAlreadyOperating = true;
                    IsOperating = true;
                    Case.DeepDeviceSearch(dsp);//深度搜索
                }


                #endregion
            }
            else
            {
                sBehavior = Language.Get("LANGKEY_WenJianSouSuoJieMianSheZhi_03357");

                ////搜索时间设置
                SearchParameter searchParameter = new SearchParameter();
                searchParameter.Asyn = Dsr;
                searchParameter.IsFindCompress = IsCheckedZipFile;
                searchParameter.IsFindFreeSpace = IsCheckedFreeSpace;

                // Each time filter is copied only when its box is checked. Otherwise the
                // SearchParameter keeps its own values for that filter and its flag.
                if (IsCheckedCreateTime)
                {
                    searchParameter.IsFilterCreateTime = true;
                    searchParameter.StartCreateTime = CreateTimeMin;
                    searchParameter.EndCratetime = CreateTimeMax;

                }
                if (IsCheckedLastModifyTime)
                {
                    searchParameter.IsFilterModifyTime = true;
                    searchParameter.StartModifyTime = LastModifyTimeMin;
                    searchParameter.EndModifyTime = LastModifyTimeMax;

                }
                if (IsCheckedLastAccessTime)
                {
                    searchParameter.IsFilterAccessTime = true;
                    searchParameter.StartAccessTime = LastAccessTimeMin;
                    searchParameter.EndAccessTime = LastAccessTimeMax;

                }
                if (IsCheckedExtensions)
                {
                    searchParameter.OnlyExtends = true;
                    // A null extension text is sent as an empty string, so the flag can be on
                    // while the list is empty.
                    searchParameter.OnlyExtendArray = Extensions ?? string.Empty;
                }
                if (IsCheckedExtensions_Un)
                {
                    searchParameter.NotExtends = true;
                    searchParameter.NotExtendArray = Extensions_Un ?? string.Empty;
                }
                // Inverted: with whole-disk checked OnlyTheSelected is false, and unchecked limits
                // the search to the selected items.
                searchParameter.OnlyTheSelected = !IsAllFileChecked;
                // Same keyword selection as the device branch, except that GetNodes receives true
                // and the cast is done by Cast. No encoding default is applied here.
                searchParameter.SearchWords = Case.GetSearchWords().GetNodes(n => n.Checked == true, true).Cast<SearchWord>().Where(p => p.IsContainer == false);
                IsAlreadyOperating = true;
                IsOperating = true;

                Case.DeepFileSearch(searchParameter);
            }
            // Runs for either branch only after the search call was made, because the early
            // returns above skip it.
            WindowShotHelper.RecordShotLog(Window.GetWindow(View), sBehavior, "");
            return true;
        }
        /// <summary>
        /// Star assigns this to Dsr.OnCompleted. It refreshes the node counts of the result tree
        /// before raising Completed with a DepthSearchResult event, then clears IsOperating so that
        /// closing no longer asks.
        /// </summary>
        protected void _DepthSearchCompleted()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();
            args.BehaviorType = FileSearchBehavior.DepthSearchResult;
            args.View = View;
            args.IsAlreadyOperating = this.IsAlreadyOperating;
            Case.SearchResultTree.SetNodeCount();
            Completed(args);
            IsOperating = false;

        }

        public void Stop()
        {
            // The loading indicator turns on at once. Stop itself neither clears IsOperating nor
            // hides the indicator.
            IsShowLoading = true;
            // Case.Stop runs on a pool thread, so the caller, such as CloseingWindow, returns
            // without waiting for the search to halt.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Case.Stop(Dsr);//停止深度搜索
            });
        }
        /// <summary>
        /// Raises the same DepthSearchResult event as completion. It does not refresh the result
        /// tree's node counts and does not touch IsOperating or Dsr.
        /// </summary>
        public void Exit()
        {
            DorrevexPageEventArgs args = new DorrevexPageEventArgs();

            args.BehaviorType = FileSearchBehavior.DepthSearchResult;
            args.View = View;
            args.IsAlreadyOperating = this.IsAlreadyOperating;

            Completed(args);
        }
    }
}
