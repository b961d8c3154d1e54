/*
 * Base for fluid blocks: not solid, light opacity 3, and face culling that hides faces between
 * cells of the same fluid. GetVisibleFaces builds a bit mask from the six neighbours.
 * IsTheSameFluid groups ids 8 with 9 and 10 with 11, so each pair counts as one fluid.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public abstract class FluidBlock : Block
    {
        protected FluidBlock(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
            LightOpacity = 3;
            IsSolid = false;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map,
            CubeFace? onlyFace = null)
        {
            byte visibleFaces = 0;
            Vector3i locPos = Chunk.ToLocalPosition(worldPos); // local coordinates
            Vector2i mapPos = Chunk.ToChunkPosition(worldPos);
            IChunk chunk = map.GetChunk(mapPos);
            for (int i = 0; i < 6; i++)
            {
                // With onlyFace set, only that face is tested, which relies on CubeFace values
                // lining up with the Vector3i.Directions indices.
                if (onlyFace.HasValue && onlyFace.Value != (CubeFace)i)
                {
                    continue;
                }
                BlockData neighbourData;
                Vector3i nPos = locPos + Vector3i.Directions[i];

                if (nPos.X >= 0 && nPos.X < Chunk.Width
                    && nPos.Y >= 0 && nPos.Y < Chunk.Height
                    && nPos.Z >= 0 && nPos.Z < Chunk.Length)
                {
                    neighbourData = chunk.GetBlockData(nPos);
                }
                else
                {
                    Vector3i worldNeighbourPos = worldPos + Vector3i.Directions[i];
                    neighbourData = map.GetBlockData(worldNeighbourPos.X,
                        worldNeighbourPos.Y, worldNeighbourPos.Z);
                }

                // A neighbour with id 0xFF sets bit 7 instead of the face's own bit.
                if (neighbourData.Id == 0xFF)
                {
                    visibleFaces |= 1 << 7;
                }
                else if (neighbourData.Id == 0 
                    || (neighbourData.IsTransparentTexture && neighbourData.Id != blockData.Id
                        && !IsTheSameFluid(neighbourData.Id)))
                {
                    // A face is visible next to an empty cell, or next to a transparent-textured
                    // block unless that block has the same id or belongs to the same fluid group.
                    visibleFaces |= (byte)(1 << i);
                }
            }
            return visibleFaces;
        }

        private bool IsTheSameFluid(byte nearBlockId)
        {
            switch (Id)
            {
                case 8:
                case 9:
                    return nearBlockId == 8 || nearBlockId == 9;
                case 10:
                case 11:
                    return nearBlockId == 10 || nearBlockId == 11;
                default:
                    return false;
            }
        }
    }
}
