/*
 * Keeps an editable outline as a list of 2D points and turns it into two drawable buffers: a
 * closed loop of line segments in Materials[0] and the bare vertices in Materials[1]. Points are
 * placed in 3D at height 1 (2D X becomes X, 2D Y becomes Z). The signed area of the outline
 * decides winding and sets the buffers' color. After Points changes, CreateGeometryBuffers must be
 * called again or the drawing shows the old outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lib3D;

namespace Extrude
{
    public class Polygon : SceneNode
    {
        public Polygon(GraphicsSystem graphicsSystem)
            : base(graphicsSystem)
        {
            // -1 lies outside every point index.
            Sel = -1;
            Points = new List<Vector2>();

            Materials[0].LightingEnabled = false;
            Materials[0].BlendEnabled = false;

            Materials[0].DiffuseColor = new Vector4(0.0, 0.0, 1.0, 1.0);
            Materials[0].LineWidth = 1.0;
            Materials[0].PointSize = 4.0;
            Materials[0].Pass = RenderPass.Solid;

            // The base constructor is relied on to create Materials[0]; this adds the second
            // material, which draws points.
            Materials.Add(new Material(GraphicsSystem));

            Materials[1].LightingEnabled = false;
            Materials[1].BlendEnabled = false;

            Materials[1].DiffuseColor = new Vector4(0.0, 0.0, 1.0, 1.0);
            Materials[1].LineWidth = 1.0;
            Materials[1].PointSize = 4.0;
            Materials[1].Pass = RenderPass.Solid;
        }

        public Polygon(Polygon polygon)
            : base(polygon)
        {
            Sel = polygon.Sel;
            // The copy gets its own list, so adding or removing points on it leaves the source's
            // list unchanged.
            Points = new List<Vector2>(polygon.Points);
        }

        public int Sel { get; set; }

        public List<Vector2> Points { get; set; }
        
        public void SwapWinding()
        {
            SwapWinding(Points);
            CreateGeometryBuffers(true);
        }

        /// <summary>
        /// Reverses in place by swapping from both ends toward the middle. [A,B,C] becomes [C,B,A]
        /// with B unmoved. With zero or one point nothing is swapped.
        /// </summary>
        public void SwapWinding(List<Vector2> points)
        {
            int si = 0;
            int se = points.Count - 1;

            for (; si < se; si++, se--)
            {
                var temp = points[si];
                points[si] = points[se];
                points[se] = temp;
            }
        }

        /// <summary>
        /// Shoelace formula, with the last point wrapping to the first. For the square
        /// (0,0),(1,0),(1,1),(0,1) the terms are 0+1+1+0=2, giving 1.0. The reversed order gives
        /// -1.0. An empty list returns 0.
        /// </summary>
        public double GetArea()
        {
            double area = 0.0;

            for (int index = 0; index != Points.Count; index++)
            {
                var p0 = Points[index];
                var p1 = Points[(index + 1) % Points.Count];

                area += p0.X * p1.Y;
                area -= p0.Y * p1.X;
            }

            return area * 0.5;
        }

        public void CreateGeometryBuffers(bool setWindingColor)
        {
            var color = new Vector4(0.4, 0.4, 0.4, 1.0);

            Materials[0].GeometryBuffer = CreateLineBuffer();
            Materials[1].GeometryBuffer = CreatePointBuffer();

            if (setWindingColor)
            {
                // Negative area is blue. Zero or positive area is red, so a degenerate outline
                // with zero area shows red.
                color = GetArea() < 0.0 ? new Vector4(0.0, 0.0, 1.0, 1.0) : new Vector4(1.0, 0.0, 0.0, 1.0);
            }

            // This overrides the blue set in the constructor on every material, lines and points
            // alike.
            foreach (var material in Materials)
            {
                material.DiffuseColor = color;
            }
        }

        private GeometryBuffer CreateLineBuffer()
        {
            var geometryBuffer = CreateGeometryBuffer();

            geometryBuffer.PrimitiveType = PrimitiveType.Lines;

            // Pairs i with i+1 wrapping around, so three vertices give 0-1, 1-2, 2-0. A single
            // vertex yields the pair 0-0, and no vertices yield no indices.
            for (int index = 0; index != geometryBuffer.Vertices.Count; index++)
            {
                geometryBuffer.Indices.Add(index);
                geometryBuffer.Indices.Add((index + 1) % geometryBuffer.Vertices.Count);
            }

            return geometryBuffer;
        }

        private GeometryBuffer CreatePointBuffer()
        {
            var geometryBuffer = CreateGeometryBuffer();

            geometryBuffer.PrimitiveType = PrimitiveType.Points;

            for (int index = 0; index != geometryBuffer.Vertices.Count; index++)
            {
                geometryBuffer.Indices.Add(index);
            }

            return geometryBuffer;
        }

        private GeometryBuffer CreateGeometryBuffer()
        {
            var geometryBuffer = new GeometryBuffer(GraphicsSystem);

            for (int index = 0; index != Points.Count; index++)
            {
                var p = Points[index];

                // The normal and texture coordinate are left zero because both materials draw with
                // lighting off.
                geometryBuffer.Vertices.Add(new Vertex(new Vector3(p.X, 1.0, p.Y), new Vector3(), new Vector2()));
            }

            return geometryBuffer;
        }
    }
}
