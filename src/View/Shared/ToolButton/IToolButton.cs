/*
 * Button bound to an item stack, initialized with a parent, name, atlas, count, alpha and optional
 * scroll view. It tracks selection and scale, can blink, and raises Clicked with itself.
 */
using System;

using Planet.Model.Atlas;
using Planet.Model.Map.Item;

using Uniject;

using UnityEngine;

namespace Planet.View.Shared.ToolButton
{
    public interface IToolButton
    {
        event Action<IToolButton> Clicked;

        void Initialize(ITransform parent, string name, ItemStack itemStack, IAtlas atlas, byte count, float alpha, UIScrollView uiScrollView = null);

        bool Selected { get; set; }
        ItemStack ItemStack { get; }
        Vector2 Scale { get; set; }

        void Blink();
    }
}
