/*
 * Builds a scene node from a Wavefront OBJ text file in one pass over its lines. Vertex lines are
 * appended to three shared lists. Each face line becomes new vertices and triangle indices in the
 * geometry buffer of the material that is current at that point. A mtllib line loads named
 * materials into a dictionary, so that a later usemtl finds their colours and texture. Faces look
 * up the lists as they stand when read, so the vertex data a face uses must come before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Lib3D
{
    /// <summary>
    /// A model read from a Wavefront OBJ file, one material for each usemtl group.
    /// </summary>
    public class OBJSceneNode : TransformSceneNode
    {
        /// <summary>
        /// Hold the file's v, vt and vn entries in file order; Index turns a 1-based face reference
        /// into a position here.
        /// </summary>
        private List<Vector3> _Positions = new List<Vector3>();
        private List<Vector2> _TexCoords = new List<Vector2>();
        private List<Vector3> _Normals = new List<Vector3>();

        /// <summary>
        /// Reads v, vt, vn, f, usemtl and mtllib lines and skips all others; textures are loaded
        /// through the loader, relative to the file's folder.
        /// </summary>
        public OBJSceneNode(string file, TextureLoader loader)
            : base(loader.GraphicsSystem)
        {
            Name = Path.GetFileName(file);
            string folder = Path.GetDirectoryName(file);
            var library = new Dictionary<string, Material>();
            // Faces that come before any usemtl go into the default material that the base
            // SceneNode constructor put first in Materials.
            Material current = Materials[0];

            foreach (var line in ReadLines(file))
            {
                string[] parts = line.Key;
                string rest = line.Value;
                switch (parts[0])
                {
                    case "v":
                        _Positions.Add(new Vector3(Number(parts[1]), Number(parts[2]), Number(parts[3])));
                        break;
                    case "vt":
                        // A vt line with only one number gets V = 0, and any third value is
                        // ignored.
                        _TexCoords.Add(new Vector2(Number(parts[1]), parts.Length > 2 ? Number(parts[2]) : 0));
                        break;
                    case "vn":
                        _Normals.Add(new Vector3(Number(parts[1]), Number(parts[2]), Number(parts[3])));
                        break;
                    case "f":
                        AddFace(current.GeometryBuffer, parts);
                        break;
                    case "mtllib":
                        // The whole rest of the line is used rather than parts[1], so a library
                        // name containing spaces stays whole; it is resolved against the OBJ
                        // file's folder.
                        ReadLibrary(Path.Combine(folder, rest), folder, loader, library);
                        break;
                    case "usemtl":
                        // A name no library defined gets a plain new material, stored under that
                        // name so a later usemtl of the same name reuses it.
                        if (!library.TryGetValue(rest, out current))
                        {
                            current = new Material(GraphicsSystem);
                            current.Name = rest;
                            library.Add(rest, current);
                        }
                        // The check keeps a material from being listed twice when usemtl switches
                        // back to it, so its faces keep filling one buffer.
                        if (!Materials.Contains(current)) Materials.Add(current);
                        break;
                }
            }

            // The default material stays only if faces came before the first usemtl.
            Materials.RemoveAll(m => m.GeometryBuffer.Indices.Count == 0);
        }

        /// <summary>
        /// Each newmtl line starts a material and stores it under its name, replacing any earlier
        /// one of that name; the following Ka, Kd, Ks, Ns and map_Kd lines set that material, and
        /// all other lines are ignored.
        /// </summary>
        private void ReadLibrary(string file, string folder, TextureLoader loader, Dictionary<string, Material> library)
        {
            Material material = null;

            foreach (var line in ReadLines(file))
            {
                string[] parts = line.Key;
                string rest = line.Value;
                switch (parts[0])
                {
                    case "newmtl":
                        material = new Material(GraphicsSystem);
                        material.Name = rest;
                        library[rest] = material;
                        break;
                    case "Ka":
                        material.AmbientColor = Color(parts);
                        break;
                    case "Kd":
                        material.DiffuseColor = Color(parts);
                        break;
                    case "Ks":
                        material.SpecularColor = Color(parts);
                        break;
                    case "Ns":
                        material.Power = Number(parts[1]);
                        break;
                    case "map_Kd":
                        // The texture path is combined with the OBJ file's folder, and the loader
                        // is asked for it.
                        material.Texture = loader.Get(Path.Combine(folder, rest));
                        break;
                }
            }
        }

        /// <summary>
        /// Each non-empty line of a file as its words, paired with the rest of the line after the
        /// first word.
        /// </summary>
        private static IEnumerable<KeyValuePair<string[], string>> ReadLines(string file)
        {
            foreach (string rawLine in File.ReadAllLines(file))
            {
                string line = rawLine.Trim();
                // A null separator splits on any white space and RemoveEmptyEntries drops runs of
                // it, so "v  1  2 3" gives four parts.
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // Blank or all-space lines are skipped; comment lines such as "# x" are returned
                // but match no case in the callers.
                if (parts.Length != 0)
                    yield return new KeyValuePair<string[], string>(parts, line.Substring(parts[0].Length).Trim());
            }
        }

        /// <summary>
        /// Adds a face of corners v, v/vt, v//vn or v/vt/vn, fanned into triangles; corners without
        /// a normal take the face's.
        /// </summary>
        private void AddFace(GeometryBuffer buffer, string[] parts)
        {
            // A corner like "3//5" splits into ["3", "", "5"], and the empty middle part means no
            // texture coordinate.
            var corners = new List<string[]>();
            for (int i = 1; i != parts.Length; ++i)
                corners.Add(parts[i].Split('/'));

            Vector3 a = _Positions[Index(corners[0][0])];
            Vector3 b = _Positions[Index(corners[1][0])];
            Vector3 c = _Positions[Index(corners[2][0])];
            // Built from the first three corners by the right-hand rule, this is used only for
            // corners with no normal of their own; a face needs at least three corners.
            Vector3 faceNormal = Vector3.Normalize(Vector3.Cross(b - a, c - a));

            // Each corner gets its own new vertex, so vertices are never shared between faces and
            // first is where this face's vertices begin.
            int first = buffer.Vertices.Count;
            foreach (string[] corner in corners)
            {
                Vector2 texCoord = corner.Length > 1 && corner[1].Length != 0 ? _TexCoords[Index(corner[1])] : new Vector2();
                Vector3 normal = corner.Length > 2 && corner[2].Length != 0 ? _Normals[Index(corner[2])] : faceNormal;
                buffer.Vertices.Add(new Vertex(_Positions[Index(corner[0])], normal, texCoord));
            }

            // Fan triangulation: corners 0..3 of a quad give (first, first+1, first+2) and (first,
            // first+2, first+3), so n corners give n - 2 triangles.
            for (int i = 1; i + 1 < corners.Count; ++i)
                buffer.Indices.AddRange(new[] { first, first + i, first + i + 1 });
        }

        /// <summary>
        /// OBJ indices count from 1.
        /// </summary>
        private static int Index(string text)
        {
            // "1" gives 0, the first entry of a list.
            return int.Parse(text, CultureInfo.InvariantCulture) - 1;
        }

        private static Vector4 Color(string[] parts)
        {
            // Only the first three numbers are read, and alpha is always 1.
            return new Vector4(Number(parts[1]), Number(parts[2]), Number(parts[3]), 1);
        }

        private static double Number(string text)
        {
            // The invariant culture makes "1.5" parse the same on any machine's locale, unlike the
            // Vector3(string) constructor.
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
