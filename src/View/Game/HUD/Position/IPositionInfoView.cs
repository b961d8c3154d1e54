/*
 * HUD bar that shows a direction, a chunk position, a time span and optional local and world
 * coordinates, and raises click events for the bar and the teleport button.
 */
using System;

using Planet.Tools.Map;

using Uniject;

namespace Planet.View.Game.HUD.Position
{
    public interface IPositionInfoView : ITestableComponent, IBaseHUDView
    {
        event Action PositionBarClicked;
        event Action TeleportButtonClicked;

        int Height { get; }

        void UpdatePositionInfo(string direction, Vector2i chunkPosition, TimeSpan ttl, Vector3i? localPosition = null, Vector3i? worldPosition = null);
        void SetOffset(int pixels);
    }
}
