/*
 * Empty message; RawScanManager redraws its tree whenever it receives one.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class RawScanManagerRefreshTreeMessage
    {
    }
}
