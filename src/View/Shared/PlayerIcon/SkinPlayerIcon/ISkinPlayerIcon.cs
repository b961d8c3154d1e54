/*
 * Internal skin icon that adds selection, its Skin and a Clicked event carrying the concrete
 * SkinPlayerIcon, alongside the base icon's parameterless Clicked.
 */
using System;

using Planet.Enums;
using Planet.Tools.Pool;

using Uniject;

namespace Planet.View.Shared.PlayerIcon.SkinPlayerIcon
{
    interface ISkinPlayerIcon : ITestableComponent, IPoolable, IPlayerIcon
    {
        event Action<SkinPlayerIcon> Clicked;

        bool Selected { get; set; }
        Skin Skin { get; }

        void Initialize(Skin skin, UIDraggableCamera cam, ITransform parent);
    }
}
