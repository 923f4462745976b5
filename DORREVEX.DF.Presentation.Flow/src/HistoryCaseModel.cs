/*
 * Builds one row of a case history list from a Case. The constructor copies the case path and name
 * and stamps both times with the current moment. UpdateMaterialInfo later refills the material
 * rows and their count from the case's result tree. The data-contract members, Materials included,
 * are what serialization carries, while the Display attributes give each list column its width,
 * language key and order. The two command properties raise change notifications, so a bound view
 * picks up commands assigned after construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using System.Windows.Input;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    [Serializable]
    [DataContract]
    public class HistoryCaseModel : ViewModelBase
    {
        private List<HistoryMaterialModel> _materials;
        private Int32 _materialNumber;
        private ICommand _deleteCaseCommand;
        private ICommand _openLocalCaseCommand;

        public HistoryCaseModel(Case @case)
        {
            _materials = new List<HistoryMaterialModel>();
            // Icon comes from the "FileIcon" configuration entry, so every case row gets the same
            // icon regardless of the case.
            Icon = SystemConfigHelper.Config["FileIcon"];

            CasePath = @case.CasePath;
            // CreateTime and LastTime both take the moment of construction, not a time read from
            // the case.
            CreateTime = DateTime.Now;

            LastTime = DateTime.Now;
            CaseName = @case.Name;
        }

        /// <summary>
        /// 删除案件命令
        /// </summary>
        public ICommand DeleteCaseCommand
        {
            set 
            {
                _deleteCaseCommand = value;
                RaisePropertyChanged(() => DeleteCaseCommand);
            }
            get
            {
                return _deleteCaseCommand;                
            }
        }

        public ICommand OpenLocalCaseCommand
        {
            set
            {
                _openLocalCaseCommand = value;
                RaisePropertyChanged(() => OpenLocalCaseCommand);
            }
            get
            {
                return _openLocalCaseCommand;
            }
        }

        public String Icon { get; set; }

        [DataMember(Name="CasePath")]
        public String CasePath { get; set; }

        [DataMember(Name = "CaseName"), Display(Width = 420, Text = "LANGKEY_AnJianMingCheng_1", ColumnIndex = 1)]
        public String CaseName { get; set; }

        [DataMember(Name = "MaterialNumber"), Display(Width = 220, Text = "LANGKEY_JianCaiShuLiang_1", ColumnIndex = 2)]
        public Int32 MaterialNumber 
        { 
            get 
            { 
                return _materialNumber; 
            } 
            set 
            { 
                _materialNumber = value;
                RaisePropertyChanged(() => MaterialNumber);
            } 
        }

        [DataMember(Name = "CreateTime"), Display(Width = 220, Text = "LANGKEY_ChuangJianShiJian_1", ColumnIndex =3)]
        public DateTime CreateTime { get; set; }

        [DataMember(Name = "LastTime"), Display(Width = 220, Text = "LANGKEY_ZuiHouDaKaiShiJian_1", ColumnIndex = 4)]
        public DateTime LastTime { get; set; }

        public Nullable<Boolean> Checked { get; set; }

        [DataMember(Name = "Materials")]
        public List<HistoryMaterialModel> Materials 
        { 
            get 
            { 
                return _materials; 
            }
            set 
            {
                _materials = value;
                RaisePropertyChanged(() => Materials);
            }
        }

        /// <summary>
        /// 更新案件的检材信息
        /// </summary>
        /// <param name="case">要更新的案件</param>
        public void UpdateMaterialInfo(Case @case)
        {
            // devices stays null when the case, its result tree or a CaseBaseInformation child is
            // missing, and in that case the existing Materials and MaterialNumber are left as they
            // were.
            List<Device> devices = null;

            if (@case != null)
            {
                if (@case.ForensicsResultTree != null)
                    devices = GetDeviceInfos(@case.ForensicsResultTree);
            }

            if (devices != null)
            {
                // Clearing first makes a repeated call replace the rows instead of appending to
                // them; an empty device list clears the rows and sets MaterialNumber to 0.
                Materials.Clear();

                foreach (Device device in devices)
                {
                    var model = new HistoryMaterialModel(device);
                    this.Materials.Add(model);
                }

                // The count follows the device list, so three devices give 3, and the
                // MaterialNumber setter raises its change notification.
                this.MaterialNumber = devices.Count;
            }
        }

        /// <summary>
        /// 获取案件检材信息列表
        /// </summary>
        private List<Device> GetDeviceInfos(DFTreeNode resultTree)
        {
            // Only the root's direct children are searched, and the first CaseBaseInformation node
            // found supplies the returned Devices list.
            foreach (DFTreeNode node in resultTree.Nodes)
            {
                var deviceParentNode = node as CaseBaseInformation;
                if (deviceParentNode != null)
                    return deviceParentNode.Devices;
            }

            return null;
        }
    }
}
