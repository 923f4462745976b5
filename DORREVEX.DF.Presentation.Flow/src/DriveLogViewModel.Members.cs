using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.DeviceService;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class DriveLogViewModel
    {
        private IEnumerable<MFLogType> _MFLogTypeItems;
        private List<MFDeviceLog> _MFDeviceLogItems;
        private ObservableCollection<MFDeviceLog> _MFDeviceLogDisplayItems;
        private MFDeviceLog _SelectedMFDeviceLog;
        private MFLogType _SelectedMFLogType;
        private string[] _PrintAllContent;
        /// <summary>
        /// Starts at -1, one before the first index.
        /// </summary>
        private int _CurrentIndex = -1;
        /// <summary>
        /// A monospace font keeps the printed columns aligned.
        /// </summary>
        private Font printFont = new Font(FontFamily.GenericMonospace, 10);

        public DriveLogViewModel()
        {
            DeleteCommand = new RelayCommand(_DoDeleteCommand);
            ExportCommand = new RelayCommand(_DoExportCommand);
            PrintCommand = new RelayCommand(_DoPrintCommand);
            CloseCommand = new RelayCommand(_DoCloseCommand);
        }

        /// <summary>
        /// Keeps the deletions when the log window closes.
        /// </summary>
        public override bool ViewModelClosing()
        {
            // The log is saved before closing, and true is always returned so closing is never
            // blocked.
            SaveLog();
            return true;
        }
    }
}
