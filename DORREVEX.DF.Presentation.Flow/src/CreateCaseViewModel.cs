/*
 * Acts as the view model for a case-creation page. It holds the form values a view binds to,
 * checks them, builds a new Case in GlobalView.CurrentCase, and reports the chosen action to the
 * page flow through Completed or Error. The Create and Next actions share the same validation and
 * creation step in _DoCreate and differ only in the CreateCaseBehavior they report, while Cancel
 * reports without checking anything. Picking a workspace folder also stores it in the app
 * settings, and a helper turns one column of a DataSet table into a list of case-type strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.SystemConfig;
using System.Windows;
using System.Wpf.Control;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl.ViewModel;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.Core.Service.BcpReport;
using DORREVEX.XDD.Control;
namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CreateCaseViewModel : DFPageViewModelBase
    {
        /// <summary>
        /// 窗口1
        /// </summary>
        #region 窗口1

        #region 属性

        private ObservableCollection<string> _obsCaseTypes;
        /// <summary>
        /// 案件类型集合
        /// </summary>
        public ObservableCollection<string> ObsCaseTypes
        {
            // Replacing the whole collection raises the change notification, so a bound list picks
            // up the new set of case types.
            get { return _obsCaseTypes; }
            set
            {
                _obsCaseTypes = value;
                this.OnPropertyChanged("ObsCaseTypes");
            }
        }

        private string _selectCaseType;
        /// <summary>
        /// 选择案件类型
        /// </summary>
        public string SelectCaseType
        {
            get { return _selectCaseType; }
            set { _selectCaseType = value; OnPropertyChanged("SelectCaseType"); }
        }

        private string _CaseName;
        /// <summary>
        /// 案件名称
        /// </summary>
        public string CaseName
        {
            get { return _CaseName; }
            set { _CaseName = value; OnPropertyChanged("CaseName"); }
        }

        private string _CensorshipPeople;
        /// <summary>
        /// 审核人
        /// </summary>
        public string CensorshipPeople
        {
            get { return _CensorshipPeople; }
            set
            {
                _CensorshipPeople = value;
                this.OnPropertyChanged("CensorshipPeople");
            }
        }

        private DateTime _CensorshipTime;
        /// <summary>
        /// 审核时间
        /// </summary>
        public DateTime CensorshipTime
        {
            get { return _CensorshipTime; }
            set
            {
                _CensorshipTime = value;
                this.OnPropertyChanged("CensorshipTime");
            }
        }

        private string _Remarks;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                _Remarks = value;
                this.OnPropertyChanged("Remarks");
            }
        }

        private string _WorkSpace;
        /// <summary>
        /// 工作路径
        /// </summary>
        public string WorkSpace
        {
            get { return _WorkSpace; }
            set { _WorkSpace = value; this.OnPropertyChanged("WorkSpace"); }
        }

        private bool _IsAutoSave;
        /// <summary>
        /// 自动保存
        /// </summary>
        public bool IsAutoSave
        {
            get { return _IsAutoSave; }
            set { _IsAutoSave = value; this.OnPropertyChanged("IsAutoSave"); }
        }

        private DateTime _IncidentTime;
        /// <summary>
        /// 发案时间
        /// </summary>
        public DateTime IncidentTime
        {
            get { return _IncidentTime; }
            set { _IncidentTime = value; }
        }

        #endregion

        #region 命令

        #region 创建

        private RelayCommand _CreateCommand;
        /// <summary>
        /// 创建命令
        /// </summary>
        public RelayCommand CreateCommand
        {
            get { return _CreateCommand; }
            set { _CreateCommand = value; }
        }

        /// <summary>
        /// Builds the event args around the current View and runs _DoCreate. If validation fails,
        /// it returns quietly because the message was already shown. On success it tags the args
        /// with Create and raises Completed.
        /// </summary>
        private void _DoCreateCommand()
        {
            DorrevexPageEventArgs ep = null;
            if (true)
            {
                ep = new DorrevexPageEventArgs();
                ep.View = this.View;
            }
            try
            {
                if (_DoCreate())
                {
                    ep.BehaviorType = (Enum)(CreateCaseBehavior.Create);
                }
                else
                {
                    // A validation failure raises neither Completed nor Error, so the page stays
                    // open for the user to correct the input.
                    return;
                }
                this.Completed(ep);
            }
            catch (Exception ex)
            {
                // An exception from building the case or logging the screenshot is attached to the
                // same args and sent through Error instead of Completed.
                ep.Error = ex;
                this.Error(ep);
            }
        }
        /// <summary>
        /// 创建
        /// </summary>
        private bool _DoCreate()
        {
            // The checks run in this order: name present, name free of illegal characters,
            // workspace present, then the time rule. The first one that fails shows its localized
            // message and returns false.
            if (String.IsNullOrWhiteSpace(CaseName))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingShuRuAnLiMing_02983"), true, true);
                return false;
            }
            // For example, a name of "A/B" fails here at the '/' character.
            if (!IsValidFileName(CaseName))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_AnJianMingBuHeFaBuNengBaoHanZi_02984"), true, true);
                return false;
            }
            else if (String.IsNullOrWhiteSpace(WorkSpace))
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_QingXuanZeAnLiLuJing_02985"), true, true);
                return false;
            }

            // Equal times pass this check. For example, a censorship time of 10:00 against an
            // incident time of 11:00 on the same day is rejected. Two unset DateTime values are
            // both MinValue, so they pass.
            if (CensorshipTime < IncidentTime)
            {
                DorrevexMessageBox.ShowInfo(Language.Get("LANGKEY_SongJianShiJianBuNengXiaoYuAnF_02986"), true, true);
                return false;
            }

            //创建案件模型并赋予属性值
            GlobalView.CurrentCase = new Case();
            // GlobalView.CurrentCase has just been replaced by a fresh Case, and every form value
            // is copied onto it before Create is called.
            GlobalView.CurrentCase.Name = CaseName;
            GlobalView.CurrentCase.CaseType = SelectCaseType;
            GlobalView.CurrentCase.WorkSpace = WorkSpace;
            GlobalView.CurrentCase.CensorshipPeople = CensorshipPeople;
            GlobalView.CurrentCase.CensorshipTime = CensorshipTime;
            GlobalView.CurrentCase.Remarks = Remarks;
            GlobalView.CurrentCase.IncidentTime = IncidentTime;
            GlobalView.CurrentCase.IsAutoSave = IsAutoSave;
            // Any exception thrown here propagates to the catch block in the calling command
            // method.
            GlobalView.CurrentCase.Create();
            //保存截图
            Window OwnerWindow = Window.GetWindow(this.View);
            // Window.GetWindow finds the window that hosts the view, and that window's screenshot
            // is logged under the new case's CaseTempPath.
            WindowShotHelper.RecordShotLog(OwnerWindow, Language.Get("LANGKEY_ChuangJianAnLiJieMianSheZhi_02987"), GlobalView.CurrentCase.CaseTempPath);
            return true;
        }
        #endregion

        #region 验证文件夹名称是否合法
        /// <summary>
        /// 验证文件夹名称是否合法
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private bool IsValidFileName(string fileName)
        {
            // Null or empty input is rejected here. A whitespace-only name would pass this method,
            // but _DoCreate already rejects it before calling.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            // 非法字符列表
            string illegalChars = "\\/:*?\"<>|";

            // 检测文件夹名称是否包含非法字符
            foreach (char c in illegalChars)
            {
                // Each illegal character is tested separately, and the first one found makes the
                // name invalid.
                if (fileName.Contains(c.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 保存并进入下一步

        private RelayCommand _NextCommand;
        /// <summary>
        /// 下一步命令
        /// </summary>
        public RelayCommand NextCommand
        {
            get { return _NextCommand; }
            set { _NextCommand = value; }
        }

        /// <summary>
        /// Runs the same validation and creation as the Create command but reports Next, so the
        /// page flow can tell a save-and-continue apart from a plain create.
        /// </summary>
        private void _DoNextCommand()
        {
            DorrevexPageEventArgs ep = null;
            if (true)
            {
                ep = new DorrevexPageEventArgs();
                ep.View = this.View;
            }

            try
            {
                if (_DoCreate())
                {
                    ep.BehaviorType = (Enum)(CreateCaseBehavior.Next);
                }
                else
                {
                    return;
                }
                this.Completed(ep);
            }
            catch (Exception ex)
            {
                ep.Error = ex;
                this.Error(ep);
            }
        }

        #endregion

        #region 选择工作路径

        private RelayCommand _SelectWorkSpaceCommand;
        /// <summary>
        /// 选择工作路径命令
        /// </summary>
        public RelayCommand SelectWorkSpaceCommand
        {
            get { return _SelectWorkSpaceCommand; }
            set { _SelectWorkSpaceCommand = value; }
        }

        private void _DoSelectWorkSpaceCommand()
        {
            string sPath = null;
            // The dialog returns false when the user cancels, and in that case WorkSpace and the
            // settings are left unchanged.
            if (ResourceBrowser.OpenDirectoryDialog(out sPath))
            {
                WorkSpace = sPath;
                //保存默认案件工作路径的配置
                SystemConfigHelper.Config.Appsetting.First(s => s.Key == "caseworkspeace").Value = sPath;
                // The chosen folder was just written to the "caseworkspeace" app setting, found
                // with First, which throws InvalidOperationException if that key is missing. Save
                // then writes the configuration out.
                SystemConfigHelper.Save();
            }
        }

        #endregion

        #region 取消

        private RelayCommand _CancelCommand;
        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand CancelCommand
        {
            get { return _CancelCommand; }
            set { _CancelCommand = value; }
        }

        /// <summary>
        /// Performs no validation and creates no case. It only reports Cancel to the page flow
        /// through Completed.
        /// </summary>
        private void _DoCancelCommand()
        {
            DorrevexPageEventArgs ep = null;
            if (true)
            {
                ep = new DorrevexPageEventArgs();
                ep.View = this.View;
                ep.BehaviorType = (Enum)(CreateCaseBehavior.Cancel);
            }

            this.Completed(ep);
        }
        #endregion

        #endregion
        #endregion
        #region 获取案件类型集合
        /// <summary>
        /// 案件类型数据转化(由DataSet转换为案件类型集合)
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetCaseTypeConvertByDataSet(DataSet dataSet, string tableName, string viewName)
        {
            // Returns an empty list when the DataSet is null, its Tables collection is null, or
            // the named table is absent.
            List<string> viewLists = new List<string>();

            DataView dataViews = null;

            if ((dataSet != null) && (dataSet.Tables != null) && (dataSet.Tables.Contains(tableName)))
                dataViews = dataSet.Tables[tableName].DefaultView;


            if (dataViews != null)
            {
                // Rows are read through the table's DefaultView, so that view's sort and row
                // filter decide which values appear and in what order.
                foreach (DataRowView dataRowView in dataViews)
                {
                    // Field<string> turns a database null into null, and ?? replaces it with "".
                    // For example, rows "A", null and "B" give the list ["A", "", "B"]. A missing
                    // column or a non-string column makes Field throw.
                    viewLists.Add(dataRowView.Row.Field<string>(viewName) ?? "");
                }
            }

            return viewLists;
        }
        #endregion
        /// <summary>
        /// 窗口2
        /// </summary>
        #region 窗口2
        #region 属性
        private bool _IsReadOnely;
        /// <summary>
        ///只读
        /// </summary>
        public bool IsReadOnely
        {
            // Raises a change notification so bound controls can switch between editable and
            // read-only.
            get { return _IsReadOnely; }
            set { _IsReadOnely = value; this.OnPropertyChanged("IsReadOnely"); }
        }
        #endregion
        #endregion
    }
}
