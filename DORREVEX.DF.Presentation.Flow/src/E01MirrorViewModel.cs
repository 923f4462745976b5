/*
 * Drives a page that builds an E01 image from the case's file tree. Its bound properties hold the
 * output path, image format and compression choices, hash options, case details and progress. Star
 * checks the path, collects either the highlighted node or the checked folders, packs the choices
 * into DDMirrorParas and hands them to Case.DDMirror together with a fresh DefaultAsynNotify. That
 * notifier is the shared state of a run: its OnCompleted callback fills in the progress fields and
 * raises Completed, and Stop passes the same notifier to Case.Stop. IsOperating stays set while a
 * run is in flight and makes CloseingWindow ask before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using System.Threading;
using DORREVEX.XDD.Control;
using System.Collections.ObjectModel;
using System.Wpf.Control;
using DORREVEX.DF.FoundationService.Localization;
using Code = DORREVEX.DF.Domain.CommonEnum.Code;


namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 说明：E01镜像制作
    /// 时间：2014/12/18
    /// </summary>
    public partial class E01MirrorViewModel : DFPageViewModelBase
    {
        #region 初始化数据

        /// <summary>
        /// Option list for the image format; Star casts the selected entry's Value to byte for
        /// para.format. The setter raises no change notification, so the view sees item changes
        /// made through the ObservableCollection but not a replaced collection.
        /// </summary>
        private ObservableCollection<Code> _e01TypeData = null;
        /// <summary>
        /// 镜像类型数据
        /// </summary>
        public ObservableCollection<Code> E01TypeData
        {
            get { return _e01TypeData; }
            set { _e01TypeData = value; }
        }

        /// <summary>
        /// Must be non-null when Star runs: its Value is read inside the try, so a null selection
        /// ends in the catch block and an Error event instead of a started run.
        /// </summary>
        private Code _E01TypeSelectedItem = null;
        /// <summary>
        /// 选中的镜像类型
        /// </summary>
        public Code E01TypeSelectedItem
        {
            get { return _E01TypeSelectedItem; }
            set { _E01TypeSelectedItem = value;OnPropertyChanged("E01TypeSelectedItem"); }
        }

        /// <summary>
        /// Option list for compression; like E01TypeData, assigning a new collection raises no
        /// change notification.
        /// </summary>
        private ObservableCollection<Code> _e01CompressData = null;
        /// <summary>
        /// 镜像压缩类型数据
        /// </summary>
        public ObservableCollection<Code> E01CompressData
        {
            get { return _e01CompressData; }
            set { _e01CompressData = value; }
        }

        /// <summary>
        /// Star copies its Value into para.compressType; a null selection fails the same way as a
        /// null image format selection.
        /// </summary>
        private Code _E01CompressSelectedItem = null;
        /// <summary>
        /// 选中的镜像压缩类型
        /// </summary>
        public Code E01CompressSelectedItem
        {
            get { return _E01CompressSelectedItem; }
            set { _E01CompressSelectedItem = value; OnPropertyChanged("E01CompressSelectedItem"); }
        }

        #endregion

        #region 界面绑定字段

        #region 镜像制作信息

        /// <summary>
        /// Star refuses to run when this is null, empty or whitespace, showing a message and
        /// returning false.
        /// </summary>
        private string _MirrorPath = null;
        /// <summary>
        /// 镜像储存路径
        /// </summary>
        public string MirrorPath
        {
            get { return _MirrorPath; }
            set { _MirrorPath = value; base.OnPropertyChanged("MirrorPath"); }
        }

        /// <summary>
        /// Starts as true and is tested first in Star, so with the defaults (this true and
        /// IsMD5Verify true) the run uses VerifyType.NONE; MD5 only takes effect after this is
        /// cleared.
        /// </summary>
        private bool _IsNoneVerify = true;
        /// <summary>
        /// 是否以原始证据根目录计算整个镜像的摘要值
        /// </summary>
        public bool IsNoneVerify
        {
            get { return _IsNoneVerify; }
            set { _IsNoneVerify = value; base.OnPropertyChanged("IsNoneVerify"); }
        }

        /// <summary>
        /// Case, evidence, examiner and description values are null until edited; Star encodes null
        /// as an empty string before passing each through LenthTo with 32, 32, 32 and 1024.
        /// </summary>
        private string _CaseNum = null;
        /// <summary>
        /// 案件编号 
        /// </summary>
        public string CaseNum
        {
            get { return _CaseNum; }
            set { _CaseNum = value; base.OnPropertyChanged("CaseNum"); }
        }

        private string _EvdienceNum = null;
        /// <summary>
        /// 设备编号（U盘，硬盘）
        /// </summary>
        public string EvdienceNum
        {
            get { return _EvdienceNum; }
            set { _EvdienceNum = value; OnPropertyChanged("EvdienceNum"); }
        }

        private string _ExaminerName = null;
        /// <summary>
        /// 检验员名称
        /// </summary>
        public string ExaminerName
        {
            get { return _ExaminerName; }
            set { _ExaminerName = value; OnPropertyChanged("ExaminerName"); }
        }

        private string _Description = null;
        /// <summary>
        /// 描述信息
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        private bool _IsMD5Verify = true;
        /// <summary>
        /// 是否计算MD5
        /// </summary>
        public bool IsMD5Verify
        {
            get { return _IsMD5Verify; }
            set { _IsMD5Verify = value; base.OnPropertyChanged("IsMD5Verify"); }
        }

        /// <summary>
        /// Consulted only when both IsNoneVerify and IsMD5Verify are false.
        /// </summary>
        private bool _IsSha1Verify = false;
        /// <summary>
        /// 是否计算SHA1
        /// </summary>
        public bool IsSha1Verify
        {
            get { return _IsSha1Verify; }
            set { _IsSha1Verify = value; OnPropertyChanged("IsSha1Verify"); }
        }

        /// <summary>
        /// Consulted only when IsNoneVerify, IsMD5Verify and IsSha1Verify are all false.
        /// </summary>
        private bool _IsSha2Verify = false;
        /// <summary>
        /// 是否计算SHA256
        /// </summary>
        public bool IsSha2Verify
        {
            get { return _IsSha2Verify; }
            set { _IsSha2Verify = value; base.OnPropertyChanged("IsSha2Verify"); }
        }


        #endregion

        #region 镜像范围

        /// <summary>
        /// When true, Star images only SelectionFileX; when false, Star takes the checked folders
        /// from the case tree whatever IsCheckedSelected holds, because the branch tests only this
        /// flag.
        /// </summary>
        private bool _IsHighlightSelected = false;
        /// <summary>
        /// 是否制作选中项镜像
        /// </summary>
        public bool IsHighlightSelected
        {
            get { return _IsHighlightSelected; }
            set { _IsHighlightSelected = value; base.OnPropertyChanged("IsHighlightSelected"); }
        }

        private bool _IsCheckedSelected = false;
        /// <summary>
        /// 是否制作勾选项镜像
        /// </summary>
        public bool IsCheckedSelected
        {
            get { return _IsCheckedSelected; }
            set { _IsCheckedSelected = value; OnPropertyChanged("IsCheckedSelected"); }
        }

        /// <summary>
        /// Node added as the sole root child when IsHighlightSelected is set; its setter raises no
        /// change notification.
        /// </summary>
        private FileX _SelectionFileX;
        /// <summary>
        /// 选中的树节点
        /// </summary>
        public FileX SelectionFileX
        {
            get { return _SelectionFileX; }
            set { _SelectionFileX = value; }
        }

        private int _CheckedCount = 0;
        /// <summary>
        /// 对树节点的Checked状态进行计数
        /// </summary>
        public int CheckedCount
        {
            get { return _CheckedCount; }
            set 
            {
                _CheckedCount = value; 
                base.OnPropertyChanged("CheckedCount");
            }
        }

        private bool _IsHighlightEnabled = true;
        /// <summary>
        /// 设置选中项镜像是否使用
        /// </summary>
        public bool IsHighlightEnabled
        {
            get { return _IsHighlightEnabled; }
            set 
            { 
                _IsHighlightEnabled = value; 
                base.OnPropertyChanged("IsHighlightEnabled"); 
            }
        }

        #endregion

        #region 镜像进度

        /// <summary>
        /// Star leaves this untouched; the completion handler sets it to 100, which matches the
        /// default ProgressMaxValue, so a finished run shows a full bar unless the maximum was
        /// changed.
        /// </summary>
        private double _ProgressValue = 0;
        /// <summary>
        /// 进度条当前值
        /// </summary>
        public double ProgressValue
        {
            get { return _ProgressValue; }
            set 
            {
                _ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private double _ProgressMaxValue = 100;
        /// <summary>
        /// 进度条最大显示值
        /// </summary>
        public double ProgressMaxValue
        {
            get { return _ProgressMaxValue; }
            set { _ProgressMaxValue = value; OnPropertyChanged("ProgressMaxValue"); }
        }

        /// <summary>
        /// Filled from Dsr.Message when a run finishes, whether it succeeded or failed.
        /// </summary>
        private string _ProgressMessage = null;
        /// <summary>
        /// 进度条提示信息
        /// </summary>
        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set { _ProgressMessage = value;base.OnPropertyChanged("ProgressMessage"); }
        }

        #endregion

        /// <summary>
        /// Replaced with a new notifier on every Star call; Stop and the completion handler both
        /// read this property, so they act on the most recent run.
        /// </summary>
        private DefaultAsynNotify _Dsr;
        /// <summary>
        /// 镜像异步通知
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set { _Dsr = value; base.OnPropertyChanged("Dsr"); }
        }

        #endregion

        #region 界面绑定方法

        #region 关闭窗体

        /// <summary>
        /// Returns whether the window may close. While a run is in flight the user is asked;
        /// answering yes queues Stop and allows closing at once without waiting for the stop to
        /// finish, answering no keeps the window open.
        /// </summary>
        public override bool CloseingWindow()
        {
            if (IsOperating)
            {
                if (DorrevexMessageBox.ShowQuestion(Language.Get("LANGKEY_ZhengZaiShengChengELuoJiWenJia_03209"),Language.Get("LANGKEY_Shi_03210"),Language.Get("LANGKEY_Fou_03211"),true))
                {
                    Stop();
                    return true;
                }
                return false;
            }
            return true;
        }

        #endregion

        #region 镜像开始
        /// <summary>
        ///  镜像开始
        /// </summary>
        /// <returns>是否开始成功</returns>
        public bool Star()
        {
            //输入有效性验证
            if (MirrorPath.IsNullOrEmptyOrWhiteSpace())
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeJingXiangLuJing_03212"),true,true);
                return false;
            }

            // Built before the try so the catch block can reuse it; its Mirror behavior is only
            // replaced by Filed on failure, and it is not raised on success.
            var arg = new DorrevexPageEventArgs();
            arg.View = View;
            arg.BehaviorType = DeviceManagerBehavior.Mirror;

            try
            {
                var para = new DDMirrorParas();

                //高亮选中镜像
                if (IsHighlightSelected)
                {
                    // Adds the one highlighted node regardless of its type or checked state.
                    para.e01FileRoot.Nodes.Add(SelectionFileX);
                }
                else//高亮未选中镜像
                {
                    // Collects every checked node from the case tree and keeps only folders;
                    // checked files are dropped here.
                    para.e01FileRoot.Nodes.AddRange(
                        Case.FileSystemTree.GetNodes(n => n.Checked == true, false).Where(
                        n => ((FileX)n).Type == FileItemType.FOLDER));
                    // Refuses a selection of 200 or more folders: 199 checked folders pass, while
                    // 200 show a message and Star returns false without starting anything.
                    if (para.e01FileRoot.Nodes.Count >= 200)
                    {
                        DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_WeiLiaoZhengQueShengChengELuoJ_03213"), true,true);
                        return false;
                    }
                }

                // Hash choice has a fixed precedence. "None" wins over everything, then MD5, SHA1
                // and SHA256. If none of the flags is set, verifyType is not assigned here.
                if (IsNoneVerify) para.verifyType = VerifyType.NONE;
                else if (IsMD5Verify) para.verifyType = VerifyType.MD5;
                else if (IsSha1Verify) para.verifyType = VerifyType.SHA1;
                else if (IsSha2Verify) para.verifyType = VerifyType.SHA2;

                para.mirrorPath = MirrorPath;
                // The save dialog proposes names ending in .e01; that suffix is handed to TrimEnd
                // with ordinal (case-sensitive) comparison requested before the path goes to
                // DDMirror.
                para.mirrorPath = para.mirrorPath.TrimEnd(".e01", StringComparison.Ordinal);

                para.forensicsType = ForensicsType.NONE;
                para.mirrorFlag = MirrorFlag.TWO;

                // A null E01TypeSelectedItem here, or a null E01CompressSelectedItem below, throws
                // and is reported through the catch block.
                para.format = (byte)E01TypeSelectedItem.Value;
                para.mirrorType = MirrorType.Mirror;
                para.caseInfo = new PEWF_CASE_INFO();
                // Case fields are encoded as UTF-16, two bytes per character, so "AB" gives 4
                // bytes before LenthTo. An empty (null) case field is encoded as an empty string.
                para.caseInfo.case_num = Encoding.Unicode.GetBytes(CaseNum ?? string.Empty).LenthTo(32);
                para.caseInfo.evdience_num = Encoding.Unicode.GetBytes(EvdienceNum ?? string.Empty).LenthTo(32);
                para.caseInfo.examiner_name = Encoding.Unicode.GetBytes(ExaminerName ?? string.Empty).LenthTo(32);
                para.caseInfo.description = Encoding.Unicode.GetBytes(Description ?? string.Empty).LenthTo(1024);
                para.compressType = E01CompressSelectedItem.Value;
               
                // A fresh notifier per run; OnCompleted is wired before DDMirror is called so the
                // callback is in place when the run begins, and IsOperating is raised before the
                // call so closing the window during the run prompts the user.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _E01MirrorAnalysisCompleted;
                IsOperating = true;
                this.Case.DDMirror(para, Dsr);

                // The screenshot log is recorded only after DDMirror has returned without
                // throwing.
                WindowShotHelper.RecordShotLog(System.Windows.Window.GetWindow(this.View), Language.Get("LANGKEY_EJingXiangJieMianSheZhi_03214"), "");

                return true;
            }
            catch (Exception ex)
            {
                arg.Error = ex;
                arg.BehaviorType = E01MirrorBehavior.Filed;
                base.Error(arg);
                return false;
            }
        }
        #endregion

        #region 停止
        /// <summary>
        /// 取消当前操作
        /// </summary>
        public bool Stop()
        {
            try
            {
                // Returns whether the work item was queued, not whether the run stopped; the stop
                // itself happens on a thread-pool thread, with the loading overlay shown around
                // Case.Stop.
                return ThreadPool.QueueUserWorkItem((o1) =>
                {
                    base.IsShowLoading = true;

                    base.LoadingContent = Language.Get("LANGKEY_ZhengZaiNuLiTingZhi_03215");

                    // Stops the run tied to whichever notifier Dsr holds at the moment the work
                    // item executes.
                    base.Case.Stop(Dsr);

                    base.IsShowLoading = false;
                });
            }
            catch (Exception ex)
            {
                // Reached only if queuing itself throws; exceptions inside the queued work are not
                // caught by this block.
                LogHelper.Error("",ex);
                var arg = new DorrevexPageEventArgs();
                arg.View = View;
                arg.Error = ex;
                arg.BehaviorType = E01MirrorBehavior.Filed;
                Error(arg);
                return false;
            }
        }
        #endregion

        #region 退出
        /// <summary>
        /// 退出当前页面
        /// </summary>
        public bool Exit()
        {
            try
            {
                var arg = new DorrevexPageEventArgs();
                arg.View = View;
                arg.BehaviorType = E01MirrorBehavior.None;

                // Raises Completed with the None behavior to leave the page; it neither checks
                // IsOperating nor stops a running job.
                Completed(arg);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("",ex);
                var arg = new DorrevexPageEventArgs();
                arg.View = View;
                arg.BehaviorType = E01MirrorBehavior.Filed;
                arg.Error = ex;
                Error(arg);
                return false;
            }
        }
        #endregion

        #region 选择镜像路径
        public RelayCommand SelectMirrorPathCommand { get; set; }
        /// <summary>
        /// Proposes a default name made of the current local time formatted as yyyyMMddHHmmss,
        /// fourteen digits, followed by .e01. MirrorPath changes only when the dialog reports
        /// success, and then takes the chosen name returned through the ref argument.
        /// </summary>
        private void _DoSelectMirrorPathCommand()
        {
            string mirror_name = null, mirror_path;
            var currTime = DateTime.Now;
            mirror_path = currTime.ToString("yyyyMMddHHmmss") + ".e01";
            if (ResourceBrowser.SaveFileDialog(ref mirror_name, mirror_path, null))
            {
                MirrorPath = mirror_name;
            }
        }
        #endregion

        #endregion

        #region 事件

        /// <summary>
        /// Completion callback set on Dsr in Star: copies the notifier's message, forces the bar to
        /// 100, maps IsSuccess to Success or Filed, and clears IsOperating before raising
        /// Completed, so a close request after this point no longer prompts.
        /// </summary>
        protected void _E01MirrorAnalysisCompleted()
        {
            ProgressMessage = this.Dsr.Message;
            ProgressValue = 100;

            var arg = new DorrevexPageEventArgs();
            arg.View = View;

            if (this.Dsr.IsSuccess)
            {
                arg.BehaviorType = E01MirrorBehavior.Success;
            }
            else
            {
                arg.BehaviorType = E01MirrorBehavior.Filed;
            }

            IsOperating = false;

            Completed(arg);
        }

        #endregion

    }
}
