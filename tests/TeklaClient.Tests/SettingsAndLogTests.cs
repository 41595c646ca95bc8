/*
 * Tests the helpers around an export: reading config.json, writing convertInfo.dat, pointing
 * log4net output to a chosen file, and reading the compile text file.
 */
using System;
using System.IO;
using Helper;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TeklaClient.Tests
{
    public class SettingsAndLogTests
    {
        [Fact]
        public void GetConfigModel_GivesNullForAMissingFileAndDefaultsForAGarbledOne()
        {
            string folder = Sample.NewFolder();
            string path = Path.Combine(folder, "config.json");
            // A missing file gives null. A garbled one gives a model with default values instead
            // of throwing.
            Assert.Null(ConfigTools.ConfigTools.GetConfigModel(path));

            File.WriteAllText(path, "{ zGrid: ");
            Assert.Equal(0, ConfigTools.ConfigTools.GetConfigModel(path).zGrid);

            File.WriteAllText(path, "{ \"zGrid\": 1, \"vertexNormal\": 1, \"familyName\": \"F\" }");
            // CreateEntryParameter reads config.json from the working folder: zGrid becomes isGrid
            // and vertexNormal keeps its name.
            var entryParameter = Program.CreateEntryParameter(folder, Sample.OpenModel());
            Assert.Equal(1, entryParameter.isGrid);
            Assert.Equal(1, entryParameter.vertexNormal);
        }

        [Fact]
        public void WriteConverInfoJson_WritesTheFixedFieldsOverTheCallersAndKeepsTheSuffix()
        {
            string file = Path.Combine(Sample.NewFolder(), "convertInfo.dat");
            File.WriteAllText(file, "old");

            // The old content is replaced whole, so the file parses as JSON. The caller's suffix
            // is kept, while version and plugin are overwritten with the fixed values 2018 and 12.
            Assert.True(ConvertInfoTools.ConvertInfoTools.WriteConverInfoJson(file, new ConvertInfoTools.ConvertInfo { suffix = "obj", version = "9", plugin = 1 }));

            var json = JObject.Parse(File.ReadAllText(file));
            Assert.Equal("obj", (string)json["suffix"]);
            Assert.Equal("2018", (string)json["version"]);
            Assert.Equal(12, (int)json["plugin"]);
        }

        [Fact]
        public void InitLog4netConfigPathAndFileName_RefusesAnEmptyArgumentAndRedirectsTheLog()
        {
            string logFolder = Sample.NewFolder();
            string configFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            string configName = "TeklaClient.Tests.dll.config";
            // A log folder of only whitespace is refused with false, before any redirect.
            Assert.False(Log4NetHelper.InitLog4netConfigPathAndFileName(configFolder, configName, " ", "test.log"));

            Assert.True(Log4NetHelper.InitLog4netConfigPathAndFileName(configFolder, configName, logFolder, "test.log"));
            LogHelper.WriteErrorLog("Tests", "first failure");
            // Level 2 writes a warning instead of an error, as the WARN line below shows.
            LogHelper.WriteErrorLog("Tests", "a hint", 2);
            // Flush lets buffered log lines reach the file before it is read.
            log4net.LogManager.Flush(1000);

            string text = File.ReadAllText(Path.Combine(logFolder, "test.log"));
            Assert.Contains("ERROR Tests first failure", text);
            Assert.Contains("WARN  Tests a hint", text);
        }

        [Fact]
        public void GetCompileStr_ReadsTheFileAndGivesEmptyForAnUnreadableOne()
        {
            string file = Path.Combine(Sample.NewFolder(), "compile.txt");
            File.WriteAllText(file, "完整版");

            Assert.Equal("完整版", Exporter_Obj.getCompileStr(0, file));
            Assert.Equal("", Exporter_Obj.getCompileStr(0, file + ".missing"));
            File.WriteAllBytes(file, new byte[] { 0xff, 0xfe, 0x41 });
            // Content that cannot be read as text also gives the empty string.
            Assert.Equal("", Exporter_Obj.getCompileStr(0, file));
            // For this file name the result is a fixed text even though no such file exists, so
            // the name is checked before any reading.
            Assert.Equal("简略版", Exporter_Obj.getCompileStr(0, Path.Combine(Path.GetDirectoryName(file), "省略版.txt")));
        }
    }
}
