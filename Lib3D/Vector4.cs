namespace Lib3D
{
    /// <summary>
    /// A 4D vector, used for colours as red, green, blue and alpha
    /// </summary>
    public struct Vector4
    {
        public double X, Y, Z, W;

        public Vector4(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Parses "r g b a" as XML scenes hold it, with the current culture.
        /// </summary>
        public Vector4(string text)
        {
            double[] values = Vector2.Parse(text);
            X = values[0];
            Y = values[1];
            Z = values[2];
            W = values[3];
        }
    }
}
