/*
 * Crop block with four growth stages, each with its own size and texture, passed to the CropsBlock
 * base through the Size and Textures overrides.
 */
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PotatoBlock : CropsBlock
	{
		/// <summary>
		/// Stage heights rise from 0.22 to 0.95 while the width stays at 0.9.
		/// </summary>
		private readonly Vector3[] _size = new Vector3[]
			{new Vector3(0.9f, 0.22f, 0.9f), new Vector3(0.9f, 0.38f, 0.9f), new Vector3(0.9f, 0.55f, 0.9f), new Vector3(0.9f, 0.95f, 0.9f)};

		private readonly Rect[] _textures = new Rect[4];

		public PotatoBlock(byte id)
			: base(id)
		{
		}

		protected override Vector3[] Size
		{
			get { return _size; }
		}

		protected override Rect[] Textures
		{
			get { return _textures; }
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			// Loads the four stage textures, potatoes_0 to potatoes_3.
			for (int i = 0; i < _textures.Length; i++)
			{
				Textures[i] = atlasResources.GetTextureRect("potatoes_" + i);
			}
		}
	}
}
