/*
 * Declares an empty class with no members, so it carries no data.
 */
namespace DORREVEX.DF.Presentation.Flow
{
    public class ThumbFileAnalysisRefreshGridViewMessage
    {  
        
    }
}
