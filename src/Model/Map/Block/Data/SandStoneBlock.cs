/*
 * Rock block with three variants chosen by metadata, each showing one texture on every face and
 * having a localized name. Values past the last variant fall back to variant 0. Names stay null
 * until UpdateLocalization fills the static array.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class SandStoneBlock : Block
	{
		private readonly Rect[] _sideTextures = new Rect[3];

		public SandStoneBlock(byte id)
			: base(id, BlockMaterial.Rock)
		{
		}

		/// <summary>
		/// Index order must match SandstoneTypes and the three texture slots.
		/// </summary>
		private static readonly string[] TextureNames = new[] { "sandstone_side", "sandstone_chieseled", "sandstone_smooth"};
		private static readonly string[] SandstoneTypes = new[]
			{LangResources.Blocks.SandStone, LangResources.Blocks.ChiseledSandstone, LangResources.Blocks.SmoothSandStone};
		private static readonly string[] SandstoneNames = new string[SandstoneTypes.Length];

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// The face argument is ignored, so each variant looks the same from every side.
			return _sideTextures.Length > metaData ? _sideTextures[metaData] : _sideTextures[0];
		}

		public override int SubBlocksCount
		{
			get { return 3; }
		}

		public override string GetName(byte metaData = 0)
		{
			return SandstoneTypes.Length > metaData ? SandstoneNames[metaData] : SandstoneNames[0];
		}

		public override string GetDisplayName(byte metaData = 0)
		{
			return GetName(metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < TextureNames.Length; i++)
			{
				_sideTextures[i] = atlasResources.GetTextureRect(TextureNames[i]);
			}
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < SandstoneTypes.Length; i++)
			{
				SandstoneNames[i] = LangResources.Get(SandstoneTypes[i], "Blocks");
			}
		}
	}
}
