/*
 * Static relay that passes a login type and a path to one registered callback.
 */
using GalaSoft.MvvmLight.Command;
using System;

namespace DORREVEX.DF.Presentation.Flow.Tools.QQAuth
{
    public class OpenQQLoginWindowMessage
    {
        private static Action<QQLoginType, string> _callback;

        public static void Register(Action<QQLoginType, string> callback)
        {
            // Each call replaces the earlier callback, so only the latest registrant is notified.
            _callback = callback;
        }

        public static void Send(QQLoginType type, string path)
        {
            // With nothing registered, Send does nothing.
            if (_callback != null)
            {
                _callback(type, path);
            }
        }
    }
}
