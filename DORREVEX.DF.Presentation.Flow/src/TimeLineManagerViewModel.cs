using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Adds nothing to the shared tree and multi-view base; every behaviour, including activation,
    /// comes from the base class.
    /// </summary>
    public partial class TimeLineManagerViewModel : ViewControl.TreeMulitiViewViewModelBase
    {
        #region Override

        #endregion
    }
}
