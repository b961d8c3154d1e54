/*
 * Joins the map at an optional position, restoring the last position by default, or rejoins it
 * with a protocol position, a chunk list and a tick.
 */
using System.Collections.Generic;
using Planet.Tools.Map;
using protocol;

namespace Planet.Controller.Game
{
	public interface IGameProcessController
	{
		void JoinMap(Vector2i? position = null, bool restoreLastPosition = true);
		void RejoinMap(pMapPosition mapPosition, List<pChunkPosition> pChunkPositions, long tick);
	}
}
