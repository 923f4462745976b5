using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DORREVEX.DF.FoundationService.Localization;

namespace DORREVEX.DF
{
    /// <summary>
    /// The settings of system.config (XML: Appsetting/Add Key Value, Languages/Language Name Value).
    /// </summary>
    public class SystemConfig
    {
        [XmlArrayItem("Add")]
        public List<AppsettingItem> Appsetting { get; set; } = new List<AppsettingItem>();

        /// <summary>
        /// Languages to choose from; Value is what the "language" setting holds for it.
        /// </summary>
        [XmlArrayItem("Language")]
        public List<LanguageItem> Languages { get; set; } = new List<LanguageItem>();

        /// <summary>
        /// The value of an Appsetting key, null if none; setting a new key adds it.
        /// </summary>
        public string this[string key]
        {
            get { return Appsetting.FirstOrDefault(a => a.Key == key)?.Value; }
            set
            {
                var item = Appsetting.FirstOrDefault(a => a.Key == key);
                if (item == null)
                {
                    Appsetting.Add(new AppsettingItem { Key = key, Value = value });
                }
                else
                {
                    item.Value = value;
                }
            }
        }
    }

    public class AppsettingItem
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    public class LanguageItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}

namespace System
{
    public static class SystemConfigHelper
    {
        private static readonly XmlSerializer _Serializer = new XmlSerializer(typeof(DORREVEX.DF.SystemConfig));

        /// <summary>
        /// The settings of system.config beside the program (empty if there is no such file).
        /// </summary>
        public static DORREVEX.DF.SystemConfig Config => _Config.Value;

        private static readonly Lazy<DORREVEX.DF.SystemConfig> _Config = new Lazy<DORREVEX.DF.SystemConfig>(
            () => File.Exists(LocResource.system) ? Load(LocResource.system) : new DORREVEX.DF.SystemConfig());

        /// <summary>
        /// Reads a settings file; a relative path is taken from the program's folder.
        /// </summary>
        public static DORREVEX.DF.SystemConfig Load(string path)
        {
            using (var stream = File.OpenRead(FullPath(path)))
            {
                return (DORREVEX.DF.SystemConfig)_Serializer.Deserialize(stream);
            }
        }

        public static void Save()
        {
            Save(Config, LocResource.system);
        }

        public static void Save(DORREVEX.DF.SystemConfig config, string path)
        {
            using (var stream = File.Create(FullPath(path)))
            {
                _Serializer.Serialize(stream, config);
            }
        }

        private static string FullPath(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }
    }
}
