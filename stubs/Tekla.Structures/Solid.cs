// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures.Solid: the faces of a solid, each made of loops of vertices. The
// first loop is the outer one (counter-clockwise seen from outside), further loops are holes.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    public class Face
    {
        private readonly List<Loop> loops = new List<Loop>();

        internal Face(List<List<Point>> loops)
        {
            foreach (var points in loops)
                this.loops.Add(new Loop(points));
            Normal = NewellNormal(loops[0]);
        }

        /// <summary>The outward unit normal, from the outer loop.</summary>
        public Vector Normal { get; private set; }

        public LoopEnumerator GetLoopEnumerator()
        {
            return new LoopEnumerator(loops);
        }

        // Newell's method: the summed cross products of a counter-clockwise loop point outwards.
        private static Vector NewellNormal(List<Point> loop)
        {
            var n = new Vector(0, 0, 0);
            for (int i = 0; i < loop.Count; i++)
            {
                Point a = loop[i];
                Point b = loop[(i + 1) % loop.Count];
                n.X += (a.Y - b.Y) * (a.Z + b.Z);
                n.Y += (a.Z - b.Z) * (a.X + b.X);
                n.Z += (a.X - b.X) * (a.Y + b.Y);
            }
            n.Normalize();
            return n;
        }
    }

    public class Loop
    {
        private readonly List<Point> vertices;

        internal Loop(List<Point> vertices)
        {
            this.vertices = vertices;
        }

        public VertexEnumerator GetVertexEnumerator()
        {
            return new VertexEnumerator(vertices);
        }
    }

    public class FaceEnumerator : ListEnumerator<Face>
    {
        internal FaceEnumerator(List<Face> faces) : base(faces)
        {
        }
    }

    public class LoopEnumerator : ListEnumerator<Loop>
    {
        internal LoopEnumerator(List<Loop> loops) : base(loops)
        {
        }
    }

    public class VertexEnumerator : ListEnumerator<Point>
    {
        internal VertexEnumerator(List<Point> vertices) : base(vertices)
        {
        }
    }
}
