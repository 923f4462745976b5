namespace DORREVEX.DF.Presentation.Flow.Analyse
{
    /// <summary>
    /// View model of the WeChat authorization panel.
    /// </summary>
    public class WeChatAuthViewModel
    {
    }
}
