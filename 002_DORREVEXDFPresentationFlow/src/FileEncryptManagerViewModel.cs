using GalaSoft.MvvmLight;
using System.Utility;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileEncryptManagerViewModel : TreeMulitiViewViewModelBase
    {
        public override void OnActivate()
        {
            // Rebinds on every activation, so the panel picks up the case's current encrypted
            // files; assumes Case is set beforehand.
            MultiViewItemsSource = Case.EncryptFiles;
        }
    }
}
