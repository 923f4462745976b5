using System.Collections.Generic;
using Microsoft.Win32;

namespace DORREVEX.XDD.Control
{
    /// <summary>
    /// File and folder dialogs: true and the path when the user confirmed.
    /// </summary>
    public static class ResourceBrowser
    {
        public static bool OpenFileDialog(ref string path, string filter)
        {
            var dialog = new OpenFileDialog { Filter = ToFilter(filter) };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            path = dialog.FileName;
            return true;
        }

        public static bool OpenFileDialog(ref IEnumerable<string> paths, string filter)
        {
            var dialog = new OpenFileDialog { Filter = ToFilter(filter), Multiselect = true };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            paths = dialog.FileNames;
            return true;
        }

        public static bool OpenDirectoryDialog(out string path)
        {
            path = null;
            return OpenDirectoryDialog(ref path, null);
        }

        /// <summary>
        /// Starts in the given path when it is set; title keeps it apart from the out overload.
        /// </summary>
        public static bool OpenDirectoryDialog(ref string path, string title = null)
        {
            var dialog = new OpenFolderDialog { Title = title, InitialDirectory = path };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            path = dialog.FolderName;
            return true;
        }

        /// <summary>
        /// Asks where to save; fileName is the suggested name.
        /// </summary>
        public static bool SaveFileDialog(ref string path, string fileName, string filter)
        {
            var dialog = new SaveFileDialog { FileName = fileName, Filter = ToFilter(filter) };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            path = dialog.FileName;
            return true;
        }

        private static string ToFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter) || filter.Contains("|"))
            {
                return filter;
            }
            return filter.StartsWith("*") ? filter + "|" + filter : null;
        }
    }
}
