using System;
using System.Net;

namespace TeklaClient
{
    /// <summary>
    /// Where the colour resources are served from. A null ApiURI means they are read from files.
    /// </summary>
    public static class VService
    {
        public static string ApiURI;

        public static string UseAndResourceUrl;
    }

    public class VSettings
    {
        public static VSettings Settings = new VSettings();

        public string JobId;

        public ConvertInfoSettings ConvertInfo = new ConvertInfoSettings();

        public class ConvertInfoSettings
        {
            public string UseAndResource;

            public string Defaultunits;

            public string Svfrevision;

            public string Tessellation_surface_deflection;

            public string VersionNO;
        }
    }

    public static class Requestor
    {
        /// <summary>
        /// The text at url, or null when nothing comes back.
        /// </summary>
        public static string GetContent(string url)
        {
            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
