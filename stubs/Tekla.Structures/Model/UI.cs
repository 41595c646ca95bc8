// Stand-in for the host's Open API (written for this project, not the host's code).
// What the host would draw in its model view is printed to the console instead.
using System;
using System.Globalization;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.UI
{
    /// <summary>Draws temporary graphics in the model view: here, one console line per call.</summary>
    public class GraphicsDrawer
    {
        /// <summary>Prints <c>[view] text at (x, y, z)</c> and returns true.</summary>
        public bool DrawText(Point location, string text, Color color)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[view] {0} at ({1}, {2}, {3})",
                text, location.X, location.Y, location.Z));
            return true;
        }
    }

    /// <summary>A drawing colour, each channel from 0 to 1.</summary>
    public class Color
    {
        public Color(double red, double green, double blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public double Red { get; private set; }
        public double Green { get; private set; }
        public double Blue { get; private set; }
    }
}
