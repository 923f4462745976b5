using System.Diagnostics;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// Opens a file, folder or link with the program the shell has for it.
    /// </summary>
    public static class Shell
    {
        public static void Open(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
