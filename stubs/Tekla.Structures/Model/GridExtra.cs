// Stand-in for the host's Open API (written for this project, not the host's code).
// The polar data of a grid, read by TeklaClient.Grid's PolarLabelNames: plain values, read from
// the model file by Grid.cs (empty, and the centre at the origin, when the file leaves them out).
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public partial class Grid
    {
        /// <summary>Angles of the radial lines in degrees, counter-clockwise from X, increasing, separated by spaces ("0 90 180 270").</summary>
        public string PolarAngles { get; set; }
        /// <summary>Radii of the rings, increasing, separated by spaces ("3000 6000").</summary>
        public string PolarRadii { get; set; }
        /// <summary>Labels of the radial lines, one per angle, separated by spaces ("A B C D").</summary>
        public string PolarAngleLabels { get; set; }
        /// <summary>Labels of the rings, one per radius, separated by spaces ("1 2").</summary>
        public string PolarRadiusLabels { get; set; }
        /// <summary>The centre of the rings.</summary>
        public Point PolarCenter { get; set; } = new Point();
    }
}
