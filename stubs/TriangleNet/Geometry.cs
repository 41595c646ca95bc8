// Stand-in for the Triangle.NET library: a small replacement written for this project,
// with the triangulation handed to NetTopologySuite.
using System.Collections.Generic;

namespace TriangleNet.Geometry
{
    /// <summary>A 2D point of a polygon or mesh.</summary>
    public class Vertex
    {
        /// <summary>Makes a vertex at (x, y).</summary>
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>The X coordinate.</summary>
        public double X { get; set; }

        /// <summary>The Y coordinate.</summary>
        public double Y { get; set; }

        /// <summary>The number given by <see cref="Mesh.Renumber"/>.</summary>
        public int ID { get; set; }
    }

    /// <summary>A closed loop of vertices; the last point joins the first.</summary>
    public class Contour
    {
        internal readonly List<Vertex> Vertices;

        /// <summary>Makes a contour from the loop's points, in order.</summary>
        public Contour(IEnumerable<Vertex> points)
        {
            Vertices = new List<Vertex>(points);
        }
    }

    /// <summary>An outer contour with zero or more holes.</summary>
    public class Polygon
    {
        internal readonly List<Contour> Shells = new List<Contour>();
        internal readonly List<Contour> Holes = new List<Contour>();

        /// <summary>All points of all contours added, in the order added.</summary>
        public List<Vertex> Points { get; } = new List<Vertex>();

        /// <summary>Adds the outer contour (hole = false) or a hole (hole = true).</summary>
        public void Add(Contour contour, bool hole)
        {
            Points.AddRange(contour.Vertices);
            (hole ? Holes : Shells).Add(contour);
        }
    }
}
