using System;

namespace Lib3D
{
    /// <summary>
    /// A 4x4 matrix as OpenGL uses it: M(row)(column), applied to column vectors, with the
    /// translation in M03, M13 and M23.
    /// </summary>
    public struct Matrix
    {
        public double M00, M01, M02, M03;
        public double M10, M11, M12, M13;
        public double M20, M21, M22, M23;
        public double M30, M31, M32, M33;

        public Matrix(double m00, double m01, double m02, double m03,
                      double m10, double m11, double m12, double m13,
                      double m20, double m21, double m22, double m23,
                      double m30, double m31, double m32, double m33)
        {
            M00 = m00; M01 = m01; M02 = m02; M03 = m03;
            M10 = m10; M11 = m11; M12 = m12; M13 = m13;
            M20 = m20; M21 = m21; M22 = m22; M23 = m23;
            M30 = m30; M31 = m31; M32 = m32; M33 = m33;
        }

        public Vector3 Translation
        {
            get { return new Vector3(M03, M13, M23); }
        }

        public static Matrix CreateIdentity()
        {
            return CreateScaling(new Vector3(1, 1, 1));
        }

        public static Matrix CreateScaling(Vector3 scale)
        {
            return new Matrix(scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0, 0, 0, 0, 1);
        }

        public static Matrix CreateTranslation(Vector3 offset)
        {
            return new Matrix(1, 0, 0, offset.X, 0, 1, 0, offset.Y, 0, 0, 1, offset.Z, 0, 0, 0, 1);
        }

        /// <summary>
        /// Rotation by an angle in degrees about an axis through the origin, as glRotate.
        /// </summary>
        public static Matrix CreateRotation(Vector3 axis, double degrees)
        {
            Vector3 a = Vector3.Normalize(axis);
            double angle = degrees * Math.PI / 180;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;

            return new Matrix(
                a.X * a.X * t + c, a.X * a.Y * t - a.Z * s, a.X * a.Z * t + a.Y * s, 0,
                a.Y * a.X * t + a.Z * s, a.Y * a.Y * t + c, a.Y * a.Z * t - a.X * s, 0,
                a.Z * a.X * t - a.Y * s, a.Z * a.Y * t + a.X * s, a.Z * a.Z * t + c, 0,
                0, 0, 0, 1);
        }

        /// <summary>
        /// View matrix of an eye at position looking at target, as gluLookAt.
        /// </summary>
        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up)
        {
            Vector3 f = Vector3.Normalize(target - position);
            Vector3 s = Vector3.Normalize(Vector3.Cross(f, up));
            Vector3 u = Vector3.Cross(s, f);

            return new Matrix(
                s.X, s.Y, s.Z, -Vector3.Dot(s, position),
                u.X, u.Y, u.Z, -Vector3.Dot(u, position),
                -f.X, -f.Y, -f.Z, Vector3.Dot(f, position),
                0, 0, 0, 1);
        }

        /// <summary>
        /// Orthographic projection, as glOrtho.
        /// </summary>
        public static Matrix CreateOrtho(double left, double right, double bottom, double top, double near, double far)
        {
            return new Matrix(
                2 / (right - left), 0, 0, -(right + left) / (right - left),
                0, 2 / (top - bottom), 0, -(top + bottom) / (top - bottom),
                0, 0, -2 / (far - near), -(far + near) / (far - near),
                0, 0, 0, 1);
        }

        /// <summary>
        /// Perspective projection with a vertical field of view in degrees, as gluPerspective.
        /// </summary>
        public static Matrix CreatePerspective(double fov, double aspect, double near, double far)
        {
            double f = 1 / Math.Tan(fov * Math.PI / 360);

            return new Matrix(
                f / aspect, 0, 0, 0,
                0, f, 0, 0,
                0, 0, (far + near) / (near - far), 2 * far * near / (near - far),
                0, 0, -1, 0);
        }

        /// <summary>
        /// Inverse by Gauss-Jordan elimination with partial pivoting.
        /// </summary>
        public static Matrix Invert(Matrix matrix)
        {
            double[,] a = matrix.ToArray();
            double[,] r = CreateIdentity().ToArray();

            for (int col = 0; col != 4; ++col)
            {
                int pivot = col;
                for (int row = col + 1; row != 4; ++row)
                {
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col])) pivot = row;
                }

                for (int k = 0; k != 4; ++k)
                {
                    double tmp = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = tmp;
                    tmp = r[col, k]; r[col, k] = r[pivot, k]; r[pivot, k] = tmp;
                }

                double d = a[col, col];
                for (int k = 0; k != 4; ++k)
                {
                    a[col, k] /= d;
                    r[col, k] /= d;
                }

                for (int row = 0; row != 4; ++row)
                {
                    double factor = a[row, col];
                    if (row == col || factor == 0) continue;

                    for (int k = 0; k != 4; ++k)
                    {
                        a[row, k] -= factor * a[col, k];
                        r[row, k] -= factor * r[col, k];
                    }
                }
            }

            return FromArray(r);
        }

        /// <summary>
        /// Maps a window point back into the space this matrix projects from, as gluUnProject with
        /// the viewport (0, 0, width, height): window Y grows upward and winZ 0 is the near plane.
        /// </summary>
        public Vector3 Unproject(double winX, double winY, double winZ, double width, double height)
        {
            return Invert(this) * new Vector3(2 * winX / width - 1, 2 * winY / height - 1, 2 * winZ - 1);
        }

        /// <summary>
        /// Applies the matrix to a direction, leaving out the translation.
        /// </summary>
        public Vector3 TransformNormal(Vector3 v)
        {
            return new Vector3(
                M00 * v.X + M01 * v.Y + M02 * v.Z,
                M10 * v.X + M11 * v.Y + M12 * v.Z,
                M20 * v.X + M21 * v.Y + M22 * v.Z);
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            double[,] x = a.ToArray(), y = b.ToArray(), r = new double[4, 4];

            for (int row = 0; row != 4; ++row)
                for (int col = 0; col != 4; ++col)
                    for (int k = 0; k != 4; ++k)
                        r[row, col] += x[row, k] * y[k, col];

            return FromArray(r);
        }

        /// <summary>
        /// Applies the matrix to a point (w = 1) and divides by the resulting w.
        /// </summary>
        public static Vector3 operator *(Matrix a, Vector3 b)
        {
            double w = a.M30 * b.X + a.M31 * b.Y + a.M32 * b.Z + a.M33;
            return (a.TransformNormal(b) + a.Translation) / w;
        }

        private double[,] ToArray()
        {
            return new double[,]
            {
                { M00, M01, M02, M03 },
                { M10, M11, M12, M13 },
                { M20, M21, M22, M23 },
                { M30, M31, M32, M33 }
            };
        }

        private static Matrix FromArray(double[,] a)
        {
            return new Matrix(
                a[0, 0], a[0, 1], a[0, 2], a[0, 3],
                a[1, 0], a[1, 1], a[1, 2], a[1, 3],
                a[2, 0], a[2, 1], a[2, 2], a[2, 3],
                a[3, 0], a[3, 1], a[3, 2], a[3, 3]);
        }
    }
}
