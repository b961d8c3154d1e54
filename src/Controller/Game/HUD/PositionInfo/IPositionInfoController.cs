/*
 * HUD bar that shows direction, chunk, time-to-live and optional local and world positions. It has
 * click events for the bar and the teleport button, a bar height, and a pixel offset setter.
 */
using System;
using Planet.Tools.Map;

namespace Planet.Controller.Game.HUD.PositionInfo
{
	public interface IPositionInfoController : IBaseHUDController
	{
		event Action PositionBarClick;
		event Action TeleportButtonClick;

		void UpdatePositionInfo(string direction, Vector2i chunkPosition, TimeSpan ttl, Vector3i? localPosition = null, Vector3i? worldPosition = null);
		int BarHeight { get; }
		void SetOffset(int pixels);
	}
}
