// A plain stand-in for the OpenGL renderer, which cannot be had here: Draw paints the view control
// through System.Drawing with no depth buffer, sorting primitives far to near instead.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Lib3D
{
    /// <summary>
    /// Draws the tree under RootNode through Camera into ViewControl.
    /// </summary>
    public class GraphicsSystem : IDisposable
    {
        private Bitmap _Frame;

        public GraphicsSystem(Control viewControl)
        {
            ViewControl = viewControl;
            ClearColor = new Vector4(0, 0, 0, 1);
            Camera = new Camera();
            Camera.Aspect = Aspect;
        }

        public Control ViewControl { get; private set; }
        public Camera Camera { get; set; }
        public SceneNode RootNode { get; set; }
        public Vector4 ClearColor { get; set; }

        public double Aspect
        {
            get { return (double)ViewControl.ClientSize.Width / ViewControl.ClientSize.Height; }
        }

        /// <summary>
        /// Renders to a bitmap pass by pass, then the bounds of nodes with DrawBounds set, and
        /// copies the bitmap onto the view control.
        /// </summary>
        public void Draw()
        {
            Size size = ViewControl.ClientSize;
            if (size.Width <= 0 || size.Height <= 0) return;

            if (_Frame == null || _Frame.Size != size)
            {
                Dispose();
                _Frame = new Bitmap(size.Width, size.Height);
            }

            using (Graphics graphics = Graphics.FromImage(_Frame))
            {
                graphics.Clear(ToColor(ClearColor));

                var nodes = new List<KeyValuePair<SceneNode, Matrix>>();
                if (RootNode != null) Walk(RootNode, RootNode.Transform, nodes);

                var lights = new List<LightSceneNode>();
                var lightPositions = new List<Vector3>();
                foreach (var node in nodes)
                {
                    var light = node.Key as LightSceneNode;
                    if (light == null) continue;

                    lights.Add(light);
                    lightPositions.Add(node.Value * light.Position);
                }

                Matrix viewProjection = Camera.ProjectionMatrix * Camera.ViewMatrix;
                foreach (RenderPass pass in Enum.GetValues(typeof(RenderPass)))
                {
                    var primitives = new List<Primitive>();
                    foreach (var node in nodes)
                        foreach (Material material in node.Key.Materials)
                            if (material.Enabled && material.Pass == pass)
                                AddPrimitives(material, node.Value, viewProjection, lights, lightPositions, primitives);

                    // Far to near, so nearer primitives paint over farther ones; at equal depth in
                    // tree order, so that Extrude's axes lie over its grid.
                    foreach (Primitive primitive in primitives.OrderByDescending(p => p.Depth))
                        primitive.Draw(graphics);
                }

                foreach (var node in nodes)
                    if (node.Key.DrawBounds) DrawBox(graphics, node.Key, node.Value, viewProjection);
            }

            using (Graphics graphics = ViewControl.CreateGraphics())
                graphics.DrawImageUnscaled(_Frame, 0, 0);
        }

        public void Dispose()
        {
            if (_Frame != null) _Frame.Dispose();
            _Frame = null;
        }

        private static void Walk(SceneNode node, Matrix world, List<KeyValuePair<SceneNode, Matrix>> nodes)
        {
            nodes.Add(new KeyValuePair<SceneNode, Matrix>(node, world));
            foreach (SceneNode child in node)
                Walk(child, world * child.Transform, nodes);
        }

        /// <summary>
        /// Projects a point to window pixels and its depth from -1 (near) to 1 (far); false when it
        /// lies outside the near and far planes or behind the eye.
        /// </summary>
        private bool Project(Matrix worldViewProjection, Vector3 position, out PointF point, out double depth)
        {
            Vector3 p = worldViewProjection * position;
            Size size = ViewControl.ClientSize;

            point = new PointF((float)((p.X + 1) / 2 * size.Width), (float)((1 - p.Y) / 2 * size.Height));
            depth = p.Z;
            return Math.Abs(p.Z) <= 1;
        }

        private void AddPrimitives(Material material, Matrix world, Matrix viewProjection, List<LightSceneNode> lights, List<Vector3> lightPositions, List<Primitive> primitives)
        {
            GeometryBuffer buffer = material.GeometryBuffer;
            int corners = buffer.PrimitiveType == PrimitiveType.Points ? 1
                        : buffer.PrimitiveType == PrimitiveType.Lines ? 2
                        : buffer.PrimitiveType == PrimitiveType.Triangles ? 3 : 0;
            if (corners == 0) return;

            Matrix worldViewProjection = viewProjection * world;
            for (int i = 0; i + corners <= buffer.Indices.Count; i += corners)
            {
                var primitive = new Primitive { Material = material, Points = new PointF[corners], Vertices = new Vertex[corners] };
                bool visible = true;

                for (int k = 0; k != corners; ++k)
                {
                    double depth;
                    primitive.Vertices[k] = buffer.Vertices[buffer.Indices[i + k]];
                    visible &= Project(worldViewProjection, primitive.Vertices[k].Position, out primitive.Points[k], out depth);
                    primitive.Depth += depth / corners;
                }

                if (!visible || (corners == 3 && IsCulled(material.CullMode, primitive.Points))) continue;

                primitive.Color = material.DiffuseColor;
                if (corners == 3 && material.LightingEnabled)
                    primitive.Color = Light(material.DiffuseColor, world, primitive.Vertices, lights, lightPositions);

                primitives.Add(primitive);
            }
        }

        /// <summary>
        /// A triangle winds clockwise on screen when its area, with window Y growing downward, is
        /// positive.
        /// </summary>
        private static bool IsCulled(CullMode cullMode, PointF[] p)
        {
            double area = (p[1].X - p[0].X) * (p[2].Y - p[0].Y) - (p[2].X - p[0].X) * (p[1].Y - p[0].Y);

            return (cullMode == CullMode.Clockwise && area >= 0) || (cullMode == CullMode.CounterClockwise && area <= 0);
        }

        /// <summary>
        /// Flat shading: the diffuse colour times each light's colour, the cosine between the mean
        /// vertex normal and the light, and 1 / (1 + attenuation * distance).
        /// </summary>
        private static Vector4 Light(Vector4 diffuse, Matrix world, Vertex[] vertices, List<LightSceneNode> lights, List<Vector3> lightPositions)
        {
            Vector3 normal = Vector3.Normalize(world.TransformNormal(vertices[0].Normal + vertices[1].Normal + vertices[2].Normal));
            Vector3 center = world * ((vertices[0].Position + vertices[1].Position + vertices[2].Position) / 3);
            var light = new Vector3();

            for (int i = 0; i != lights.Count; ++i)
            {
                Vector3 toLight = lightPositions[i] - center;
                double distance = toLight.Length();
                double k = Math.Max(0, Vector3.Dot(normal, toLight / distance)) / (1 + lights[i].Attenuation * distance);

                light += new Vector3(lights[i].Color.X, lights[i].Color.Y, lights[i].Color.Z) * k;
            }

            return new Vector4(diffuse.X * light.X, diffuse.Y * light.Y, diffuse.Z * light.Z, diffuse.W);
        }

        private void DrawBox(Graphics graphics, SceneNode node, Matrix world, Matrix viewProjection)
        {
            node.CalcBounds();
            AABBox box = node.Bounds;
            if (box.IsEmpty) return;

            Matrix worldViewProjection = viewProjection * world;
            var corners = new PointF[8];
            bool visible = true;
            for (int i = 0; i != 8; ++i)
            {
                double depth;
                var corner = new Vector3((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z);
                visible &= Project(worldViewProjection, corner, out corners[i], out depth);
            }

            if (!visible) return;

            // Corners i and j share an edge when their indices differ in exactly one bit.
            using (var pen = new Pen(Color.White))
                for (int i = 0; i != 8; ++i)
                    for (int bit = 1; bit != 8; bit <<= 1)
                        if ((i & bit) == 0) graphics.DrawLine(pen, corners[i], corners[i | bit]);
        }

        private static Color ToColor(Vector4 color)
        {
            return Color.FromArgb(ToByte(color.X), ToByte(color.Y), ToByte(color.Z));
        }

        private static int ToByte(double value)
        {
            return (int)(255 * (value > 1 ? 1 : value > 0 ? value : 0));
        }

        /// <summary>
        /// A point, line or triangle in window pixels, ready to paint.
        /// </summary>
        private class Primitive
        {
            public Material Material;
            public PointF[] Points;
            public Vertex[] Vertices;
            public Vector4 Color;
            public double Depth;

            public void Draw(Graphics graphics)
            {
                Color color = ToColor(Color);
                float size = (float)Material.PointSize;

                if (Points.Length == 1)
                {
                    using (var brush = new SolidBrush(color))
                        graphics.FillRectangle(brush, Points[0].X - size / 2, Points[0].Y - size / 2, size, size);
                }
                else if (Points.Length == 2)
                {
                    using (var pen = new Pen(color, (float)Material.LineWidth))
                        graphics.DrawLine(pen, Points[0], Points[1]);
                }
                else if (Material.TextureEnabled && Material.Texture != null && FillTextured(graphics))
                {
                    // Darken the texture by the triangle's colour, as OpenGL modulates it.
                    double light = (Color.X + Color.Y + Color.Z) / 3;
                    using (var brush = new SolidBrush(System.Drawing.Color.FromArgb(255 - ToByte(light), 0, 0, 0)))
                        graphics.FillPolygon(brush, Points);
                }
                else
                {
                    using (var brush = new SolidBrush(color))
                        graphics.FillPolygon(brush, Points);
                }
            }

            /// <summary>
            /// Fills the triangle with its texture, tiled, through the affine map from texture
            /// pixels to window pixels; false when the texture coordinates span no area.
            /// </summary>
            private bool FillTextured(Graphics graphics)
            {
                Bitmap image = Material.Texture.Image;
                var t = Array.ConvertAll(Vertices, v => new PointF((float)(v.TexCoord.X * image.Width), (float)((1 - v.TexCoord.Y) * image.Height)));
                double ax = t[1].X - t[0].X, ay = t[1].Y - t[0].Y, bx = t[2].X - t[0].X, by = t[2].Y - t[0].Y;
                double cx = Points[1].X - Points[0].X, cy = Points[1].Y - Points[0].Y, dx = Points[2].X - Points[0].X, dy = Points[2].Y - Points[0].Y;
                double det = ax * by - bx * ay;
                if (det == 0) return false;

                double m11 = (cx * by - dx * ay) / det, m21 = (dx * ax - cx * bx) / det;
                double m12 = (cy * by - dy * ay) / det, m22 = (dy * ax - cy * bx) / det;
                using (var brush = new TextureBrush(image, WrapMode.Tile))
                {
                    brush.Transform = new System.Drawing.Drawing2D.Matrix((float)m11, (float)m12, (float)m21, (float)m22,
                        (float)(Points[0].X - m11 * t[0].X - m21 * t[0].Y), (float)(Points[0].Y - m12 * t[0].X - m22 * t[0].Y));
                    graphics.FillPolygon(brush, Points);
                }

                return true;
            }
        }
    }
}
