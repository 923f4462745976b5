using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveViewModelBase
    {
        private double _ProgressValue;
        private double _ProgressMaxValue = 100;
        private string _ProgressMessage;
        private string _LogMessage;
        private bool _IsStarButtonEnabled = true;
        private bool _IsPauseButtonEnabled;
        private bool _IsContinueButtonEnabled;
        private DeviceInfo _Source;
        private IEnumerable<DeviceInfo> _SourceItems;
        private DeviceInfo _Target;
        private IEnumerable<DeviceInfo> _TargetItems;
        private DefaultAsynNotify _Dsr;

        protected DriveViewModelBase()
        {
            StarCommand = new RelayCommand(_DoStarCommand);
            PauseCommand = new RelayCommand(_DoPauseCommand);
            StopCommand = new RelayCommand(_DoStopCommand);
            ContinueCommand = new RelayCommand(_DoContinueCommand);
        }

        /// <summary>
        /// The duplicator slot this screen drives, set by the host.
        /// </summary>
        public MfDriveActionType DriveActionType { get; set; }

        public MfDriveActionType GetDriveActionType()
        {
            return DriveActionType;
        }

        /// <summary>
        /// The selected disk, or the disk of the selected partition.
        /// </summary>
        protected Device _GetDisk()
        {
            return Source.Data is Partition ? ((Partition)Source.Data).Parent : (Device)Source.Data;
        }

        /// <summary>
        /// Lists the disks of the case's machine and the duplicator's slot as sources and targets; the first of each is chosen.
        /// </summary>
        public override void Reset()
        {
            SourceItems = TargetItems = DeviceInfo.Convert(Case.GetAllDevice().Concat(MFDeviceManager.GetDisks()));
            Source = SourceItems.First();
            Target = TargetItems.First();
        }
    }
}
