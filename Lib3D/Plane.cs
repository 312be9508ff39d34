/*
 * Planes are stored as Normal and D, where each point p on the plane satisfies Dot(Normal, p) + D
 * = 0. They are used to sort boxes by side and to find where a ray crosses.
 */
using System;

namespace Lib3D
{
    /// <summary>
    /// Plane in 3D space
    /// </summary>
    public struct Plane
    {
        public Vector3 Normal; // length 1
        public double D;       // Distance to origin along normal

        public Plane(double a, double b, double c, double d)
        {
            Normal = new Vector3(a, b, c);
            D = d;
        }

        public Plane(Vector3 normal, double d)
        {
            Normal = normal;
            D = d;
        }

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            // D is set so that point a lies on the plane.
            Normal = Vector3.Normalize(Vector3.Cross(c - b, b - a));
            D = -Vector3.Dot(a, Normal);
        }

        public void Normalize()
        {
            double mag = Normal.Length();

            Normal /= mag;
            D /= mag;
        }

        /// <summary>
        /// Return which side of the plane the given box lies on or 0 if it straddles
        /// </summary>
        /// <param name="box">AABBox</param>
        /// <returns>-1,0,1</returns>
        public int Classify(AABBox box)
        {
            // These are the lowest and highest values of Dot(Normal, p) + D over the box corners.
            // For example, Normal (1,0,0), D = -5 and X in [1,3] give -4 and -2, hence -1. A box
            // that touches the plane gives 0.
            double distMin = D;
            double distMax = D;

            distMin += Normal.X < 0 ? Normal.X * box.Max.X : Normal.X * box.Min.X;
            distMax += Normal.X > 0 ? Normal.X * box.Max.X : Normal.X * box.Min.X;

            distMin += Normal.Y < 0 ? Normal.Y * box.Max.Y : Normal.Y * box.Min.Y;
            distMax += Normal.Y > 0 ? Normal.Y * box.Max.Y : Normal.Y * box.Min.Y;

            distMin += Normal.Z < 0 ? Normal.Z * box.Max.Z : Normal.Z * box.Min.Z;
            distMax += Normal.Z > 0 ? Normal.Z * box.Max.Z : Normal.Z * box.Min.Z;

            if (distMin < 0f && distMax < 0f) return -1;
            if (distMin > 0f && distMax > 0f) return 1;

            return 0;
        }

        public double? ISect(Ray ray)
        {
            // This solves Dot(Origin + t·Direction, Normal) + D = 0 for t, which may be negative.
            // A ray parallel to the plane gives null.
            double d = Vector3.Dot(ray.Direction, Normal);

            if (d != 0)
                return (-D - Vector3.Dot(ray.Origin, Normal)) / d;

            return null;
        }
    }
}
