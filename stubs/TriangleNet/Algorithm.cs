// Stand-in for the Triangle.NET library: a small replacement written for this project,
// with the triangulation handed to NetTopologySuite.
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;
using TriangleNet.Geometry;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;
using NtsPolygon = NetTopologySuite.Geometries.Polygon;
using Polygon = TriangleNet.Geometry.Polygon;
using Triangle = TriangleNet.Topology.Triangle;

namespace TriangleNet.Meshing.Algorithm
{
    /// <summary>Hands a polygon to NetTopologySuite's constrained Delaunay triangulator.</summary>
    internal static class NtsTriangulation
    {
        private static readonly GeometryFactory Factory = new GeometryFactory();

        /// <summary>
        /// Triangulates each outer contour, with all holes inside the first one. Degenerate or
        /// rejected input gives an empty mesh.
        /// </summary>
        internal static Mesh Triangulate(Polygon polygon)
        {
            var mesh = new Mesh();
            var byPoint = new Dictionary<(double, double), Vertex>();
            foreach (Vertex v in polygon.Points)
            {
                var key = Key(v.X, v.Y);
                if (!byPoint.ContainsKey(key))
                {
                    byPoint.Add(key, v);
                    mesh.AddVertex(v);
                }
            }

            for (int s = 0; s < polygon.Shells.Count; s++)
            {
                NtsGeometry result;
                try
                {
                    LinearRing shell = Ring(polygon.Shells[s]);
                    if (shell == null)
                        continue;
                    var holes = new List<LinearRing>();
                    if (s == 0)
                    {
                        foreach (Contour c in polygon.Holes)
                        {
                            LinearRing hole = Ring(c);
                            if (hole != null)
                                holes.Add(hole);
                        }
                    }
                    NtsPolygon input = Factory.CreatePolygon(shell, holes.ToArray());
                    if (input.Area <= 0)
                        continue;
                    result = ConstrainedDelaunayTriangulator.Triangulate(input);
                }
                catch (Exception)
                {
                    // NetTopologySuite rejected the polygon: it gives no triangles.
                    continue;
                }

                for (int i = 0; i < result.NumGeometries; i++)
                {
                    var tri = result.GetGeometryN(i) as NtsPolygon;
                    if (tri == null || tri.ExteriorRing.NumPoints < 4)
                        continue;
                    Coordinate[] c = tri.ExteriorRing.Coordinates;
                    Vertex a = Find(mesh, byPoint, c[0]);
                    Vertex b = Find(mesh, byPoint, c[1]);
                    Vertex d = Find(mesh, byPoint, c[2]);
                    double cross = (b.X - a.X) * (d.Y - a.Y) - (b.Y - a.Y) * (d.X - a.X);
                    if (cross > 0)
                        mesh.AddTriangle(new Triangle(a, b, d));
                    else if (cross < 0)
                        mesh.AddTriangle(new Triangle(a, d, b));
                }
            }
            return mesh;
        }

        // A closed ring of the contour without repeated points, or null if under 3 points remain.
        private static LinearRing Ring(Contour contour)
        {
            var coords = new List<Coordinate>();
            foreach (Vertex v in contour.Vertices)
            {
                var c = new Coordinate(v.X, v.Y);
                if (coords.Count == 0 || !coords[coords.Count - 1].Equals2D(c))
                    coords.Add(c);
            }
            while (coords.Count > 1 && coords[coords.Count - 1].Equals2D(coords[0]))
                coords.RemoveAt(coords.Count - 1);
            if (coords.Count < 3)
                return null;
            coords.Add(coords[0].Copy());
            return Factory.CreateLinearRing(coords.ToArray());
        }

        // The input vertex at the coordinate; a new mesh vertex if there is none.
        private static Vertex Find(Mesh mesh, Dictionary<(double, double), Vertex> byPoint, Coordinate c)
        {
            var key = Key(c.X, c.Y);
            Vertex v;
            if (!byPoint.TryGetValue(key, out v))
            {
                v = new Vertex(c.X, c.Y);
                byPoint.Add(key, v);
                mesh.AddVertex(v);
            }
            return v;
        }

        // Adding 0.0 turns -0.0 into 0.0, so both hash alike.
        private static (double, double) Key(double x, double y)
        {
            return (x + 0.0, y + 0.0);
        }
    }
}
