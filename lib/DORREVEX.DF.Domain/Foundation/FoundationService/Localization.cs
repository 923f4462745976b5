using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DORREVEX.DF.FoundationService.Localization
{
    public static class LocResource
    {
        /// <summary>
        /// Path of system.config beside the program.
        /// </summary>
        public static readonly string system = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "system.config");
    }

    /// <summary>
    /// Texts of the language file (KEY=text lines) that the "language" setting names, read once.
    /// </summary>
    public static class Language
    {
        private static readonly Lazy<Dictionary<string, string>> _Texts = new Lazy<Dictionary<string, string>>(Read);

        /// <summary>
        /// The text of the key, or the key itself when the file has no entry for it.
        /// </summary>
        public static string Get(string key)
        {
            return key != null && _Texts.Value.TryGetValue(key, out var text) ? text : key;
        }

        private static Dictionary<string, string> Read()
        {
            string file = SystemConfigHelper.Config["language"];
            file = string.IsNullOrEmpty(file) ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (file == null || !File.Exists(file))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadLines(file)
                .Select(l => l.Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim())
                .ToDictionary(g => g.Key, g => g.Last()[1]);
        }
    }
}
