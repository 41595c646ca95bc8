// Stand-in for the Triangle.NET library: a small replacement written for this project,
// with the triangulation handed to NetTopologySuite.
using TriangleNet.Geometry;
using TriangleNet.Meshing.Algorithm;

namespace TriangleNet.Meshing
{
    /// <summary>A triangle mesh.</summary>
    public interface IMesh
    {
    }

    /// <summary>Triangulates polygons.</summary>
    public class GenericMesher
    {
        /// <summary>The constrained triangulation of the polygon (a <see cref="Mesh"/>); empty if it is degenerate.</summary>
        public IMesh Triangulate(Polygon polygon)
        {
            return NtsTriangulation.Triangulate(polygon);
        }
    }

    /// <summary>Options for <see cref="Mesh.Refine"/>.</summary>
    public class QualityOptions
    {
        /// <summary>Minimum angle in degrees.</summary>
        public double MinimumAngle { get; set; }

        /// <summary>Maximum number of points to insert.</summary>
        public int SteinerPoints { get; set; }

        /// <summary>Whether triangle area may vary.</summary>
        public bool VariableArea { get; set; }
    }
}
