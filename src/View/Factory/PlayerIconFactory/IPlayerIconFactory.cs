/*
 * Internal factory that creates a skin icon for a given skin under a parent transform, tied to a
 * draggable camera.
 */
using Planet.Enums;
using Planet.View.Shared.PlayerIcon.SkinPlayerIcon;
using Uniject;

namespace Planet.View.Factory.PlayerIconFactory
{
    interface IPlayerIconFactory
    {
        ISkinPlayerIcon CreateSkinPlayerIcon(Skin skin, UIDraggableCamera uiDraggableCamera, ITransform parent);
    }
}
