/*
 * Declares a memberless class whose instances carry no data besides their type.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class FileAccessAnalysisRefreshTreeMessage
    {
        public FileAccessAnalysisRefreshTreeMessage()
        {
        }
    }
}
