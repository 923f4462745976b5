/*
 * Carries no data; BookMarkReport handles it exactly like the grid refresh message.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class BookMarkManagerRefreshTreeMessage
    {
    }
}
