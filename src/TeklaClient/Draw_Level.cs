using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;
using TeklaClient.Entry;
using TeklaClient.Geo.DXFEntity;

namespace TeklaClient
{
    /// <summary>
    /// The title's settings, by name.
    /// </summary>
    public class Draw_Titel
    {
        public Dictionary<string, int> properties = new Dictionary<string, int>();

        public void set_property(string name, int value)
        {
            properties[name] = value;
        }
    }

    /// <summary>
    /// Draws the title and the level markers in the model view.
    /// </summary>
    public class Draw_Level
    {
        private GraphicsDrawer drawer = new GraphicsDrawer();

        private Color color = new Color(1, 0, 0);

        public void drawTitle(EntryParameter entryParameter, int performent, Point origin)
        {
            drawer.DrawText(origin, entryParameter.RmodelName, color);
        }

        /// <summary>
        /// Points at the x of levelValues are unused slots and are not drawn. Each marker shows its
        /// height.
        /// </summary>
        public void drawLevelPoints(BasicPoint[] levelPoints, string levelValues, int performent)
        {
            double unused = double.Parse(levelValues);
            foreach (BasicPoint point in levelPoints)
            {
                if (point.x != unused)
                    drawer.DrawText(new Point(point.x, point.y, point.z), "标高 " + point.y, color);
            }
        }
    }
}
