/*
 * Stone block that turns to face its placer through DirectionalBlock and acts as a container. The
 * constructor sets BlockContainer, IsInteractive is true and OnBlockActivated reports the click as
 * handled. It reuses the furnace top and side textures; only the front texture is its own.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Stone container whose front faces the player who placed it, like the furnace; used by
    /// clicking it.
    /// </summary>
    public class ContainerBlockDispenser : DirectionalBlock
    {
        private Rect _top;
        private Rect _side;
        private Rect _front;

        public ContainerBlockDispenser(byte id)
            : base(id, BlockMaterial.Rock)
        {
            BlockContainer = true;
        }

        public override bool IsInteractive
        {
            get { return true; }
        }

        public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
        {
            return true;
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Maps the world face to the block's own face for facing dir, so the front texture
            // follows the stored placement direction instead of staying on the world Front face.
            face = TransformFace(face, dir);
            return face == CubeFace.Front ? _front : face == CubeFace.Top || face == CubeFace.Bottom ? _top : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetTextureRect("furnace_top");
            _side = atlasResources.GetTextureRect("furnace_side");
            _front = atlasResources.GetTextureRect("dispenser_front");
        }
    }
}
