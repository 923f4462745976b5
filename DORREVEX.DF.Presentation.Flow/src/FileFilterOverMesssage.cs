namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>
    /// 文件筛选器设置完成通知消息
    /// </summary>
    public class FileFilterOverMesssage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
    }
}
