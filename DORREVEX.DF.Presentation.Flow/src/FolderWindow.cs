/*
 * Exposes a stored native window handle to WinForms as an IWin32Window.
 */
using System;
using System.Windows.Forms;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FolderWindow : IWin32Window
    {
        private IntPtr _handle;

        /// <summary>
        /// Explicit implementation, so Handle is reachable only through IWin32Window.
        /// </summary>
        IntPtr IWin32Window.Handle => _handle;
    }
}
