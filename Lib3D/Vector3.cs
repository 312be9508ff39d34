/*
 * A value type for 3D points and directions, with component-wise arithmetic, dot and cross
 * products, length and normalisation; its string constructor reuses Vector2.Parse.
 */
using System;

namespace Lib3D
{
    /// <summary>
    /// A 3D vector or point
    /// </summary>
    public struct Vector3
    {
        public double X, Y, Z;

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Parses "x y z" as XML scenes hold it, with the current culture.
        /// </summary>
        public Vector3(string text)
        {
            // Numbers beyond the third are ignored, and fewer than three throw
            // IndexOutOfRangeException.
            double[] values = Vector2.Parse(text);
            X = values[0];
            Y = values[1];
            Z = values[2];
        }

        public static Vector3 Zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public double Length()
        {
            // Square root of the dot product with itself: (3, 4, 0) gives 5.
            return Math.Sqrt(Dot(this, this));
        }

        public static Vector3 Normalize(Vector3 a)
        {
            // A zero vector gives 0 / 0, which is NaN in every component.
            return a / a.Length();
        }

        public static double Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            // Right-handed: Cross((1, 0, 0), (0, 1, 0)) is (0, 0, 1).
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.X, -a.Y, -a.Z);
        }

        public static Vector3 operator *(Vector3 a, double b)
        {
            return new Vector3(a.X * b, a.Y * b, a.Z * b);
        }

        public static Vector3 operator /(Vector3 a, double b)
        {
            return new Vector3(a.X / b, a.Y / b, a.Z / b);
        }
    }
}
