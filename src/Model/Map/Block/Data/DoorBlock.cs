/*
 * Models a two-block door whose state is packed into its metadata byte. Bits 0x03 hold the facing,
 * 0x04 is the open flag, 0x08 marks the upper half and 0x10 marks a door joined to a matching
 * neighbour. GetMetaData builds the lower and upper bytes at placement, and DependentPut then adds
 * the upper half. OnBlockActivated and BreakBlock act on both halves, finding the partner one
 * block up or down from bit 0x08. The size, offset and collision methods mask with 0x07, so the
 * open bit picks a different case and turns the thin slab onto the other axis.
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

namespace Planet.Model.Map.Block.Data
{
    public class DoorBlock : Block
    {
        /// <summary>
        /// Side rectangles per face: index 0 is used when bit 0x08 is clear and index 1 when it is
        /// set (see GetFace). RegisterTexture fills them and must run before GetFace hands them
        /// out.
        /// </summary>
        private readonly Rect[] _back = new Rect[2];
        private readonly Rect[] _forward = new Rect[2];
        private readonly Rect[] _left = new Rect[2];
        private readonly Rect[] _right = new Rect[2];
        /// <summary>
        /// Top and bottom share one strip of the lower texture that is 1/8 high.
        /// </summary>
        private Rect _down;
        private Rect _up;

        public DoorBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            // Neither a full cube nor solid. FenceBlock.CheckNeighborBlock tests IsSolid, so
            // fences do not extend toward a door.
            IsCube = false;
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateDoorBlockBuilder();
        }

        public override bool IsInteractive { get { return true; } }

        public override Vector3 GetSize(byte metaData)
        {
            // The mask keeps the open bit, so opening moves a door into the other group. Facing
            // 0x01 closed is 0x01 and gives (1, 1, 1/8); opened it is 0x05 and gives (1/8, 1, 1).
            // Bits 0x08 and 0x10 are masked off, so both halves and joined doors get the same
            // size.
            switch (metaData & 0x07)
            {
                case 0x01:
                case 0x03:
                case 0x04:
                case 0x06:
                    return new Vector3(1f, 1f, 1f / 8);
                case 0x00:
                case 0x02:
                case 0x05:
                case 0x07:
                    return new Vector3(1f / 8, 1f, 1f);
                default:
                    return Vector3.one;
            }
        }

        public override Vector3 GetCursorSize(byte metaData)
        {
            // Adds 1.05 to the height, so the cursor box is about 2.05 high and covers both
            // halves; GetCursorOffset shifts it toward the other half.
            return GetSize(metaData) + new Vector3(0.05f, 1.05f, 0.05f);
        }

        /// <summary>
        /// The offset depends on facing, the open bit (0x04) and the joined bit
        /// (0x10), so a joined pair swings away from each other.
        /// </summary>
        public override Vector3 GetOffset(byte metaData)
        {
            bool isJoined = (metaData & 0x10) == 0x10;
            bool isOpen = (metaData & 0x04) == 0x04;

            var offset = new Vector3();

            // Each case pairs a closed facing with the next facing opened, because the masked
            // value includes the open bit: 0x03 sits with 0x04, which is facing 0x00 open. Worked
            // example: 0x15 (facing 0x01, open, joined) masks to 0x05, takes (0, 0, -1) and is
            // negated at the end to (0, 0, 1).
            switch (metaData & 0x07)
            {
                case 0x03:
                case 0x04:
                    if (isOpen) offset.Set(0f, 0f, 0f);
                    else if (isJoined) offset.Set(0f, 0f, 0f);
                    else offset.Set(1f, 0f, 1f);
                    break;
                case 0x01:
                case 0x06:
                    if (isOpen)
                    {
                        if (isJoined) offset.Set(-1f, 0f, -1f);
                        else offset.Set(1f, 0f, 1f);
                    }
                    else
                    {
                        if (isJoined) offset.Set(1f, 0f, 1f);
                        else offset.Set(0f, 0f, 0f);
                    }
                    break;
                case 0x02:
                case 0x07:
                    if (isOpen)
                    {
                        if (isJoined) offset.Set(-1f, 0f, 0f);
                        else offset.Set(1f, 0f, 0f);
                    }
                    else
                    {
                        if (isJoined) offset.Set(1f, 0f, 0f);
                        else offset.Set(0f, 0f, 1f);
                    }
                    break;
                case 0x00:
                case 0x05:
                    if (isOpen)
                    {
                        if (isJoined) offset.Set(0f, 0f, -1f);
                        else offset.Set(0f, 0f, 1f);
                    }
                    else
                    {
                        // Facing 0x00 closed while joined takes the mirrored corner of the
                        // unjoined offset.
                        if (isJoined) offset.Set(0f, 0f, 1f);
                        else offset.Set(1f, 0f, 0f);
                    }
                    break;
                default:
                    return Vector3.zero;
            }
            // The negation applies only when the door is both open and joined. In the 0x03/0x04
            // case the open entry is zero, so the sign change has no effect there.
            return isOpen && isJoined ?
                -offset :
                offset;
        }

        public override Vector3 GetCollisionOffset(byte metaData)
        {
            bool isJoined = (metaData & 0x10) == 0x10;
            bool isOpen = (metaData & 0x04) == 0x04;

            var offset = new Vector3();

            // The collision slab sits at 0 or at 1 - 1/8 = 0.875 along one axis, and only the
            // open-and-joined combination swaps between the two. Example: 0x03 closed gives (0, 0,
            // 0.875), while 0x14 (facing 0x00, open, joined) masks to 0x04 and gives zero.
            switch (metaData & 0x07)
            {
                case 0x03:
                case 0x04:
                    if (isOpen && isJoined)
                        offset.Set(0f, 0f, 0f);
                    else
                        offset.Set(0f, 0f, 1f - (1.0f / 8));
                    break;
                case 0x01:
                case 0x06:
                    if (isOpen && isJoined)
                        offset.Set(0f, 0f, 1f - (1.0f / 8));
                    else
                        offset.Set(0f, 0f, 0f);
                    break;
                case 0x02:
                case 0x07:
                    if (isOpen && isJoined)
                        offset.Set(1f - (1.0f / 8), 0f, 0f);
                    else
                        offset.Set(0f, 0f, 0f);
                    break;
                case 0x00:
                case 0x05:
                    if (isOpen && isJoined)
                        offset.Set(0f, 0f, 0f);
                    else
                        offset.Set(1f - (1.0f / 8), 0f, 0f);
                    break;
                default:
                    return Vector3.zero;
            }
            return offset;
        }

        public override Vector3 GetCursorOffset(byte metaData)
        {
            // Bit 0x08 set (upper half) moves the cursor down half a block and clear moves it up,
            // so the tall box from GetCursorSize reaches across both halves.
            return GetCollisionOffset(metaData)
                + new Vector3(0f, (metaData & 0x08) == 0x08 ? -0.5f : 0.5f, 0f);
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Only the low two bits count, so the open, upper and joined flags never change the
            // direction. The codes match those GetMetaData writes: East 0x02, West 0x00, South
            // 0x03, North 0x01.
            switch (direction & 0x03)
            {
                case 0x03:
                    return CardinalDirections.South;
                case 0x01:
                    return CardinalDirections.North;
                case 0x00:
                    return CardinalDirections.West;
                case 0x02:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
                                     byte metaData = 0x00)
        {
            // A set bit 0x08 selects index 1, which RegisterTexture fills from the "_upper"
            // texture for front and back. Top and bottom ignore the bit.
            bool isLower = (metaData & 0x08) == 0x08;

            switch (face)
            {
                case CubeFace.Front:
                    return _forward[isLower ? 1 : 0];
                case CubeFace.Back:
                    return _back[isLower ? 1 : 0];
                case CubeFace.Right:
                    return _right[isLower ? 1 : 0];
                case CubeFace.Left:
                    return _left[isLower ? 1 : 0];
                case CubeFace.Top:
                    return _up;
                case CubeFace.Bottom:
                    return _down;
            }
            // Any face value outside the six listed gets an empty rectangle.
            return new Rect(0f, 0f, 0f, 0f);
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // pos is the cell beside the clicked face, where the lower half would go, and upPos is
            // where the upper half goes.
            var pos = hitPosition + (Vector3i)side;
            var upPos = pos + Vector3i.Up;
            var topBlockData = map.GetBlockData(upPos.X, upPos.Y, upPos.Z);
            var potencialTopBlock = map.GetBlock(upPos.X, upPos.Y, upPos.Z);
            // A destroyable block above whose material is not replaceable leaves no room for the
            // upper half.
            if (topBlockData.IsDestroyable && !potencialTopBlock.Material.Replaceable)
            {
                return false;
            }

            var bootomBlock = map.GetBlock(pos.X, pos.Y, pos.Z);
            // hasGrowth is true when the target cell is empty or its block's material is neither
            // grass nor snow, so placement into such a cell is refused.
            bool hasGrowth = 
                !(bootomBlock != null && (bootomBlock.Material == BlockMaterial.Grass
                       || bootomBlock.Material == BlockMaterial.Snow));

            Vector3i potencialSupportPos = pos + Vector3i.Down;
            var potencialSupport = map.GetBlock(potencialSupportPos.X, potencialSupportPos.Y,
                                                potencialSupportPos.Z);

            // Support needs a block below that exists, is not transparent, is not leaves and does
            // not have id 44.
            bool isSupported = potencialSupport != null && !potencialSupport.IsTransparent && 
                potencialSupport.Material != BlockMaterial.Leaves && potencialSupport.Id != 44;

            // Placement is accepted only against the top face of the clicked block, and only after
            // the base class check also passes.
            return isSupported && hasGrowth && base.CanBePlaced(map, side, hitPosition) && side == CardinalDirections.Top;
        }

        public override BlockMetaData GetMetaData(
            CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            var metaData = new BlockMetaData();
            Vector3i dirVector;
            // Each facing gets its code and a probe vector one level above the clicked cell and
            // one step sideways. Any other direction, such as Top or Bottom, falls back to code
            // 0x02 with probe (-1, 1, 0).
            switch (direction)
            {
                case CardinalDirections.East:
                    metaData.DataLo = 0x02;
                    dirVector = new Vector3i(0, 1, -1);
                    break;
                case CardinalDirections.West:
                    metaData.DataLo = 0x00;
                    dirVector = new Vector3i(0, 1, 1);
                    break;
                case CardinalDirections.South:
                    metaData.DataLo = 0x03;
                    dirVector = new Vector3i(-1, 1, 0);
                    break;
                case CardinalDirections.North:
                    metaData.DataLo = 0x01;
                    dirVector = new Vector3i(1, 1, 0);
                    break;
                default:
                    metaData.DataLo = 0x02;
                    dirVector = new Vector3i(-1, 1, 0);
                    break;
            }

            Vector3i connectPos = cursorPos + dirVector;
            BlockData connectBlockData = map.GetBlockData(connectPos.X, connectPos.Y, connectPos.Z);
            // Only a door of this id whose metadata equals the plain code (closed, lower half, not
            // joined) joins the new one. Example: North gives 0x01 and probes cursorPos + (1, 1,
            // 0); a matching door there makes DataLo 0x11.
            if (connectBlockData.Id != 0 && connectBlockData.Id == Id && connectBlockData.Metadata == metaData.DataLo)
            {
                metaData.DataLo |= 0x10;
            }

            // The upper half copies the lower byte with 0x08 set, so in the example DataHi is 0x19
            // and both halves share the facing and joined bits.
            metaData.DataHi = (byte)(metaData.DataLo | 0x8);

            return metaData;
        }

        public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService,
                                              Vector3i position, BlockData blockData)
        {
            // The half is read from Data before it is rewritten. The partner lies one block below
            // an upper half and one block above a lower half.
            bool isUpperBlock = (blockData.Data & 0x08) == 0x08;

            // Flips only the open bit and writes the block back without changing anything else.
            blockData.Data = (byte)(blockData.Metadata ^ 0x04);
            blocksProcessService.PutBlock(blockData.Id, blockData.Metadata, position, false);

            Vector3i posUpOrDown = position + (isUpperBlock ? Vector3i.Down : Vector3i.Up);
            BlockData ud = map.GetBlockData(posUpOrDown);

            // The partner is flipped only when its open bit differs from this block's, so a
            // partner already in step is left alone.
            if (((blockData.Metadata & 0x04) == 0x04) != ((ud.Metadata & 0x04) == 0x04))
            {
                ud.Data = (byte)(ud.Metadata ^ 0x04);
                blocksProcessService.PutBlock(ud.Id, ud.Metadata, posUpOrDown, false);
            }
            return true;
        }

        public override byte GetVisibleFaces(
            BlockData blockData, Vector3i worldPos, IMap map, CubeFace? onlyFace = null)
        {
            // Bits 0-3 start set, so the four side faces are always reported visible; the loop
            // tests only entries 4 and 5 of Vector3i.Directions.
            byte visibleFaces = 0x0F;
            Vector3i locPos = Chunk.ToLocalPosition(worldPos); // local coordinates
            Vector2i mapPos = Chunk.ToChunkPosition(worldPos);
            IChunk chunk = map.GetChunk(mapPos);
            for (int i = 4; i < 6; i++)
            {
                BlockData neighbourData;
                Vector3i nPos = locPos + Vector3i.Directions[i];

                // A neighbour inside the same chunk is read from the chunk directly; one across a
                // chunk edge is read through the map with world coordinates.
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

                // A neighbour with id 0xFF leaves its bit clear.
                if (neighbourData.Id == 0xFF)
                {
                    continue;
                }

                // A face shows next to an empty cell (id 0) or a transparent-textured block of a
                // different id, so another door block above or below hides it.
                if (neighbourData.Id == 0
                    || (neighbourData.IsTransparentTexture && neighbourData.Id != blockData.Id))
                {
                    visibleFaces |= (byte)(1 << i);
                }
            }
            return visibleFaces;
        }

        public override void DependentPut(IBlocksProcessService blockProcessService, byte blockData, Vector3i blockPos)
        {
            if ((blockData & 0x8) == 0x8) // upper part
            {
                return;
            }
            // Only the lower half adds its partner, putting its own byte with 0x08 set one block
            // up and then running the base behaviour; an upper half does neither.
            blockProcessService.PutBlock(Id, (byte)(blockData | 0x8), blockPos + Vector3i.Up, false);
            base.DependentPut(blockProcessService, blockData, blockPos);
        }

        public bool IsDoorOpen(IMap map, int x, int y, int z)
        {
            // Reads bit 0x04 of whichever half is given; OnBlockActivated flips the bit on both
            // halves.
            return (map.GetBlockData(x, y, z).Metadata & 0x04) != 0;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Texture names are TextureName plus "_lower" or "_upper". The front rectangles are
            // the back ones scaled by -1 on the first axis, which flips them relative to the back.
            string lowerTextureName = TextureName + "_lower";
            string upperTextureName = TextureName + "_upper";

            // front
            _forward[0] = atlasResources.GetTextureRect(lowerTextureName).Scale(-1, 1);
            _forward[1] = atlasResources.GetTextureRect(upperTextureName).Scale(-1, 1);
            
            // back
            _back[0] = atlasResources.GetTextureRect(lowerTextureName);
            _back[1] = atlasResources.GetTextureRect(upperTextureName);
            
            // right
            _right[0] = atlasResources.GetTextureRect(lowerTextureName).Scale(1.0f / 8, 1);
            // The edges use a strip 1/8 wide, matching the 1/8 thickness from GetSize, and both
            // index slots take the lower texture.
            _right[1] = atlasResources.GetTextureRect(lowerTextureName).Scale(1.0f / 8, 1);
            
            // left
            _left[0] = atlasResources.GetTextureRect(lowerTextureName).Scale(1.0f / 8, 1);
            _left[1] = atlasResources.GetTextureRect(lowerTextureName).Scale(1.0f / 8, 1);

            // Top and bottom use a strip 1/8 high, matching the same thickness.
            _up = atlasResources.GetTextureRect(lowerTextureName).Scale(1, 1.0f / 8);
            _down = atlasResources.GetTextureRect(lowerTextureName).Scale(1, 1.0f / 8);
        }

        public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map,
            Vector3i position, Vector3i direction)
        {
            // Reacts only to changes reported from direction Up. If the cell at position then
            // holds no block, the block above is broken with no particle light and no event.
            if (direction != Vector3i.Up)
            {
                return;
            }
            if (map.GetBlock(position.X, position.Y, position.Z) == null)
            {
                BreakBlock(map, blockProcessService, position + Vector3i.Up, null, false);
            }
        }

        public override void BreakBlock(IMap map, IBlocksProcessService blockProcessService,
            Vector3i position, float? particlesLight = null, bool sendEvent = true)
        {
            // Non-door cells are ignored, so a call on a cell that is already cleared removes
            // nothing.
            BlockData localBd = map.GetBlockData(position.X, position.Y, position.Z);
            if (!localBd.IsDoor)
            {
                return;
            }
            bool isUp = (localBd.Data & 0x8) == 0x8;
            // At most one removal carries the event, the lower half's, and only when sendEvent is
            // true. The event goes with this removal when this is the lower half, and with the
            // partner below when this is the upper half.
            blockProcessService.RemoveBlock(position, !isUp & sendEvent);

            // Despite its name, upPos is the partner cell, which is one block below when this is
            // the upper half.
            Vector3i upPos = isUp ? position + Vector3i.Down : position + Vector3i.Up;
            BlockData upBlock = map.GetBlockData(upPos.X, upPos.Y, upPos.Z);
            if (upBlock.IsDoor)
            {
                blockProcessService.RemoveBlock(upPos, isUp & sendEvent);
            }
        }

        public Vector3i BottomDoorCoord(IMap map, Vector3i position)
        {
            // Returns the lower half's position, stepping down one block when bit 0x08 marks an
            // upper half; it does not check that the cell holds a door.
            BlockData localBd = map.GetBlockData(position.X, position.Y, position.Z);
            bool isUp = (localBd.Data & 0x8) == 0x8;
            return isUp ? position + Vector3i.Down : position;
        }
    }
}
