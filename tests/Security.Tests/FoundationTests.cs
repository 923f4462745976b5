using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Serialize = System.Utility.Helper.Serialize;
using DORREVEX.DF;
using DORREVEX.DF.FoundationService.Localization;
using Xunit;

namespace Security.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Writes the test program's system.config and the language file it names before any test runs,
        /// since the settings and the texts are read once.
        /// </summary>
        [ModuleInitializer]
        internal static void WriteSettings()
        {
            // Entries are key=text lines; this key is what the language test looks up.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "test-language.txt"), "LANGKEY_Test_00001=Test text\n");
            var config = new SystemConfig();
            config["language"] = "test-language.txt";
            SystemConfigHelper.Save(config, LocResource.system);
        }

        [Fact]
        public void LanguageGivesTheTextOrElseTheKey()
        {
            Assert.Equal("Test text", Language.Get("LANGKEY_Test_00001"));
            // A key with no entry comes back as the key itself.
            Assert.Equal("LANGKEY_NoEntry_00002", Language.Get("LANGKEY_NoEntry_00002"));
        }

        [Fact]
        public void SystemConfigSavesAndLoads()
        {
            var config = new SystemConfig();
            config["caseworkspeace"] = @"D:\Cases";
            // Setting the same key twice must replace the value; Assert.Single below fails if it
            // appends.
            config["caseworkspeace"] = @"E:\Cases";
            config.Languages.Add(new LanguageItem { Name = "English", Value = "en.txt" });
            string path = Path.GetTempFileName();

            SystemConfigHelper.Save(config, path);
            var loaded = SystemConfigHelper.Load(path);

            Assert.Single(loaded.Appsetting);
            Assert.Equal(@"E:\Cases", loaded["caseworkspeace"]);
            // The indexer gives null for an absent key instead of throwing.
            Assert.Null(loaded["missing"]);
            Assert.Equal("en.txt", Assert.Single(loaded.Languages).Value);
            File.Delete(path);
        }

        [DataContract]
        public class Entry
        {
            /// <summary>
            /// With no parameterless constructor, deserializing must build entries without running
            /// one.
            /// </summary>
            public Entry(object source)
            {
            }

            [DataMember(Name = "CaseName")]
            public string Name { get; set; }

            /// <summary>
            /// Without DataMember this stays out of the JSON, as the expected string shows.
            /// </summary>
            public string Icon { get; set; }
        }

        [Fact]
        public void SerializeKeepsTheDataMembersOfADataContract()
        {
            string json = Serialize.SerializeToJson(new List<Entry> { new Entry(null) { Name = "A", Icon = "x" } });
            var entry = Assert.Single(Serialize.DeSerializeFromJson<List<Entry>>(json));

            Assert.Equal("[{\"CaseName\":\"A\"}]", json);
            Assert.Equal("A", entry.Name);
        }
    }
}
