namespace Planet.Tools.Map
{
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Appends quads to mesh lists. A quad's four corners come in the order left bottom, left top,
    /// right top, right bottom; AddFaceIndices must run before AddVertices.
    /// </summary>
    public static class BuildUtils
    {
        /// <summary>
        /// Two triangles (v, v+2, v+1) and (v, v+3, v+2) for the quad starting at vertexCount: the
        /// block tables list corners counter-clockwise seen from outside, and Unity draws the
        /// clockwise side.
        /// </summary>
        public static void AddFaceIndices(int vertexCount, List<int> indices)
        {
            indices.Add(vertexCount);
            indices.Add(vertexCount + 2);
            indices.Add(vertexCount + 1);
            indices.Add(vertexCount);
            indices.Add(vertexCount + 3);
            indices.Add(vertexCount + 2);
        }

        public static void AddVertices(List<Vector3> vertices, Vector3[] faceVertices, Vector3 offset)
        {
            for (var i = 0; i < faceVertices.Length; i++)
            {
                vertices.Add(faceVertices[i] + offset);
            }
        }

        /// <summary>
        /// The rect's corners in quad order; a rect with negative width or height gives a mirrored
        /// face.
        /// </summary>
        public static void AddFaceUV(Rect uv, List<Vector2> uvs)
        {
            uvs.Add(new Vector2(uv.x, uv.y));
            uvs.Add(new Vector2(uv.x, uv.y + uv.height));
            uvs.Add(new Vector2(uv.x + uv.width, uv.y + uv.height));
            uvs.Add(new Vector2(uv.x + uv.width, uv.y));
        }
    }
}
