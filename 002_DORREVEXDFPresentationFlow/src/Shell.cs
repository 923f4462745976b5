using System.Diagnostics;

namespace DORREVEX.DF.Presentation.Flow
{
    /// <summary>Opens a file, folder or link with the program the shell has for it.</summary>
    internal static class Shell
    {
        public static void Open(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
