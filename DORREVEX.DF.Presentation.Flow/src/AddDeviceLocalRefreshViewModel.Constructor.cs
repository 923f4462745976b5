using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    public partial class AddDeviceLocalRefreshViewModel
    {
        #region public
        /// <summary>
        /// Nothing to set up beyond what the base does with the case.
        /// </summary>
        public AddDeviceLocalRefreshViewModel(Case @case) : base(@case)
        {
        }
        #endregion
    }
}
