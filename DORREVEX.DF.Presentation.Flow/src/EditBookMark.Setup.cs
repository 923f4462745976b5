using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class EditBookMark
    {
        /// <summary>
        /// Nothing to set up before the view's parts are built.
        /// </summary>
        private static void PrepareView(UserControl view)
        {
        }
    }

    public partial class EditBookMarkViewModel
    {
        public EditBookMarkViewModel(Case @case) : base(@case)
        {
            EnterCommand = new RelayCommand(_DoEnterCommand);
            CancelCommand = new RelayCommand(_DoCancelCommand);
        }
    }
}
