using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;

namespace DORREVEX.DF.Domain
{
    /// <summary>
    /// Gives the data of evidence files, and keeps where recovered copies were written.
    /// </summary>
    public class FileRecovery
    {
        private static readonly ConcurrentDictionary<string, string> _Mapping = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// The case's file of recovered paths (set when a case is created or opened).
        /// </summary>
        public static string MappingPath { get; set; }

        /// <summary>
        /// A local path with the file's data, or null when it cannot be had.
        /// </summary>
        public static string RecoveryFile(FileX fileX)
        {
            if (File.Exists(fileX.FullPath))
            {
                return fileX.FullPath;
            }
            if (!File.Exists(fileX.RecoveryPath) && fileX.FullPath != null && _Mapping.TryGetValue(fileX.FullPath, out string path))
            {
                fileX.RecoveryPath = path;
            }
            return File.Exists(fileX.RecoveryPath) ? fileX.RecoveryPath : null;
        }

        /// <summary>
        /// Remembers where a file's data was written.
        /// </summary>
        public static void AddMapping(FileX fileX, string recoveryPath)
        {
            fileX.RecoveryPath = recoveryPath;
            _Mapping[fileX.FullPath ?? recoveryPath] = recoveryPath;
        }

        public static byte[] ReadFileBytes(FileX fileX)
        {
            string path = RecoveryFile(fileX);
            return path == null ? null : File.ReadAllBytes(path);
        }

        /// <summary>
        /// Writes the recovered paths into the case's mapping file.
        /// </summary>
        public static void SavaMappingPath()
        {
            if (!string.IsNullOrEmpty(MappingPath))
            {
                File.WriteAllText(MappingPath, JsonSerializer.Serialize(_Mapping));
            }
        }

        /// <summary>
        /// Reads the case's mapping file back.
        /// </summary>
        public static void LoadMappingPath(string mappingPath)
        {
            MappingPath = mappingPath;
            _Mapping.Clear();
            if (File.Exists(mappingPath))
            {
                foreach (var item in JsonSerializer.Deserialize<ConcurrentDictionary<string, string>>(File.ReadAllText(mappingPath)))
                {
                    _Mapping[item.Key] = item.Value;
                }
            }
        }
    }
}
