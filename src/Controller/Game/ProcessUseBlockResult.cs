/*
 * Outcome of using a block: success, the rented-chunk case, or failure.
 */
namespace Planet.Controller.Game
{
	public enum ProcessUseBlockResult
	{
		Success,
		RentChunk,
		Failed
	}
}
