/*
 * Sets up the device-imaging view model: the constructor builds its commands, fills the E01 format
 * and compression choice lists and picks defaults, and Reset starts device listing off the UI
 * thread. The two static factories return a fresh collection on each call, so each list owns its
 * own items.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;
using Code = DORREVEX.DF.Domain.CommonEnum.Code;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DeviceManagerViewModel
    {
        public DeviceManagerViewModel(Case @case)
            : base(@case)
        {
            log_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mirror_log.log");
            MirrorCommand = new RelayCommand(() => _DoMirrorCommand());
            StopCommand = new RelayCommand(_DoStopCommand);
            DataClearCommand = new RelayCommand(_DoDataClearCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
            SelectMirrorPathCommand = new RelayCommand(_DoSelectMirrorPathCommand);
            E01TypeData = E01Formats();
            // Index 0 always exists because E01Formats returns two entries, so the default is the
            // first one listed.
            E01TypeSelectedItem = E01TypeData[0];
            E01CompressData = Compressions();
            E01CompressSelectedItem = E01CompressData[0];
            // Calling Compressions again gives the AFF list its own collection, so the E01 and AFF
            // lists never share one collection.
            AFFCompressData = Compressions();
            AFFCompressSelectedItem = AFFCompressData[0];
            IsDDMirror = true;
            IsMD5Verify = true;
        }

        /// <summary>
        /// Lists the devices to image (set CurrentFileX and View first).
        /// </summary>
        public override void Reset()
        {
            // The flag is raised before queuing, so the loading state is already set when
            // _LoadDevices starts on a thread-pool thread.
            IsShowLoading = true;
            ThreadPool.QueueUserWorkItem(_LoadDevices);
        }

        /// <summary>
        /// E01 formats (libewf format codes).
        /// </summary>
        internal static ObservableCollection<Code> E01Formats()
        {
            return new ObservableCollection<Code> { new Code { Name = "EnCase 6", Value = 0x06 }, new Code { Name = "EnCase 5", Value = 0x05 } };
        }

        /// <summary>
        /// Compression levels (libewf codes).
        /// </summary>
        internal static ObservableCollection<Code> Compressions()
        {
            return new ObservableCollection<Code> { new Code { Name = "None", Value = 0 }, new Code { Name = "Fast", Value = 1 }, new Code { Name = "Best", Value = 2 } };
        }
    }
}
