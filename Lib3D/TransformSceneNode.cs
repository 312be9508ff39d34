namespace Lib3D
{
    /// <summary>
    /// A scene node placed by a position, a rotation and a scale, which apply to its geometry and
    /// its children.
    /// </summary>
    public class TransformSceneNode : SceneNode
    {
        private Matrix _Rotation;

        public TransformSceneNode(GraphicsSystem graphicsSystem)
            : base(graphicsSystem)
        {
            Position = Vector3.Zero;
            Scale = new Vector3(1, 1, 1);
            _Rotation = Matrix.CreateIdentity();
        }

        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Translation, then rotation, then scale, as the matching OpenGL calls in that order.
        /// </summary>
        public override Matrix Transform
        {
            get { return Matrix.CreateTranslation(Position) * _Rotation * Matrix.CreateScaling(Scale); }
        }

        /// <summary>
        /// Sets the rotation from angles in degrees about the X, Y and Z axes, applied in that order
        /// as OpenGL calls.
        /// </summary>
        public void SetRotation(Vector3 degrees)
        {
            _Rotation = Matrix.CreateRotation(new Vector3(1, 0, 0), degrees.X)
                      * Matrix.CreateRotation(new Vector3(0, 1, 0), degrees.Y)
                      * Matrix.CreateRotation(new Vector3(0, 0, 1), degrees.Z);
        }
    }
}
