// Stand-in for Dummiesman's OBJImport asset: OBJLoader (Wavefront OBJ text to a GameObject with a mesh per object/group).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Dummiesman
{
    public class OBJLoader
    {
        private sealed class Part
        {
            public string Name;
            public readonly List<Vector3> Vertices = new List<Vector3>();
            public readonly List<int> Triangles = new List<int>();
            public readonly Dictionary<int, int> Remap = new Dictionary<int, int>();
        }

        /// <summary>
        /// Reads only v, o, g and f lines and skips vt, vn, usemtl and mtllib, so meshes get no UVs
        /// or normals and renderers no material, whereas the Dummiesman loader reads UVs, normals
        /// and materials.
        /// </summary>
        public GameObject Load(Stream input)
        {
            var positions = new List<Vector3>();
            var parts = new List<Part>();
            Part current = null;
            var name = "default";
            using (var reader = new StreamReader(input))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var tokens = line.Replace('\t', ' ').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length == 0 || tokens[0].StartsWith("#"))
                        continue;
                    switch (tokens[0])
                    {
                        case "v":
                            positions.Add(new Vector3(-Number(tokens, 1), Number(tokens, 2), Number(tokens, 3)));
                            break;
                        case "o":
                        case "g":
                            name = tokens.Length > 1 ? string.Join(" ", tokens, 1, tokens.Length - 1) : "default";
                            current = null;
                            break;
                        case "f":
                            if (current == null)
                            {
                                current = new Part { Name = name };
                                parts.Add(current);
                            }
                            AddFace(current, tokens, positions);
                            break;
                    }
                }
            }

            var root = new GameObject("WavefrontObject");
            foreach (var part in parts)
            {
                var child = new GameObject(part.Name);
                child.transform.SetParent(root.transform, false);
                var mesh = new Mesh { name = part.Name };
                mesh.vertices = part.Vertices.ToArray();
                mesh.triangles = part.Triangles.ToArray();
                mesh.RecalculateBounds();
                child.AddComponent<MeshFilter>().mesh = mesh;
                child.AddComponent<MeshRenderer>();
            }
            return root;
        }

        private static void AddFace(Part part, string[] tokens, List<Vector3> positions)
        {
            var corners = new List<int>();
            for (var i = 1; i < tokens.Length; i++)
            {
                var index = int.Parse(tokens[i].Split('/')[0], CultureInfo.InvariantCulture);
                index = index < 0 ? positions.Count + index : index - 1;
                if (index < 0 || index >= positions.Count)
                    throw new FormatException("OBJ face refers to a missing vertex: " + tokens[i]);
                if (!part.Remap.TryGetValue(index, out var local))
                {
                    local = part.Vertices.Count;
                    part.Vertices.Add(positions[index]);
                    part.Remap[index] = local;
                }
                corners.Add(local);
            }
            for (var i = 1; i + 1 < corners.Count; i++)
            {
                part.Triangles.Add(corners[0]);
                part.Triangles.Add(corners[i + 1]);
                part.Triangles.Add(corners[i]);
            }
        }

        private static float Number(string[] tokens, int index)
        {
            return index < tokens.Length ? float.Parse(tokens[index], CultureInfo.InvariantCulture) : 0f;
        }
    }
}
