/*
 * Looks up block definitions by numeric id or by name, and exposes the atlas resources they draw
 * from.
 */
using Planet.Model.Atlas;

namespace Planet.Model.Map.Block
{
	public interface IBlockSet
	{
		Block this[int id] { get; }
		Block this[string name] { get; }
		int BlocksCount { get; }
		bool IsPresent(int id);
		IAtlasResources AtlasResources { get; }
	}
}
