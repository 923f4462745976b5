namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// Asks the disguised-extension tree to redraw; carries no data.
    /// </summary>
    public class FileSuspiciousRefreshTreeMessage
    {
    }
}
