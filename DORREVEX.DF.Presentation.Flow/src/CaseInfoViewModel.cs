/*
 * Declares a refresh message that carries no data, and a view model for the case panel whose
 * properties each store a value and then raise a change notification under their own name. The
 * panel edits these properties, then copies them onto its case when it saves.
 */
using System;
using DORREVEX.DF.Domain;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Carries no data; receiving it just makes the panel reload the global current case.
    /// </summary>
    public class CaseInfoRefreshMessage
    {

    }

    /// <summary>
    /// 案件信息视图模型
    /// </summary>
    public partial class CaseInfoViewModel : ViewModelBase
    {
        private Case _Case;
        /// <summary>
        /// The panel sets this to false on Edit, and back to true on Cancel or on a save that
        /// passes validation.
        /// </summary>
        private bool _IsReadOnly;
        private string _Name;
        private string _CensorshipPeople;
        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue, never null.
        /// </summary>
        private DateTime _CensorshipTime;
        private DateTime _IncidentTime;
        private string _WorkSpace;
        private string _Remarks;
        private bool _IsAutoSave;
        /// <summary>
        /// 案件实体类
        /// </summary>
        public Case Case
        {
            get { return _Case; }
            set
            {
                _Case = value;
                // Each notification passes the property name as a literal string, which must match
                // the property exactly, or bound controls will not refresh.
                OnPropertyChanged("Case");
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return _IsReadOnly; }
            set
            {
                _IsReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// 案件名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                // No validation happens here; empty or whitespace names are accepted and only
                // rejected when the panel saves.
                _Name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 是否自动保存
        /// </summary>
        public bool IsAutoSave
        {
            get
            {
                return _IsAutoSave;
            }

            set
            {
                _IsAutoSave = value;
                OnPropertyChanged("IsAutoSave");
            }
        }

        /// <summary>
        /// 批准人
        /// </summary>
        public string CensorshipPeople
        {
            get { return _CensorshipPeople; }
            set
            {
                _CensorshipPeople = value;
                OnPropertyChanged("CensorshipPeople");
            }
        }

        /// <summary>
        /// 批准时间
        /// </summary>
        public DateTime CensorshipTime
        {
            get { return _CensorshipTime; }
            set
            {
                _CensorshipTime = value;
                OnPropertyChanged("CensorshipTime");
            }
        }

        /// <summary>
        /// 发生时间
        /// </summary>
        public DateTime IncidentTime
        {
            get { return _IncidentTime; }
            set
            {
                // On save the panel overwrites this with the date editor's value before checking
                // the name, so a rejected save still changes it.
                _IncidentTime = value;
                OnPropertyChanged("IncidentTime");
            }
        }

        /// <summary>
        /// 工作空间
        /// </summary>
        public string WorkSpace
        {
            get { return _WorkSpace; }
            set
            {
                _WorkSpace = value;
                OnPropertyChanged("WorkSpace");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            get { return _Remarks; }
            set
            {
                _Remarks = value;
                OnPropertyChanged("Remarks");
            }
        }
    }
}
