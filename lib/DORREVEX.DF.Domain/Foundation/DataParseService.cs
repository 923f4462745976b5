namespace DORREVEX.DF.Core.DataParseService
{
    /// <summary>
    /// Base of the plugins that automatic forensics runs.
    /// </summary>
    public abstract class AutoForensicsPlugin
    {
    }
}
