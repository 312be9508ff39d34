using System;

namespace Lib3D
{
    /// <summary>
    /// A 2D vector, used for texture coordinates, outline points and mouse positions
    /// </summary>
    public struct Vector2
    {
        public double X, Y;

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Parses "x y" as Scene2D.Save writes it, with the current culture.
        /// </summary>
        public Vector2(string text)
        {
            double[] values = Parse(text);
            X = values[0];
            Y = values[1];
        }

        public static Vector2 Identity
        {
            get { return new Vector2(1, 1); }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        /// <summary>
        /// Splits text on white space and parses each part as a number in the current culture.
        /// </summary>
        internal static double[] Parse(string text)
        {
            return Array.ConvertAll(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), double.Parse);
        }
    }
}
