using DORREVEX.DF.Presentation.ViewControl;
using DORREVEX.XDD.Control;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Holds the column and item sources of the grid.
    /// </summary>
    public partial class RawScanManagerViewModel : TreeMulitiViewViewModelBase
    {
    }
}
