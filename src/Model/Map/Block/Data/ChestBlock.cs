/*
 * Wooden chest that acts as a container and carries the ITileEntityProvider marker. Top and bottom
 * share one texture, the Front face gets the front texture and the rest get the side texture.
 * GetFace does not turn faces by direction, so the front stays on the fixed Front face.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Model.Map.Block.Data.Buildings;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Wooden chest, opened by clicking it; its lock faces front.
    /// </summary>
    public class ChestBlock : ContainerBlock, ITileEntityProvider
    {
        private Rect _top;
        private Rect _side;
        private Rect _front;

        public ChestBlock(byte id)
            : base(id, BlockMaterial.Wood)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return face == CubeFace.Top || face == CubeFace.Bottom ? _top : face == CubeFace.Front ? _front : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetTextureRect("chest_top");
            _side = atlasResources.GetTextureRect("chest_side");
            _front = atlasResources.GetTextureRect("chest_front");
        }
    }
}
