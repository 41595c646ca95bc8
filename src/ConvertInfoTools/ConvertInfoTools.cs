/*
 * Writes a conversion-info record as JSON to a given path and replaces any earlier file there. The
 * caller fills only the per-export fields, such as suffix. Every other field is overwritten with
 * fixed values before serialization.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace ConvertInfoTools
{
    public class ConvertInfoTools
    {
        /// <summary>
        /// Returns false only when an existing file cannot be deleted. Exceptions from the later
        /// writes are not caught and reach the caller. The passed object is changed in place, so
        /// its fixed fields stay set after the call.
        /// </summary>
        public static bool WriteConverInfoJson(string fileName, ConvertInfo convertInfo)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            // Creates or truncates the file first. The second WriteAllText then replaces that
            // empty content with the serialized JSON.
            File.WriteAllText(fileName, "");
            convertInfo.software = "Tekla Structures-ExportTool-Zenlevo";
            convertInfo.version = "2018";
            convertInfo.size = 1;
            convertInfo.plugin = 12;
            convertInfo.pluginVersion = "4.0.1104";
            convertInfo.toolsVersion = "1.0.1104";
            string json = JsonConvert.SerializeObject(convertInfo);
            File.WriteAllText(fileName, json);
            return true;

        }
    }

    public class ConvertInfo
    {
        public string suffix { get; set; }
        public string software { get; set; }
        public string version { get; set; }
        public double size { get; set; }
        public int plugin { get; set; }
        public string pluginVersion { get; set; }
        public string toolsVersion { get; set; }
    }
}
