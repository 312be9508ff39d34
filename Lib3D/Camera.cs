namespace Lib3D
{
    /// <summary>
    /// A camera with a gluLookAt view and either a glOrtho or a gluPerspective projection.
    /// </summary>
    public class Camera
    {
        private const double DegreesPerPixel = 0.5;

        public Camera()
        {
            Position = new Vector3(0, 0, 100);
            Target = Vector3.Zero;
            Up = new Vector3(0, 1, 0);

            OrthoProjection = false;
            Left = -1;
            Right = 1;
            Bottom = -1;
            Top = 1;

            FOV = 60;
            Aspect = 1;
            NearPlane = 1;
            FarPlane = 10000;
        }

        public Vector3 Position { get; set; }
        public Vector3 Target { get; set; }
        public Vector3 Up { get; set; }

        public bool OrthoProjection { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double Top { get; set; }

        /// <summary>
        /// Vertical field of view in degrees.
        /// </summary>
        public double FOV { get; set; }
        public double Aspect { get; set; }
        public double NearPlane { get; set; }
        public double FarPlane { get; set; }

        public Matrix ViewMatrix
        {
            get { return Matrix.CreateLookAt(Position, Target, Up); }
        }

        public Matrix ProjectionMatrix
        {
            get
            {
                if (OrthoProjection)
                    return Matrix.CreateOrtho(Left, Right, Bottom, Top, NearPlane, FarPlane);

                return Matrix.CreatePerspective(FOV, Aspect, NearPlane, FarPlane);
            }
        }

        /// <summary>
        /// Orbits the position about the target by the mouse's movement in pixels.
        /// </summary>
        public void RotateAroundTarget(Vector2 pixels)
        {
            Position = Target + Rotate(Position - Target, pixels);
        }

        /// <summary>
        /// Turns the view about the position by the mouse's movement in pixels.
        /// </summary>
        public void RotateAroundPosition(Vector2 pixels)
        {
            Target = Position + Rotate(Target - Position, pixels);
        }

        /// <summary>
        /// Turns offset sideways about Up and vertically about the view's right axis, and sets Up
        /// turned the same way and at right angles to the view.
        /// </summary>
        private Vector3 Rotate(Vector3 offset, Vector2 pixels)
        {
            Vector3 forward = Target - Position;
            Vector3 right = Vector3.Cross(forward, Up);
            Matrix rotation = Matrix.CreateRotation(Up, -pixels.X * DegreesPerPixel)
                            * Matrix.CreateRotation(right, -pixels.Y * DegreesPerPixel);

            Up = Vector3.Normalize(Vector3.Cross(rotation * right, rotation * forward));
            return rotation * offset;
        }
    }
}
