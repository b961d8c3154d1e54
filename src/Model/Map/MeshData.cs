/*
 * Collects mesh geometry in growable lists, keeps triangle indices per atlas type, and uploads it
 * into a Unity Mesh and MeshRenderer. Callers fill Vertices, Uv and Colors, append to index lists
 * from GetIndices, may move the vertices, then call ToMesh. Prepare copies the lists into arrays
 * once and keeps those arrays until Clear. ToMesh then disposes, which empties everything and
 * raises Disposing.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map
{
    public class MeshData : IMeshData
    {
        private bool _isPrepared;
        private Color32[] _colorsArray;
        private Vector3[] _verticesArray;
        private Vector2[] _uvArray;
        private Material[] _materialsArray;
        private int[][] _indicesArray;
        /// <summary>
        /// One entry per atlas type; each becomes one sub-mesh with its own material.
        /// </summary>
        private readonly IndexedDictionary<AtlasType, MaterialIndices> _materialIndices = new IndexedDictionary<AtlasType, MaterialIndices>();

        public static readonly IMeshData Empty = new MeshData();

        public event Action<IMeshData> Disposing;

        public MeshData()
        {
            Vertices = new List<Vector3>();
            Uv = new List<Vector2>();
            Colors = new List<Color32>();
        }

        public List<Vector3> Vertices { get; private set; }
        public List<Vector2> Uv { get; private set; }
        public List<Color32> Colors { get; private set; }

        /// <summary>
        /// Returns the live index list for the atlas's type and creates it on first use. The entry
        /// keeps the material of the first atlas seen for that type.
        /// </summary>
        public List<int> GetIndices(IAtlas atlas)
        {
            if (!_materialIndices.ContainsKey(atlas.Type))
                _materialIndices.Add(atlas.Type, new MaterialIndices {AtlasType = atlas.Type, Material = atlas.Material, Indices = new List<int>()});

            return _materialIndices[atlas.Type].Indices;
        }

        private void Clear()
        {
            _isPrepared = false;
            _verticesArray = null;
            _uvArray = null;
            _colorsArray = null;
            _indicesArray = null;
            _materialsArray = null;
            Vertices.Clear();
            Uv.Clear();
            Colors.Clear();
            _materialIndices.Clear();
        }

        /// <summary>
        /// Returns false only when there are colours but no vertices and the colour count differs
        /// from the mesh's vertex count, e.g. 24 colours for 36 vertices; the data is then
        /// discarded.
        /// </summary>
        public bool ToMesh(Mesh mesh, MeshRenderer renderer, Vector3i? debugChunkletPos = null)
        {
            if (mesh == null)
                mesh = new Mesh();

            // With no vertices, the mesh is either recoloured with its geometry kept, or cleared.
            if (Vertices.Count == 0)
            {
                if (Colors.Count > 0)
                {
                    // The colours come from the cached array, which is filled only by Prepare.
                    if (Colors.Count == mesh.vertexCount)
                    {
                        Prepare();
                        mesh.colors32 = _colorsArray;
                    }
                    else
                    {
                        Logger.LogWarning(string.Format("Mesh {2} is invalid! meshData colors: {0}, mesh vertices: {1}", Colors.Count, mesh.vertexCount,
                                                        debugChunkletPos.HasValue ? debugChunkletPos.Value.ToString() : "unknown"));
                        Dispose();
                        return false;
                    }
                }
                else
                {
                    mesh.Clear();
                }
            }
            else
            {
                mesh.Clear();

                Prepare();

                mesh.vertices = _verticesArray;
                mesh.colors32 = _colorsArray;
                mesh.uv = _uvArray;
                // Sub-mesh i gets index array i and material i, both in the order Prepare sorted
                // them into.
                mesh.subMeshCount = _materialIndices.Count;
                renderer.materials = _materialsArray;
                for (var i = 0; i < _materialIndices.Count; i++)
                    mesh.SetTriangles(_indicesArray[i], i);
            }

            // Both success paths end here, so the data must be refilled before the next call.
            Dispose();
            return true;
        }

        /// <summary>
        /// Changes only the list; arrays cached by an earlier Prepare keep the old positions.
        /// </summary>
        public void Rotate(Quaternion rotation)
        {
            for (var i = 0; i < Vertices.Count; i++)
                Vertices[i] = rotation * Vertices[i];
        }

        public void Translate(Vector3 translate)
        {
            for (var i = 0; i < Vertices.Count; i++)
                Vertices[i] += translate;
        }

        /// <summary>
        /// A second call before Clear returns early, so lists that have grown since the first call
        /// are not copied again.
        /// </summary>
        public void Prepare()
        {
            if (_isPrepared)
                return;

            _verticesArray = Vertices.ToArray();
            _colorsArray = Colors.ToArray();
            _uvArray = Uv.ToArray();
            _materialsArray = new Material[_materialIndices.Count];
            _indicesArray = new int[_materialIndices.Count][];

            _materialIndices.Keys.Sort();
            // Values are ordered by atlas type, like the keys, so material i and index array i
            // come from one entry, in enum order rather than first-use order.
            _materialIndices.Values.Sort((a, b) => a.AtlasType.CompareTo(b.AtlasType));
            for (var i = 0; i < _materialIndices.Count; i++)
            {
                _materialsArray[i] = _materialIndices.Values[i].Material;
                _indicesArray[i] = _materialIndices.Values[i].Indices.ToArray();
            }

            _isPrepared = true;
        }

        public void Dispose()
        {
            Clear();
            OnDisposing();
        }

        private void OnDisposing()
        {
            if (Disposing != null) Disposing(this);
        }

        private class MaterialIndices
        {
            public AtlasType AtlasType { get; set; }
            public Material Material { get; set; }
            public List<int> Indices { get; set; }
        }
    }
}
