using System.IO;

namespace System
{
    /// <summary>
    /// Appends to Log/yyyy-MM-dd.log beside the program.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object _Lock = new object();

        public static void Error(string message, Exception ex = null)
        {
            Write("ERROR", message, ex);
        }

        public static void Info(string message, Exception ex = null)
        {
            Write("INFO", message, ex);
        }

        private static void Write(string level, string message, Exception ex)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // The lock serialises writers in this process only; another process appending to the
            // same file can interleave.
            lock (_Lock)
            {
                Directory.CreateDirectory(dir);
                // The date is taken at each write, so a new file starts each day; a null ex
                // formats as empty text.
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    string.Format("{0:HH:mm:ss.fff} {1} {2} {3}{4}", DateTime.Now, level, message, ex, Environment.NewLine));
            }
        }
    }
}
