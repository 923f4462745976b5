/*
 * Registry manager view model built on TreeMulitiViewViewModelBase; it adds a Partition property
 * whose setter raises no change notification.
 */
using DORREVEX.DF.Core;
using DORREVEX.DF.Core.Service;
using DORREVEX.DF.DeviceService;
using DORREVEX.DF.Domain;
using DORREVEX.DF.FoundationService;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class RegistryManagerViewModel : TreeMulitiViewViewModelBase
    {


        public Partition Partition { get; set; }
    }
}
