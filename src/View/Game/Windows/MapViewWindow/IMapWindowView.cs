/*
 * Map window that shows a position with a teleport button label, is initialized from the last map
 * position, exposes the last correct coordinates, and raises teleport and home clicks.
 */
using System;

using Planet.Tools.Map;

using Uniject;

namespace Planet.View.Game.Windows.MapViewWindow
{
    public interface IMapWindowView : ITestableComponent, IInteractableView
    {
        event Action<Vector2i> TeleportButtonClick;
        event Action HomeButtonClick;

        void Show(Vector2i position, string teleportButtonText);

        Vector3i LastCorrectCoordinates { get; }

        void Initialize(Vector3i lastMapPosition);
    }
}
