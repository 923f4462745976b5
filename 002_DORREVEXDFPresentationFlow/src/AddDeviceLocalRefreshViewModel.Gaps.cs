using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDeviceLocalRefreshViewModel
    {
        public AddDeviceLocalRefreshViewModel(Case @case) : base(@case)
        {
        }
    }
}
