/*
 * Builds flat cloud layers. GenerateCloud fills a size by size grid of 0 and 1 cells from simplex
 * noise at a random offset, scaled by squared distance from the centre so the edges are sparser.
 * RenderCloud turns each 1 cell into a unit quad in mesh data, with triangle indices filed under
 * the clouds atlas.
 */
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Environment
{
    public class CloudGenerator : ICloudGenerator
    {
        private readonly IAtlasResources _atlasResources;
        private readonly IMeshDataFactory _meshDataFactory;

        public CloudGenerator(IAtlasResources atlasResources, IMeshDataFactory meshDataFactory)
        {
            _atlasResources = atlasResources;
            _meshDataFactory = meshDataFactory;
        }

        /// <summary>
        /// The four corners of a unit square in the y = -0.5 plane; RenderCloud shifts them by each
        /// cell's x and z.
        /// </summary>
        private static readonly Vector3[] CloudCellVertices =
            {
                new Vector3(-0.5f, -0.5f, -0.5f),
                new Vector3(-0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, 0.5f),
                new Vector3(0.5f, -0.5f, -0.5f)
            };

        public byte[][] GenerateCloud(int size, float density)
        {
            var result = new byte[size][];
            // A random shift of the noise sample point, so each call gives a different pattern.
            var offset = Random.Range(-10000, 10000);
            var halfSize = size/2;
            var halfSizeVector = new Vector2i(halfSize, halfSize);
            float maxDist = halfSize*halfSize;

            for (var x = 0; x < size; x++)
            {
                result[x] = new byte[size];
                var xPrime = x + offset;
                for (var y = 0; y < size; y++)
                {
                    var yPrime = y + offset;
                    var den = PerlinSimplexNoise.noise(xPrime/5.0f, yPrime/5.0f);
                    // The noise is multiplied by twice the squared distance over halfSize², then
                    // clamped to 0..1. The centre therefore gets 0 and is filled whenever density
                    // is above 0. At a corner of a size-20 grid, distance² is 200 and maxDist is
                    // 100, so the noise is multiplied by 4.
                    den = Mathf.Clamp01(den*(Vector2i.DistanceSquared(halfSizeVector, new Vector2i(x, y))/maxDist)*2);
                    if (den < density)
                    {
                        result[x][y] = 1;
                    }
                }
            }

            return result;
        }

        public IMeshData RenderCloud(byte[][] cloud)
        {
            var meshData = _meshDataFactory.Create();
            var indices = meshData.GetIndices(_atlasResources.CloudsAtlas);
            // GetLength(0) is the outer array length; each inner array is walked by its own
            // Length, so rows may differ in length.
            for (var x = 0; x < cloud.GetLength(0); x++)
            {
                for (var z = 0; z < cloud[x].Length; z++)
                {
                    if (cloud[x][z] == 0)
                        continue;
                    // The indices are added first, based on the current vertex count, so they
                    // point at the four vertices appended right after.
                    BuildUtils.AddFaceIndices(meshData.Vertices.Count, indices);
                    BuildUtils.AddVertices(meshData.Vertices, CloudCellVertices, new Vector3(x, 0, z));
                }
            }
            return meshData;
        }
    }
}
