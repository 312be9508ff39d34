using System;
using System.Collections.Generic;

namespace Lib3D
{
    /// <summary>
    /// Vertices and the indices that join them into primitives.
    /// </summary>
    public class GeometryBuffer : IDisposable
    {
        public GeometryBuffer(GraphicsSystem graphicsSystem)
        {
            GraphicsSystem = graphicsSystem;
            Vertices = new List<Vertex>();
            Indices = new List<int>();
            PrimitiveType = PrimitiveType.Triangles;
        }

        public GeometryBuffer(GeometryBuffer buffer)
        {
            GraphicsSystem = buffer.GraphicsSystem;
            Vertices = new List<Vertex>(buffer.Vertices);
            Indices = new List<int>(buffer.Indices);
            PrimitiveType = buffer.PrimitiveType;
        }

        public GraphicsSystem GraphicsSystem { get; private set; }
        public List<Vertex> Vertices { get; set; }
        public List<int> Indices { get; set; }
        public PrimitiveType PrimitiveType { get; set; }

        /// <summary>
        /// Stands where the upload to OpenGL stood; the System.Drawing renderer reads Vertices and
        /// Indices as they are, so compiled or not a buffer draws the same.
        /// </summary>
        public void Compile()
        {
        }

        /// <summary>
        /// Releases the buffer's geometry.
        /// </summary>
        public void Dispose()
        {
            Vertices.Clear();
            Indices.Clear();
        }

        /// <summary>
        /// Appends the closed prism of an outline: point (x, y) stands at (x, 0, y) and
        /// (x, height, y). The outline has a negative area, as Scene3D hands it, so it winds
        /// counter-clockwise seen from above since outline Y becomes Z; normals then face out and
        /// front faces wind counter-clockwise seen from outside.
        /// </summary>
        public void Extrude(List<Vector2> outline, double height)
        {
            int count = outline.Count;
            Vector3 up = new Vector3(0, height, 0);
            for (int i = 0; i != count; ++i)
            {
                Vector3 a = new Vector3(outline[i].X, 0, outline[i].Y);
                Vector3 b = new Vector3(outline[(i + 1) % count].X, 0, outline[(i + 1) % count].Y);
                Vector3 normal = Vector3.Cross(b - a, up);

                // A zero-length edge, such as a point clicked twice, has no wall.
                if (normal.Length() == 0) continue;

                normal = Vector3.Normalize(normal);
                int first = AddVertex(a, normal);
                AddVertex(b, normal);
                AddVertex(b + up, normal);
                AddVertex(a + up, normal);
                Indices.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
            }

            if (count < 3) return;

            int top = Vertices.Count;
            foreach (Vector2 p in outline)
                AddVertex(new Vector3(p.X, height, p.Y), new Vector3(0, 1, 0));

            int bottom = Vertices.Count;
            foreach (Vector2 p in outline)
                AddVertex(new Vector3(p.X, 0, p.Y), new Vector3(0, -1, 0));

            List<int> triangles = Triangulate(outline);
            for (int i = 0; i != triangles.Count; i += 3)
            {
                Indices.AddRange(new[] { top + triangles[i], top + triangles[i + 1], top + triangles[i + 2] });
                Indices.AddRange(new[] { bottom + triangles[i], bottom + triangles[i + 2], bottom + triangles[i + 1] });
            }
        }

        /// <summary>
        /// Box mapping: each position, transformed and times scale, projected on the axis plane that
        /// faces the vertex normal most.
        /// </summary>
        public void CalcTextureCoordinates(Matrix transform, double scale)
        {
            for (int i = 0; i != Vertices.Count; ++i)
            {
                Vertex vertex = Vertices[i];
                Vector3 p = transform * vertex.Position * scale;
                double x = Math.Abs(vertex.Normal.X), y = Math.Abs(vertex.Normal.Y), z = Math.Abs(vertex.Normal.Z);

                if (x >= y && x >= z)
                    vertex.TexCoord = new Vector2(p.Z, p.Y);
                else if (y >= z)
                    vertex.TexCoord = new Vector2(p.X, p.Z);
                else
                    vertex.TexCoord = new Vector2(p.X, p.Y);

                Vertices[i] = vertex;
            }
        }

        private int AddVertex(Vector3 position, Vector3 normal)
        {
            Vertices.Add(new Vertex(position, normal, new Vector2()));
            return Vertices.Count - 1;
        }

        /// <summary>
        /// z of (b - a) x (c - a): negative when a, b, c turn as an outline of negative area does.
        /// </summary>
        private static double Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        /// <summary>
        /// Ear clipping of an outline of negative area, so that concave outlines work; returns the
        /// triangles as index triples in the outline's winding.
        /// </summary>
        private static List<int> Triangulate(List<Vector2> outline)
        {
            var remaining = new List<int>();
            for (int i = 0; i != outline.Count; ++i) remaining.Add(i);

            var triangles = new List<int>();
            while (remaining.Count > 3)
            {
                int count = remaining.Count;

                // Without an ear, as in a degenerate outline, the first corner is clipped so that
                // clipping still ends.
                int ear = 0;
                for (int i = 0; i != count; ++i)
                {
                    if (IsEar(outline, remaining, i))
                    {
                        ear = i;
                        break;
                    }
                }

                triangles.AddRange(new[] { remaining[(ear + count - 1) % count], remaining[ear], remaining[(ear + 1) % count] });
                remaining.RemoveAt(ear);
            }

            triangles.AddRange(remaining);
            return triangles;
        }

        private static bool IsEar(List<Vector2> outline, List<int> remaining, int i)
        {
            int count = remaining.Count;
            int ia = remaining[(i + count - 1) % count], ib = remaining[i], ic = remaining[(i + 1) % count];
            Vector2 a = outline[ia], b = outline[ib], c = outline[ic];

            // A reflex or straight corner is no ear.
            if (Cross(a, b, c) >= 0) return false;

            foreach (int j in remaining)
            {
                if (j == ia || j == ib || j == ic) continue;

                Vector2 p = outline[j];
                if (Cross(a, b, p) <= 0 && Cross(b, c, p) <= 0 && Cross(c, a, p) <= 0) return false;
            }

            return true;
        }
    }
}
