/*
 * Buffers vertices, UVs and colours for one mesh and hands out indices per atlas. It can rotate or
 * translate the geometry, and ToMesh uploads it into a Unity Mesh and renderer.
 */
using System;
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map
{
    public interface IMeshData
    {
        event Action<IMeshData> Disposing;

        List<Vector3> Vertices { get; }
        List<Vector2> Uv { get; }
        List<Color32> Colors { get; }

        List<int> GetIndices(IAtlas atlas);
        bool ToMesh(Mesh mesh, MeshRenderer renderer, Vector3i? debugChunkletPos = null);
        void Rotate(Quaternion rotation);
        void Translate(Vector3 translate);
        void Prepare();
        void Dispose();
    }
}
