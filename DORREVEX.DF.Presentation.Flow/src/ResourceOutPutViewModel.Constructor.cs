using GalaSoft.MvvmLight.Command;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class ResourceOutPutViewModel
    {
        public ResourceOutPutViewModel(Case @case) : base(@case)
        {
            // Highlighting starts enabled.
            IsHighlightEnabled = true;
            SelectedPathCommand = new RelayCommand(_DoSelectedPathCommand);
        }
    }
}
