/*
 * Runs a hash check of a device's disk and drives the start, continue and pause buttons around it.
 * The start command calls Verify, then Execute. Execute creates a fresh notifier, Dsr, hooks
 * progress and completion handlers to it, and passes an MFVerify request with the chosen hash type
 * to MFDeviceManager.Verify. When Dsr signals completion, _ProgressCompleted resets the buttons
 * and raises Completed with Success or Failure, depending on Dsr.IsSuccess.
 */
using System;
using DORREVEX.DF.DeviceService;
using System.Wpf.Control;
using System.Threading;
using DORREVEX.DF.ExternalCore.Util;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public abstract partial class DriveCheckViewModel : DriveViewModelBase
    {
        /// <summary>
        /// The three hash flags are independent, so setting one leaves the others as they are, and
        /// Execute decides between them by precedence.
        /// </summary>
        public bool IsMD5Verify
        {
            get { return _IsMD5Verify; }
            set
            {
                _IsMD5Verify = value;
                OnPropertyChanged("IsMD5Verify");
            }
        }

        public bool IsSha1Verify
        {
            get { return _IsSha1Verify; }
            set
            {
                _IsSha1Verify = value;
                OnPropertyChanged("IsSha1Verify");
            }
        }

        public bool IsSha2Verify
        {
            get { return _IsSha2Verify; }
            set
            {
                _IsSha2Verify = value;
                OnPropertyChanged("IsSha2Verify");
            }
        }

        /// <summary>
        /// 首次启动
        /// </summary>
        protected override void _DoStarCommand()
        {
            // The buttons change and Begin is raised only when both Verify and Execute return
            // true, so a failure here leaves the UI unchanged.
            if (Verify())
            {
                bool f = Execute();
                if (f)
                {
                    IsStarButtonEnabled = false;
                    IsContinueButtonEnabled = false;
                    IsPauseButtonEnabled = true;
                    var args = new DorrevexPageEventArgs();
                    args.View = this.View;
                    args.BehaviorType = DriveCheckBehavior.Begin;
                    this.Begin(args);
                }
            }
        }

        /// <summary>
        /// 进度条执行完毕
        /// </summary>
        protected override void _ProgressCompleted()
        {
            // Buttons go back to their idle state whatever the outcome.
            IsStarButtonEnabled = true;
            IsContinueButtonEnabled = true;
            IsPauseButtonEnabled = false;
            var args = new DorrevexPageEventArgs();
            args.View = this.View;
            // Only success sets the message and 100 percent, then waits one second before raising
            // Completed. Failure leaves the progress fields untouched.
            if (Dsr.IsSuccess)
            {
                ProgressMessage = Dsr.Message;
                ProgressValue = 100;
                System.Threading.Thread.Sleep(1000);
                args.BehaviorType = DriveCheckBehavior.Success;
                this.Completed(args);
            }
            else
            {
                args.BehaviorType = DriveCheckBehavior.Failure;
                base.Completed(args);
            }
        }

        public override bool Execute()
        {
            try
            {
                // Each run gets a new notifier, so handlers from earlier runs are not attached to
                // it.
                Dsr = new DefaultAsynNotify();
                Dsr.OnCompleted = _ProgressCompleted;
                Dsr.OnAdvance += _ProgressAdvance;
                MFVerify verify = new MFVerify();
                (Source.Data as Device).Checked = true;
                verify.SourceDisk = (Disk)_GetDisk();
                if (IsMD5Verify)
                {
                    verify.VerifyType = VerifyType.MD5;
                }
                else if (IsSha1Verify)
                {
                    // MD5 takes precedence when more than one flag is set, then SHA-1.
                    verify.VerifyType = VerifyType.SHA1;
                }
                else if (IsSha2Verify)
                {
                    verify.VerifyType = VerifyType.SHA2;
                }
                else
                {
                    // With no flag set, the request still goes out with VerifyType.None.
                    verify.VerifyType = VerifyType.None;
                }

                MFDeviceManager.Verify(verify, Dsr);
                // True means only that the request was handed off, and the outcome arrives later
                // through Dsr.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception above is reported through Error. Returning false stops
                // _DoStarCommand from switching buttons or raising Begin.
                DorrevexPageEventArgs args = new DorrevexPageEventArgs();
                args.View = this.View;
                args.Error = ex;
                this.Error(args);
                return false;
            }
        }
    }
}
