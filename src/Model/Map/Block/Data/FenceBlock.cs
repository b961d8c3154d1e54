/*
 * Models a fence post that grows toward solid neighbours. Its size, collision box and cursor box
 * are all recomputed from the four horizontal neighbours through CheckNeighborBlock, so the shape
 * needs no metadata. InitBuilder hooks up the fence builder and its vertices, and RegisterTexture
 * cuts the wood texture into side and top strips. The preview item uses a separate fence image,
 * and every face is reported visible.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

using UnityEngine;

using Rect = UnityEngine.Rect;
using Vector3 = UnityEngine.Vector3;

namespace Planet.Model.Map.Block.Data
{
    public class FenceBlock : Block
    {
        private Rect _textureFence;
        private Rect _textureSideFence;
        private Rect _textureTopFence;
        private Rect _textureItem;

        public FenceBlock(byte id) : base(id, BlockMaterial.Fence)
        {
            IsCube = false;
        }

        private static readonly Vector3 Size = new Vector3(0.25f, 1, 0.25f);
        /// <summary>
        /// HalfSize reads Size, and static initialisers run in declaration order, so Size must stay
        /// declared above it or HalfSize would be zero.
        /// </summary>
        private static readonly Vector3 HalfSize = Size / 2;

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateFenceBuilder();
            // Vertices is copied from the builder, so BlockBuilder must be assigned first.
            Vertices = BlockBuilder.Vertices;
        }
        public override Vector3 GetSize(byte metaData, IMap map, Vector3i position)
        {
            var result = new Vector3();

            // Steps through 0, 90, 180 and 270 to visit the right, back, left and forward
            // neighbours in turn.
            for (int i = 0; i < 360; i += 90)
            {
                var controlPosition = new Vector3i();

                switch (i)
                {
                    case 0:
                        controlPosition = Vector3i.Right;
                        break;
                    case 90:
                        controlPosition = Vector3i.Back;
                        break;
                    case 180:
                        controlPosition = Vector3i.Left;
                        break;
                    case 270:
                        controlPosition = Vector3i.Forward;
                        break;
                }

                var pos = position + controlPosition;

                if (CheckNeighborBlock(map, pos) == false)
                {
                    continue;
                }

                // Each solid neighbour extends the 0.25 post by 0.375 along its axis. Example:
                // solid right and left give x = 0.25 + 0.75 = 1, only right gives 0.625, and no
                // neighbours leaves (0.25, 1, 0.25).
                switch (i)
                {
                    case 0:
                    case 180:
                        result += new Vector3(0.5f - HalfSize.x, 0, 0);
                        break;
                    case 90:
                    case 270:
                        result += new Vector3(0, 0, 0.5f - HalfSize.z);
                        break;
                }
            }
            
            return Size + result;
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
                                     byte metaData = 0x00)
        {
            switch (face)
            {
                case CubeFace.Front:
                case CubeFace.Back:
                case CubeFace.Right:
                case CubeFace.Left:
                    return _textureFence;
                case CubeFace.Top:
                case CubeFace.Bottom:
                    return _textureTopFence;
            }

            // Any face value outside the six listed falls back to the side texture.
            return _textureFence;
        }
        
        public Rect GetSideFace()
        {
            return _textureSideFence;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Side strips are 0.2 of the wood width; the top piece is a 0.2 by 0.2 square moved by
            // Translate(1, 1).
            _textureFence = atlasResources.GetTextureRect("wood").Scale(0.2f, 1);
            _textureSideFence = atlasResources.GetTextureRect("wood").Scale(0.2f, 0.4f);
            _textureTopFence = atlasResources.GetTextureRect("wood").Scale(0.2f, 0.2f).Translate(1, 1);
            _textureItem = atlasResources.GetTextureRect("fence");
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _textureItem;
        }

        public override Vector3 GetCollisionSize(byte metaData, IMap map, Vector3i position)
        {
            // The collision box is 1.5 high, half a block above the drawn post.
            return GetSize(metaData, map, position) + new Vector3(0, 0.5f, 0);
        }

        public override Vector3 GetCollisionOffset(byte metaData, IMap map, Vector3i position)
        {
            // Starts at 0.375 on x and z, the offset of a bare 0.25 post, and drops each to 0 when
            // the box must reach the cell edge.
            Vector3 offset = new Vector3(0.5f - HalfSize.x, 0, 0.5f - HalfSize.z);

            // Because && binds tighter than ||, this reduces to whether the left neighbour is
            // solid, and the z test below reduces to the back neighbour. Example: a solid left
            // neighbour gives an x offset of 0.
            if (CheckNeighborBlock(map, position + Vector3i.Right)
                && CheckNeighborBlock(map, position + Vector3i.Left)
                || CheckNeighborBlock(map, position + Vector3i.Left))
            {
                offset -= new Vector3(0.5f - HalfSize.x, 0, 0);
            }

            if (CheckNeighborBlock(map, position + Vector3i.Forward)
                && CheckNeighborBlock(map, position + Vector3i.Back)
                || CheckNeighborBlock(map, position + Vector3i.Back))
            {
                offset -= new Vector3(0, 0, 0.5f - HalfSize.z);
            }
            
            return offset;
        }

        public override Vector3 GetCursorOffset(byte metaData, IMap map, Vector3i position)
        {
            // Each solid side pushes the offset toward that side by how much the size grew.
            // Example: only right solid gives size x 0.625, half 0.3125 and offset x 0.1875; solid
            // right and left cancel to 0.
            Vector3 offset = new Vector3();
            Vector3 halfSize = GetSize(metaData, map, position) / 2;

            if (CheckNeighborBlock(map, position + Vector3i.Right))
            {
                offset += new Vector3(0.5f - halfSize.x, 0, 0);
            }

            if (CheckNeighborBlock(map, position + Vector3i.Left))
            {
                offset += new Vector3(halfSize.x - 0.5f, 0, 0);
            }

            if (CheckNeighborBlock(map, position + Vector3i.Forward))
            {
                offset += new Vector3(0, 0, 0.5f - halfSize.z);
            }

            if (CheckNeighborBlock(map, position + Vector3i.Back))
            {
                offset += new Vector3(0, 0, halfSize.z - 0.5f);
            }

            return offset;
        }

        public override Vector3 GetCursorSize(byte metaData, IMap map, Vector3i position)
        {
            return GetSize(metaData, map, position) + DefaultCursorSize;
        }

        /// <summary>
        /// A neighbour counts only if it exists and is solid, so doors and fluids, which set
        /// IsSolid false, do not draw the fence toward them.
        /// </summary>
        public bool CheckNeighborBlock(IMap map, Vector3i position)
        {
            Block block = map.GetBlock(position.X, position.Y, position.Z);
            return block != null && block.IsSolid;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map,
            CubeFace? onlyFace = null)
        {
            byte visibleFaces = base.GetVisibleFaces(blockData, worldPos, map, onlyFace);

            // 0xFD | 0xFE alone is 0xFF, so every bit ends up set whatever the base returned.
            visibleFaces |= 0xFD;
            visibleFaces |= 0xFE;
            visibleFaces |= 0xF7;
            visibleFaces |= 0xFB;
            
            return visibleFaces;
        }
    }
}
