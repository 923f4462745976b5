/*
 * Holds the device list, the grid columns and the confirm or cancel result for the
 * device-selection dialog. Each command sets IsOk and then raises Completed with the view
 * attached. The hosting logic uses that event to close the window, and afterwards reads IsOk and
 * DevieInfoSource.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using GalaSoft.MvvmLight.Command;
using System.Windows;


using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain;
using DORREVEX.Presentation.Core;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.DeviceService;
using System.Wpf.Control;
using System.Windows.Controls;
using DORREVEX.Presentation.Core.Control;
using System.Windows.Threading;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeviceSelecterViewModel : DFPageViewModelBase
    {
        IEnumerable<DeviceInfo> _DevieInfoSource;
        /// <summary>
        /// The setter raises change notification using a literal name, so renaming the property
        /// also means changing that string.
        /// </summary>
        public IEnumerable<DeviceInfo> DevieInfoSource
        {
            get { return _DevieInfoSource; }
            set
            {
                _DevieInfoSource = value;
                base.OnPropertyChanged("DevieInfoSource");
            }
        }

        IEnumerable<IGridViewColumn> _ColumnsSource;
        public IEnumerable<IGridViewColumn> ColumnsSource
        {
            get { return _ColumnsSource; }
            set
            {
                _ColumnsSource = value;
                base.OnPropertyChanged("ColumnsSource"); 
            }
        }

        bool _IsOk;
        /// <summary>
        /// Defaults to false, so a dialog closed without either command reports no confirmation.
        /// </summary>
        public bool IsOk
        {
            get { return _IsOk; }
            set
            {
                _IsOk = value;
                base.OnPropertyChanged("IsOk");
            }
        }

        #region DoEnterCommand

        RelayCommand _EnterCommand;
        public RelayCommand EnterCommand
        {
            get { return _EnterCommand; }
            set { _EnterCommand = value; }
        }
        /// <summary>
        /// IsOk is set before Completed so the value is already in place when the window closes and
        /// Execute reads it.
        /// </summary>
        void _DoEnterCommand()
        {
            IsOk = true;

            DorrevexPageEventArgs ce = new DorrevexPageEventArgs();
            ce.View = this.View;
            base.Completed(ce);
        }

        #endregion

        #region DoCancelCommand

        RelayCommand _CancelCommand;
        public RelayCommand CancelCommand
        {
            get { return _CancelCommand; }
            set { _CancelCommand = value; }
        }
        /// <summary>
        /// Mirrors the enter path with IsOk false; no BehaviorType is set, so the completion
        /// handler only closes the window.
        /// </summary>
        void _DoCancelCommand()
        {
            IsOk = false;

            DorrevexPageEventArgs ce = new DorrevexPageEventArgs();
            ce.View = this.View;
            base.Completed(ce);
        }

        #endregion
    }
}
