/*
 * Message with no payload, so receivers react to its type alone.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class ResourceManagerRefreshTreeMessage
    {
    }
}
