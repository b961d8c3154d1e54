/*
 * Outcome of removing or building a block, as returned by IBlockInteractionController.
 */
namespace Planet.Controller.Game
{
	public enum ProcessBlockResult
	{
		Success,
		SpawnZone,
		Failed,
		RentChunk
	}
}
