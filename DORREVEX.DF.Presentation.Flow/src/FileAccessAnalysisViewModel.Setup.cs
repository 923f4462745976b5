using System;
using DORREVEX.DF.Domain;
using GalaSoft.MvvmLight.Command;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class FileAccessAnalysisViewModel
    {
        private string _SelectPath;

        private DefaultAsynNotify _Dsr;

        private RelayCommand _SelectPath_Command;

        public FileAccessAnalysisViewModel(Case @case)
            : base(@case)
        {
            // Only the path command is created here. The case goes to the base.
            SelectPathCommand = new RelayCommand(_DoSelectPathCommand);
        }
    }
}
