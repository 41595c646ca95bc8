/*
 * Reads a JSON settings file into a Config object with Newtonsoft.Json. The caller gets null when
 * the file does not exist, and a Config with default values (0 and null) when reading or parsing
 * throws.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace ConfigTools
{
    public class ConfigTools
    {
        public static Config GetConfigModel(string configPath)
        {
            if (File.Exists(configPath))
            {
                // Kept as the result if ReadAllText or DeserializeObject throws, so a corrupt file
                // yields zeros and a null familyName instead of an exception. If DeserializeObject
                // itself returns null, for example for an empty file, that null replaces it.
                var config = new Config();
                try
                {
                    string jsonStr = File.ReadAllText(configPath);
                    config = JsonConvert.DeserializeObject<Config>(jsonStr);
                }
                catch (Exception ex)
                {
                }
                return config;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// JSON keys bind to these properties through Newtonsoft's default name matching, which falls
    /// back to case-insensitive matching. A key that is absent from the file leaves the property at
    /// 0 or null.
    /// </summary>
    public class Config
    {
        public int style { get; set; }
        public int zGrid { get; set; }
        public int viewStyle { get; set; }
        public int drawing { get; set; }
        public int accuracy { get; set; }
        public int parametric { get; set; }
        public string familyName { get; set; }
        public int writetype { get; set; }
        public int locationType { get; set; }
        public int vertexNormal { get; set; }
        public int isExportLines { get; set; }
        public int HiddenImportCategories { get; set; }
    }
}
