using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORREVEX.DF.Domain;

namespace DORREVEX.DF.Utility
{
    /// <summary>
    /// Finds the files below a folder, as a flat list.
    /// </summary>
    public class WinFileFinder
    {
        private readonly EnumerationOptions _Options;

        /// <summary>
        /// Hidden and system files are skipped unless asked for.
        /// </summary>
        public WinFileFinder(bool findHidden, bool findSystem)
        {
            _Options = new EnumerationOptions
            {
                RecurseSubdirectories = true,
                AttributesToSkip = (findHidden ? 0 : FileAttributes.Hidden) | (findSystem ? 0 : FileAttributes.System)
            };
        }

        public List<FileX> FindAll(string folder)
        {
            return Directory.EnumerateFiles(folder, "*", _Options).Select(f => FileX.FromPath(f)).ToList();
        }
    }
}
