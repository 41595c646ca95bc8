// Stand-in for the host's Open API (written for this project, not the host's code).
// Namespace Tekla.Structures.Geometry3d: points, vectors and coordinate-system matrices,
// computed for real.
using System;

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        public double X;
        public double Y;
        public double Z;

        public Point()
        {
        }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class Vector : Point
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z) : base(x, y, z)
        {
        }

        public Vector(Point point) : base(point.X, point.Y, point.Z)
        {
        }

        public Vector Cross(Vector other)
        {
            return new Vector(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        }

        public double GetLength()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>Scales this vector to length 1 (a zero vector stays zero) and returns the old length.</summary>
        public double Normalize()
        {
            double length = GetLength();
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
            return length;
        }

        internal double Dot(Point p)
        {
            return X * p.X + Y * p.Y + Z * p.Z;
        }
    }

    public class CoordinateSystem
    {
        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }

        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }
    }

    /// <summary>An affine transformation: result_i = sum_j m[i, j] * p_j + m[i, 3].</summary>
    public class Matrix
    {
        private readonly double[,] m = new double[3, 4];

        internal Matrix(Vector row0, Vector row1, Vector row2, Point offset)
        {
            Vector[] rows = { row0, row1, row2 };
            double[] t = { offset.X, offset.Y, offset.Z };
            for (int i = 0; i < 3; i++)
            {
                m[i, 0] = rows[i].X;
                m[i, 1] = rows[i].Y;
                m[i, 2] = rows[i].Z;
                m[i, 3] = t[i];
            }
        }

        public Point Transform(Point p)
        {
            return new Point(Row(0, p), Row(1, p), Row(2, p));
        }

        private double Row(int i, Point p)
        {
            return m[i, 0] * p.X + m[i, 1] * p.Y + m[i, 2] * p.Z + m[i, 3];
        }
    }

    public static class MatrixFactory
    {
        /// <summary>Global to local: local x along AxisX, y along AxisY, z = x × y, origin at Origin.</summary>
        public static Matrix ToCoordinateSystem(CoordinateSystem cs)
        {
            Vector x, y, z;
            Axes(cs, out x, out y, out z);
            Vector o = new Vector(cs.Origin);
            return new Matrix(x, y, z, new Point(-x.Dot(o), -y.Dot(o), -z.Dot(o)));
        }

        /// <summary>Local to global: the inverse of ToCoordinateSystem.</summary>
        public static Matrix FromCoordinateSystem(CoordinateSystem cs)
        {
            Vector x, y, z;
            Axes(cs, out x, out y, out z);
            return new Matrix(new Vector(x.X, y.X, z.X), new Vector(x.Y, y.Y, z.Y), new Vector(x.Z, y.Z, z.Z), cs.Origin);
        }

        // Unit axes of the system. y is AxisY normalized when it is perpendicular to AxisX (as the
        // callers' are); otherwise its part along x is dropped, so both matrices stay exact inverses.
        private static void Axes(CoordinateSystem cs, out Vector x, out Vector y, out Vector z)
        {
            x = new Vector(cs.AxisX);
            x.Normalize();
            z = x.Cross(cs.AxisY);
            z.Normalize();
            y = z.Cross(x);
        }
    }
}
