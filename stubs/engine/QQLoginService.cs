// Stands in for the QQ login service: login is not available here, so no QR code is ever given.
using System;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public class QQLoginService
    {
        public static QQLoginService Instance { get; } = new QQLoginService();

        /// <summary>
        /// Returns false: login is unavailable and pictureCallback is not called.
        /// </summary>
        public bool LoginByQRCode(Action<byte[]> pictureCallback, object page)
        {
            return false;
        }

        public void Release()
        {
        }
    }
}
