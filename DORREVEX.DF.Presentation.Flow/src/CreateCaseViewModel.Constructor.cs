using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class CreateCaseViewModel
    {
        #region 窗口1
        /// <summary>
        /// Starts in the case workspace that was chosen last.
        /// </summary>
        public CreateCaseViewModel()
        {
            ObsCaseTypes = new ObservableCollection<string>();
            // This key must match the one the chosen workspace is saved under, spelling included.
            WorkSpace = SystemConfigHelper.Config["caseworkspeace"];
            CreateCommand = new RelayCommand(_DoCreateCommand);
            NextCommand = new RelayCommand(_DoNextCommand);
            SelectWorkSpaceCommand = new RelayCommand(_DoSelectWorkSpaceCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }
        #endregion
    }
}
