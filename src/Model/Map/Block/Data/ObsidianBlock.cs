/*
 * Stone variant that inherits all behaviour from StoneBlock unchanged.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class ObsidianBlock : StoneBlock
	{
		public ObsidianBlock(byte id)
			: base(id)
		{
		}
	}
}
