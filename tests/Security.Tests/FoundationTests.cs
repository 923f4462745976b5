using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Utility;
using Serialize = System.Utility.Helper.Serialize;
using DORREVEX.DF;
using DORREVEX.DF.FoundationService.Localization;
using DORREVEX.DF.Utility;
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
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "test-language.txt"), "LANGKEY_Test_00001=Test text\n");
            var config = new SystemConfig();
            config["language"] = "test-language.txt";
            SystemConfigHelper.Save(config, LocResource.system);
        }

        [Fact]
        public void LanguageGivesTheTextOrElseTheKey()
        {
            Assert.Equal("Test text", Language.Get("LANGKEY_Test_00001"));
            Assert.Equal("LANGKEY_NoEntry_00002", Language.Get("LANGKEY_NoEntry_00002"));
        }

        [Fact]
        public void SystemConfigSavesAndLoads()
        {
            var config = new SystemConfig();
            config["caseworkspeace"] = @"D:\Cases";
            config["caseworkspeace"] = @"E:\Cases";
            config.Languages.Add(new LanguageItem { Name = "English", Value = "en.txt" });
            string path = Path.GetTempFileName();

            SystemConfigHelper.Save(config, path);
            var loaded = SystemConfigHelper.Load(path);

            Assert.Single(loaded.Appsetting);
            Assert.Equal(@"E:\Cases", loaded["caseworkspeace"]);
            Assert.Null(loaded["missing"]);
            Assert.Equal("en.txt", Assert.Single(loaded.Languages).Value);
            File.Delete(path);
        }

        [DataContract]
        public class Entry
        {
            public Entry(object source)
            {
            }

            [DataMember(Name = "CaseName")]
            public string Name { get; set; }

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

        [Theory]
        [InlineData(EnumVerifyType.MD5, "900150983CD24FB0D6963F7D28E17F72")]
        [InlineData(EnumVerifyType.SHA1, "A9993E364706816ABA3E25717850C26C9CD0D89D")]
        [InlineData(EnumVerifyType.SHA256, "BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD")]
        public void VerifyServiceHashesAFile(EnumVerifyType type, string expected)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "abc");

            Assert.Equal(expected, new VerifyService(type).GenerateVerifyCodeByFile(path));
            File.Delete(path);
        }
    }
}
