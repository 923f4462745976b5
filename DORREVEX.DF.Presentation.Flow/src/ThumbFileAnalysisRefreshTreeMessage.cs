namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// thumbFileAnalysis专用
    /// </summary>
    public class ThumbFileAnalysisRefreshTreeMessage { }
}
