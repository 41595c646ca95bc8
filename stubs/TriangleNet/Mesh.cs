// Stand-in for the Triangle.NET library: a small replacement written for this project,
// with the triangulation handed to NetTopologySuite.
using System.Collections.Generic;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;

namespace TriangleNet
{
    /// <summary>The triangles of a triangulated polygon.</summary>
    public class Mesh : IMesh
    {
        private readonly List<Triangle> triangles = new List<Triangle>();
        private readonly List<Vertex> vertices = new List<Vertex>();

        /// <summary>The triangles, each counter-clockwise.</summary>
        public ICollection<Triangle> Triangles
        {
            get { return triangles; }
        }

        /// <summary>Numbers the mesh vertices 0..n-1: input points in input order, then any others.</summary>
        public void Renumber()
        {
            for (int i = 0; i < vertices.Count; i++)
                vertices[i].ID = i;
        }

        /// <summary>Quality refinement; in this stand-in it leaves the mesh as it is.</summary>
        public void Refine(QualityOptions options, bool delaunay)
        {
            // Stand-in: no quality refinement is done. No served package offers it, so the
            // triangles are kept unchanged (no Steiner points are inserted).
        }

        internal void AddVertex(Vertex v)
        {
            vertices.Add(v);
        }

        internal void AddTriangle(Triangle t)
        {
            triangles.Add(t);
        }
    }
}

namespace TriangleNet.Topology
{
    /// <summary>A mesh triangle.</summary>
    public class Triangle
    {
        private readonly Vertex[] corners;

        internal Triangle(Vertex a, Vertex b, Vertex c)
        {
            corners = new[] { a, b, c };
        }

        /// <summary>The corner at index 0, 1 or 2.</summary>
        public Vertex GetVertex(int index)
        {
            return corners[index];
        }
    }
}
