/*
 * Builds meshes for blocks that face a direction. For each visible face it copies the block's
 * vertices, rotates them by the block's rotation when the direction isn't North, adds the metadata
 * offset, and emits the face through the base BuildFace. Lighting uses the face as transformed by
 * block.TransformFace for that direction, both for the base shade and for the alpha coordinate
 * that is sampled.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public class AsymmetricBlockBuilder : BlockBuilder, IAsymmetricBlockBuilder
    {
        private readonly CubeFace[] _faces = new[]
        {
            CubeFace.Front,
            CubeFace.Back,
            CubeFace.Right,
            CubeFace.Left,
            CubeFace.Top,
            CubeFace.Bottom
        };

        public AsymmetricBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        /// <summary>
        /// Same face mask rules as the base Build: 0 reports failure, 128 reports success without
        /// geometry, and bit i selects _faces[i].
        /// </summary>
        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Model.Map.Block.Block block,
            CubeFace? onlyFace = null)
        {
            var direction = block.GetDirection(blockData.Metadata);
            var vertices = block.Vertices;
            var faces = block.GetVisibleFaces(blockData, worldPos, map, onlyFace);
            if (faces == 0)
                return false;
            if (faces == 128)
                return true;

            for (var i = 0; i < _faces.Length; i++)
            {
                if ((faces & (1 << i)) != 0)
                {
                    var face = _faces[i];
                    if (!onlyLight)
                    {
                        // Cloned because rotation and offset are written into this array; without
                        // the copy the block's shared vertex arrays would change on every build.
                        var buildVerts = (Vector3[]) vertices[i].Clone();
                        if (direction != CardinalDirections.North)
                        {
                            // The cast needs the block to be an AsymmetricBlock; any other block
                            // type with a non-North direction throws InvalidCastException here.
                            var rot = ((AsymmetricBlock) block).DirectionToRotation(direction);
                            for (var j = 0; j < buildVerts.Length; j++)
                                buildVerts[j] = rot*buildVerts[j];
                        }

                        for (var j = 0; j < buildVerts.Length; j++)
                        {
                            // The offset is added after rotation, so it is not rotated along with
                            // the vertices.
                            buildVerts[j] += block.GetOffset(blockData.Metadata);
                        }


                        BuildFace(face, block, (Vector3) localPos, mesh, buildVerts, blockData.Metadata);
                    }
                    var alphaCubeFace = block.TransformFace(face, direction);
                    Vector3i alphaCoord = worldPos + block.GetAlphaCoords(alphaCubeFace);
                    // Appends four colours, the default vertex count, with no regard for the
                    // length of buildVerts.
                    BuildFaceLight(map, alphaCubeFace, alphaCoord, mesh);
                }
            }

            return true;
        }
    }
}
