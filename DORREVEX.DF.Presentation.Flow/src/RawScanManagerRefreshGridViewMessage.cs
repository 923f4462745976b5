/*
 * Empty message sent after a row checkbox changes, asking grids to refresh.
 */
using DORREVEX.DF.Presentation.ViewControl;

namespace DORREVEX.DF.Presentation.Flow
{
    public class RawScanManagerRefreshGridViewMessage
    {
    }
}
