using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class SystemSetViewModel
    {
        private ObservableCollection<SystemSetItem> _Items;

        /// <summary>
        /// One item per settings page, each with its view model loaded from system.config.
        /// </summary>
        public SystemSetViewModel()
        {
            var basic = new SystemSetBasicViewModel();
            basic.Load(SystemConfigHelper.Config);
            // The clone is taken after Load, so Default holds the values read from the config.
            basic.Default = (SystemSetBasicViewModel)basic.Clone();
            _Items = new ObservableCollection<SystemSetItem>
            {
                new SystemSetItem { Label = "基本设置", SetType = SystemSetItemType.Basic, ViewModel = basic }
            };
            RestoreCommand = new RelayCommand(_DoRestoreCommand);
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }
    }
}
