/*
 * Describes a plant block with three variants chosen by metadata, each with its own texture, size
 * and localized name. In every lookup, metadata past the last variant falls back to variant 0.
 * Names are kept in a static array filled by UpdateLocalization, so they stay null until it runs.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class GrassBlock : PlantBlock
	{
		private const float _crashParticleOffsetX = 0.025f;
		private const float _crashParticleOffsetY = 0.015f;

		public GrassBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
		}

		private static readonly string[] TextureNames = { "deadbush", "grass", "fern" };
		private static readonly Vector3[] Size = new [] { new Vector3(0.75f, 0.85f, 0.75f), new Vector3(1, 0.5f, 1),  new Vector3(0.8f, 0.8f, 0.8f) };
		/// <summary>
		/// Half sizes for each variant, used by GetOffset to centre the footprint.
		/// </summary>
		private readonly Vector3[] _halfSize = new [] { Size[0] / 2, Size[1] / 2, Size[2] / 2 };

		public static string[] GrassTypes = new[]
		{
			LangResources.Blocks.TallGrass, LangResources.Blocks.Grass, LangResources.Blocks.Fern
		};

		/// <summary>
		/// Shared by all instances and written only by UpdateLocalization.
		/// </summary>
		public static string[] GrassNames = new string[GrassTypes.Length];

		readonly Rect[] _textures = new Rect[3];

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return _textures.Length <= metaData ? _textures[0] : _textures[metaData];
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			for (int i = 0; i < TextureNames.Length; i++)
			{
				_textures[i] = atlasResources.GetTextureRect(TextureNames[i]);
			}
		}

		public override int SubBlocksCount
		{
			get { return 3; }
		}

		public override Vector3 GetSize(byte metaData)
		{
			return Size.Length > metaData ? Size[metaData] : Size[0];
		}

		public override Vector3 GetOffset(byte metaData)
		{
			// Centres the plant on x and z. Variant 0 is 0.75 wide with a half of 0.375, which
			// gives an offset of 0.125 on both axes; y stays 0.
			return Size.Length > metaData ? new Vector3(0.5f - _halfSize[metaData].x, 0, 0.5f - _halfSize[metaData].z) : new Vector3(0.5f - _halfSize[0].x, 0, 0.5f - _halfSize[0].z);
		}

		public override string GetName(byte metaData = 0)
		{
			return GrassTypes.Length <= metaData ? GrassNames[0] : GrassNames[metaData];
		}

		public override string GetDisplayName(byte metaData = 0)
		{
			return GetName(metaData);
		}

		public override Vector2 GetCrashParticleFace(byte metaData = 0)
		{
			// Takes the corner of the left preview face and nudges it by the two small fixed
			// offsets.
			return new Vector2(GetPreviewFace(CubeFace.Left, metaData).x + _crashParticleOffsetX, GetPreviewFace(CubeFace.Left, metaData).y + _crashParticleOffsetY);
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < GrassTypes.Length; i++)
			{
				GrassNames[i] = LangResources.Get(GrassTypes[i], "Blocks");
			}
		}
	}
}
