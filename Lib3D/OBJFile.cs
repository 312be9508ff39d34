/*
 * Turns each material into a newmtl block of colours, power and texture in the .mtl list, and a
 * usemtl block of vertex lines and triangle faces in the .obj list. A running vertex offset links
 * the two halves, and both files are written only once every material is done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Lib3D
{
    /// <summary>
    /// Writes materials' triangles as a Wavefront OBJ file, with their colours and textures in a
    /// .mtl file beside it, in the form OBJSceneNode reads.
    /// </summary>
    public static class OBJFile
    {
        public static void Write(string file, List<Material> materials)
        {
            string mtlFile = Path.ChangeExtension(file, ".mtl");
            var obj = new List<string> { "mtllib " + Path.GetFileName(mtlFile) };
            var mtl = new List<string>();
            // OBJ indices start at 1 and count across the whole file, so each material's indices
            // shift by the vertices written before it; after a 4-vertex material, index 0 becomes
            // 5.
            int first = 1;

            foreach (Material material in materials)
            {
                mtl.Add("newmtl " + material.Name);
                mtl.Add(Format("Ka", material.AmbientColor.X, material.AmbientColor.Y, material.AmbientColor.Z));
                mtl.Add(Format("Kd", material.DiffuseColor.X, material.DiffuseColor.Y, material.DiffuseColor.Z));
                mtl.Add(Format("Ks", material.SpecularColor.X, material.SpecularColor.Y, material.SpecularColor.Z));
                mtl.Add(Format("Ns", material.Power));
                if (material.Texture != null) mtl.Add("map_Kd " + material.Texture.FileName);

                GeometryBuffer buffer = material.GeometryBuffer;
                obj.Add("usemtl " + material.Name);
                foreach (Vertex vertex in buffer.Vertices)
                {
                    obj.Add(Format("v", vertex.Position.X, vertex.Position.Y, vertex.Position.Z));
                    obj.Add(Format("vt", vertex.TexCoord.X, vertex.TexCoord.Y));
                    obj.Add(Format("vn", vertex.Normal.X, vertex.Normal.Y, vertex.Normal.Z));
                }

                // Only whole triples become faces; one or two leftover indices are dropped.
                for (int i = 0; i + 2 < buffer.Indices.Count; i += 3)
                {
                    // One index serves v, vt and vn, since each vertex wrote exactly one of each.
                    obj.Add(string.Format("f {0}/{0}/{0} {1}/{1}/{1} {2}/{2}/{2}",
                        first + buffer.Indices[i], first + buffer.Indices[i + 1], first + buffer.Indices[i + 2]));
                }

                first += buffer.Vertices.Count;
            }

            File.WriteAllLines(file, obj.ToArray());
            File.WriteAllLines(mtlFile, mtl.ToArray());
        }

        private static string Format(string keyword, params double[] values)
        {
            // "R" with the invariant culture keeps full precision and a '.' decimal point whatever
            // the locale.
            return keyword + " " + string.Join(" ", Array.ConvertAll(values, v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}
