/*
 * Builds and tracks the list of evidence items shown for one case. LoadCaseProfile reads the
 * devices listed in the case's CaseBaseInformation node and wraps each device's result node in a
 * MaterialInfos. It then selects the first item. Selecting an item, through this object's own
 * PropertyChanged event, calls Load on it. A static flag shared by every instance decides whether
 * a later call rebuilds a list that is already filled, and SetUpdate raises that flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using DORREVEX.DF.Domain;




namespace DORREVEX.DF.Presentation.Flow
{
    public class CaseProfileViewModel : ViewModelBase
    {
        private Case _case;
        private MaterialInfos _currentMaterial;
        private ObservableCollection<MaterialInfos> _materials;
        /// <summary>
        /// Static, so one flag serves all instances. It starts true, so the first load rebuilds the
        /// list.
        /// </summary>
        private static bool _isUpdateCaseProfile = true;

        public CaseProfileViewModel(Case @case)
        {
            _materials = new ObservableCollection<MaterialInfos>();
            _case = @case;
        }



        /// <summary>
        /// 物证信息
        /// </summary>
        public MaterialInfos CurrentMaterial
        {
            get { return _currentMaterial; }
            set
            {
                _currentMaterial = value;
                RaisePropertyChanged("CurrentMaterial");
            }
        }

        public ObservableCollection<MaterialInfos> Materials
        {
            get { return _materials; }
            set
            {
                _materials = value;
                RaisePropertyChanged("Materials");
            }
        }

        /// <summary>
        /// The list is rebuilt only when the flag is set or the list is empty, so repeat calls keep
        /// the existing MaterialInfos objects. A missing tree or a missing devices list is only
        /// logged. Any items already in the list stay and are still selected below.
        /// </summary>
        public void LoadCaseProfile()
        {
            if (null != _case && _case.ForensicsResultTree != null && _case.ForensicsResultTree.Nodes.Count > 0)
            {
                // A tree without a CaseBaseInformation node gives no devices, which is logged below.
                List<Device> devices =
                    (_case.ForensicsResultTree.Nodes.ToList()
                        .Find(p => p is CaseBaseInformation) as CaseBaseInformation)
                        ?.Devices;

                if (null == devices)
                {
                    LogHelper.Info("CaseProfileViewModel.LoadCaseProfile:取证结果设备为空！", null);
                }
                else if (_isUpdateCaseProfile || Materials.Count == 0)
                {
                    // Cleared before the rebuild, so a later call, from this or any other
                    // instance, reuses its filled list until SetUpdate is called.
                    _isUpdateCaseProfile = false;
                    Materials.Clear();
                    foreach (Device device in devices)
                    {
                        // A device with no results node yet (no forensics run) is shown by its
                        // name, through a node of its own with no results.
                        DFTreeNode node = _case.ForensicsResultTree.Nodes.FirstOrDefault(proc => proc.ID == device.ID);
                        Materials.Add(new MaterialInfos(node ?? new DFTreeNode { ID = device.ID, NodeText = device.Name }));
                    }
                }
            }
            else
            {
                LogHelper.Info("CaseProfileViewModel.LoadCaseProfile:取证结果树为空！", null);
            }

            if (Materials.Count > 0)
            {
                // Removing the handler before adding it leaves exactly one subscription, however
                // many times this method runs.
                PropertyChanged -= CaseProfileViewModel_PropertyChanged;
                PropertyChanged += CaseProfileViewModel_PropertyChanged;
                // The handler is attached first, so this assignment already triggers Load on the
                // first item. The setter raises the event even when the same item is assigned
                // again, so each call reloads it.
                CurrentMaterial = Materials[0];
            }
        }

        private void CaseProfileViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentMaterial")
            {
                if (CurrentMaterial != null)
                {
                    CurrentMaterial.Load();
                }
            }
        }

        /// <summary>
        /// Makes the next LoadCaseProfile on any instance with a filled list rebuild that list from
        /// the case tree.
        /// </summary>
        public static void SetUpdate()
        {
            _isUpdateCaseProfile = true;
        }
    }

}
