/*
 * Activates the toolbox's root object as soon as the view is constructed, with no other behaviour.
 */
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Toolbox
{
    internal class ToolboxView : ViewBase, IToolboxView
    {
        public ToolboxView([Resource("Prefabs/View/Game/Toolbox/Toolbox", ScenePath = "UI Root/Game")] TestableGameObject obj) : base(obj)
        {
            obj.SetActive(true);
        }
    }
}
