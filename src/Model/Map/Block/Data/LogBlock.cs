/*
 * Describes a wooden log that keeps one of four kinds in the low two metadata bits and its axis in
 * bits 2 and 3. GetMetaData packs both values, and GetFace reads them back to decide which faces
 * show the end-grain texture. The log takes its own builder from the factory.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LogBlock : Block
	{
		private Rect _topTexture;
		private readonly Rect[] _sideTextures = new Rect[4];

		public LogBlock(byte id)
			: base(id, BlockMaterial.Wood)
		{
		}

		private static readonly string[] LogTypes = new[]
		{
			LangResources.Blocks.WoodOak, LangResources.Blocks.WoodSpruce, LangResources.Blocks.WoodBirch,
			LangResources.Blocks.WoodJungle
		};

		private static readonly string[] LogNames = new string[LogTypes.Length];

		public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
		{
			BlockBuilder = blockBuilderFactory.CreateLogBlockBuilder();
			Vertices = BlockBuilder.Bounds2Vertices(DefaultSize);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			// Axis bits 0 put the end texture on top and bottom, 4 on left and right, and 8 on
			// front and back; 12 shows bark on every face.
			if ((metaData & 12) != 12)
			{
				switch (face)
				{
					case CubeFace.Top:
					case CubeFace.Bottom:
						if ((metaData & 12) == 0)
							return _topTexture;
						break;
					case CubeFace.Right:
					case CubeFace.Left:
						if ((metaData & 4) == 4)
							return _topTexture;
						break;
					case CubeFace.Front:
					case CubeFace.Back:
						if ((metaData & 8) == 8)
							return _topTexture;
						break;
				}
			}
			else
			{
				metaData ^= 12;
			}

			// The low two bits pick the bark texture; for example, metadata 6 means axis 4 and
			// kind 2.
			var meta = (metaData & 0x3);
			return _sideTextures.Length > meta ? _sideTextures[meta] : _sideTextures[0];
		}

		public override int SubBlocksCount
		{
			get { return LogTypes.Length; }
		}

		public override string GetName(byte metaData = 0)
		{
			var meta = (metaData & 0x3);
			return LogTypes.Length > meta ? LogNames[meta] : LogNames[0];
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos, byte currentSubBlock)
		{
			// Packs the axis into bits 2 and 3 and the sub block into bits 0 and 1. A direction
			// byte of 0 gives (2 - 0) << 2 = 8, and a byte of 4 gives (2 - 2) << 2 = 0, the
			// top-and-bottom end-grain case.
			return new BlockMetaData {DataLo = (byte)((2 - ((((byte) direction) >> 1) & 0x3)) << 2 | currentSubBlock)};
		}

		public override string GetDisplayName(byte metaData = 0)
		{
			return GetName(metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_topTexture = atlasResources.GetTextureRect("tree_top");
			_sideTextures[0] = atlasResources.GetTextureRect("tree_side");
			_sideTextures[1] = atlasResources.GetTextureRect("tree_spruce");
			_sideTextures[2] = atlasResources.GetTextureRect("tree_birch");
			_sideTextures[3] = atlasResources.GetTextureRect("tree_jungle");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < LogTypes.Length; i++)
			{
				LogNames[i] = LangResources.Get(LogTypes[i], "Blocks");
			}
		}
	}
}
