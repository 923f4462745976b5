/*
 * Enumerates QQ login methods and the Cancle, Success and Refresh results of VCStatu.
 */
namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public enum QQLoginType
    {
        Pwd = 0,
        QRCode = 1,
        RememberPWD = 2,
    }

    public enum VCStatu
    {
        Cancle = 0,
        Success = 1,
        Refresh = 2,
    }
}
