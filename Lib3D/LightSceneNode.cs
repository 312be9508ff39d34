namespace Lib3D
{
    /// <summary>
    /// A point light; the renderer lights every lit material with all lights in the tree.
    /// </summary>
    public class LightSceneNode : SceneNode
    {
        public LightSceneNode(GraphicsSystem graphicsSystem)
            : this(graphicsSystem, Vector3.Zero, new Vector4(1, 1, 1, 1), 0)
        {
        }

        public LightSceneNode(GraphicsSystem graphicsSystem, Vector3 position, Vector4 color, double attenuation)
            : base(graphicsSystem)
        {
            Position = position;
            Color = color;
            Attenuation = attenuation;
        }

        public LightSceneNode(LightSceneNode light)
            : base(light)
        {
            Position = light.Position;
            Color = light.Color;
            Attenuation = light.Attenuation;
        }

        public Vector3 Position { get; set; }
        public Vector4 Color { get; set; }

        /// <summary>
        /// Light falls off as 1 / (1 + Attenuation * distance).
        /// </summary>
        public double Attenuation { get; set; }
    }
}
