/*
 * Carries no data; BookMarkReport reacts to its arrival by setting IsBookMarkChanged.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class BookMarkManagerRefreshGridViewMessage
    {
    }
}
