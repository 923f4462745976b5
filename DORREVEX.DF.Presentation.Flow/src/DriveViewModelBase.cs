/*
 * View model base for a page that drives a device run: it exposes progress values, log text,
 * source and target device lists and selections, and button enable flags as bindable properties.
 * Pause, stop and continue each pass the shared Dsr object to MFDeviceManager, then raise the
 * matching page event carrying this View. Any exception in those steps is caught and raised
 * through Error with the exception attached instead. Start does nothing here and is left for
 * derived classes to override. _ProgressAdvance copies Dsr's percent and message into the progress
 * or log properties, so Dsr must be assigned before any command or progress call runs.
 */
using System;
using System.Collections.Generic;
using System.Wpf.Control;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Utility;
using DORREVEX.Presentation.Core;

namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveViewModelBase:DFPageViewModelBase
    {
        /// <summary>
        /// Every setter in this class stores the value and raises PropertyChanged with a literal
        /// property name, even when the value is unchanged; renaming a property without changing
        /// that string leaves bindings showing stale values.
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

        public double ProgressMaxValue
        {
            get { return _ProgressMaxValue; }
            set
            {
                _ProgressMaxValue = value;
                OnPropertyChanged("ProgressMaxValue");
            }
        }

        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set
            {
                _ProgressMessage = value;
                OnPropertyChanged("ProgressMessage");
            }
        }

        public string LogMessage
        {
            get { return _LogMessage; }
            set
            {
                _LogMessage = value;
                OnPropertyChanged("LogMessage");
            }
        }

        public bool IsStarButtonEnabled
        {
            get {  return _IsStarButtonEnabled; }
            set
            {
                _IsStarButtonEnabled = value;
                OnPropertyChanged("IsStarButtonEnabled");
            }
        }

        public bool IsPauseButtonEnabled
        {
            get { return _IsPauseButtonEnabled; }
            set
            {
                _IsPauseButtonEnabled = value;
                OnPropertyChanged("IsPauseButtonEnabled");
            }
        }

        public bool IsContinueButtonEnabled
        {
            get { return _IsContinueButtonEnabled; }
            set
            {
                _IsContinueButtonEnabled = value;
                OnPropertyChanged("IsContinueButtonEnabled");
            }
        }

        public DeviceInfo Source
        {
            get { return _Source; }
            set
            {
                _Source = value;
                OnPropertyChanged("Source");
            }
        }

        public IEnumerable<DeviceInfo> SourceItems
        {
            get { return _SourceItems; }
            set
            {
                _SourceItems = value;
                OnPropertyChanged("SourceItems");
            }
        }

        public DeviceInfo Target
        {
            get { return _Target; }
            set
            {
                _Target = value;
                OnPropertyChanged("Target");
            }
        }

        public IEnumerable<DeviceInfo> TargetItems
        {
            get { return _TargetItems; }
            set
            {
                _TargetItems = value;
                OnPropertyChanged("TargetItems");
            }
        }

        /// <summary>
        /// Dsr is the one state object passed to every MFDeviceManager call and read by
        /// _ProgressAdvance; replacing it mid-run makes later pause, stop and continue calls act on
        /// the new object.
        /// </summary>
        public DefaultAsynNotify Dsr
        {
            get { return _Dsr; }
            set
            {
                _Dsr = value;
                OnPropertyChanged("Dsr");
            }
        }

        public RelayCommand StarCommand { get; set; }
        /// <summary>
        /// default implement.
        /// </summary>
        protected virtual void _DoStarCommand() { }

        public RelayCommand PauseCommand { get; set; }

        /// <summary>
        /// MFDeviceManager.Parse runs first; if it throws, Pause is not raised, the button flags
        /// keep their old values, and the exception goes out through Error with the same View.
        /// </summary>
        protected virtual void _DoPauseCommand()
        {
            try
            {
                MFDeviceManager.Parse(Dsr);

                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                Pause(args);
                // After a successful pause only continue is enabled; _DoContinueCommand sets the
                // opposite pair, so the two flags stay opposite as long as only these methods
                // change them.
                IsContinueButtonEnabled = true;
                IsPauseButtonEnabled = false;
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = ex;
                Error(args);
            }
        }

        public RelayCommand StopCommand { get; set; }

        /// <summary>
        /// Unlike pause and continue, a stop changes none of the button flags, so they keep
        /// whatever values they had before the stop.
        /// </summary>
        protected virtual void _DoStopCommand()
        {
            try
            {
                MFDeviceManager.Stop(Dsr);

                DorrevexPageEventArgs eargs = new DorrevexPageEventArgs();
                eargs.View = this.View;
                Stop(eargs);
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = ex;
                Error(args);
            }
        }

        public RelayCommand ContinueCommand { get; set; }

        protected virtual void _DoContinueCommand()
        {
            try
            {
                MFDeviceManager.ContinueRun(Dsr);

                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                Continue(args);
                IsContinueButtonEnabled = false;
                IsPauseButtonEnabled = true;
            }
            catch (Exception ex)
            {
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = ex;
                Error(args);
            }
        }

        /// <summary>
        /// default implement.
        /// </summary>
        public virtual void _ProgressAdvance(double work, string message)
        {
            // The bar value comes from Dsr.Percent, not from the work argument; a null Dsr throws
            // here. For example, Percent 40 with message "Copying" sets ProgressValue to 40 and
            // ProgressMessage to Dsr's current message.
            ProgressValue = Dsr.Percent;
            if (!message.ToSafeString().StartsWith("#"))
                ProgressMessage = Dsr.Message;
            else
            {
                // A message that starts with "#" goes to the log instead of the progress line, marker
                // and all: DriveProgressLogMessageConverter appends only marked text and drops the
                // marker. The text is read from Dsr, not from the message argument, which only
                // decides the target.
                LogMessage = Dsr.Message;
            }

        }
    }
}
