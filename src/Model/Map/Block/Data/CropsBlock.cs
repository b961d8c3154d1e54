/*
 * Base for crops on farmland. The low three bits of the metadata are the growth stage, clamped to
 * the last entry of the Size and Textures tables, which subclasses may replace with shorter ones.
 * GetSize and GetOffset give a fixed-width box centred in the cell whose height rises with the
 * stage. GetFace returns that stage's texture for every face, and RegisterTexture loads one
 * texture per stage. Placement needs the block with Id 60 directly under the target cell.
 */
using System;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Crop grown on farmland. The metadata is the growth stage, which picks the size and the
    /// texture (TextureName + "_" + stage).
    /// </summary>
    public class CropsBlock : PlantBlock
    {
        private const int FarmlandId = 60;
        private static readonly Vector3[] GrowthSizes = Stages(8, 0.9f);
        private readonly Rect[] _textures = new Rect[8];

        public CropsBlock(byte id)
            : base(id, BlockMaterial.Plants)
        {
        }

        protected virtual Vector3[] Size
        {
            get { return GrowthSizes; }
        }

        protected virtual Rect[] Textures
        {
            get { return _textures; }
        }

        /// <summary>
        /// Sizes of the given width whose height grows evenly up to a full block.
        /// </summary>
        protected static Vector3[] Stages(int count, float width)
        {
            var result = new Vector3[count];
            for (var i = 0; i < count; i++)
                result[i] = new Vector3(width, (i + 1f) / count, width);
            return result;
        }

        private int Stage(byte metaData)
        {
            // Masking with 7 keeps 0..7, and the Min guards shorter tables: a carrot (4 stages)
            // with metadata 6 uses stage 3.
            return Math.Min(metaData & 7, Size.Length - 1);
        }

        public override Vector3 GetSize(byte metaData)
        {
            return Size[Stage(metaData)];
        }

        public override Vector3 GetOffset(byte metaData)
        {
            var size = GetSize(metaData);
            return new Vector3((1f - size.x) / 2, 0, (1f - size.z) / 2);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return Textures[Math.Min(metaData & 7, Textures.Length - 1)];
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            var groundPos = hitPosition + side + Vector3i.Down;
            var ground = map.GetBlock(groundPos.X, groundPos.Y, groundPos.Z);
            return ground != null && ground.Id == FarmlandId && base.CanBePlaced(map, side, hitPosition);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < Textures.Length; i++)
                Textures[i] = atlasResources.GetTextureRect(TextureName + "_" + i);
        }
    }
}
