using System.Collections.Generic;
using System.IO;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using TeklaClient;
using TeklaClient.Geo;

namespace ObjFileWorkSpace
{
    /// <summary>
    /// File and point helpers of the OBJ writer.
    /// </summary>
    internal static class COM
    {
        public static void CreatePath(string folder)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// The default material colour, as "r|g|b".
        /// </summary>
        public static string getColors()
        {
            return "178|178|178";
        }

        /// <summary>
        /// Writes the text as a line to the stream when one is given, else appends it to the file at
        /// path.
        /// </summary>
        public static void SetFileText(string path, string text, StreamWriter stream = null)
        {
            if (stream != null)
                stream.WriteLine(text);
            else
                File.AppendAllText(path, text + "\r\n");
        }

        /// <summary>
        /// Rounds each coordinate to two decimals, so points that differ by less meet.
        /// </summary>
        public static KeyPoint ConvertTSPointToKeyPoint(Point point)
        {
            return new KeyPoint(point.X.Round(2), point.Y.Round(2), point.Z.Round(2));
        }
    }

    /// <summary>
    /// Finds the objects a fitting belongs to.
    /// </summary>
    public class PluginHelper
    {
        private Fitting fitting;

        public PluginHelper(Fitting fitting)
        {
            this.fitting = fitting;
        }

        public IEnumerable<ModelObject> explore()
        {
            if (fitting.Father != null)
                yield return fitting.Father;
        }
    }
}
