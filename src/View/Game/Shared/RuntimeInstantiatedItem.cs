/*
 * Resets a runtime-created or reused item in place. It reparents the object, zeroes its local
 * position, resets its world rotation and scale, renames it and activates it, so pooled objects
 * start with no leftover layout state.
 */
using Uniject;
using UnityEngine;

namespace Planet.View.Game.Shared {
    public class RuntimeInstantiatedItem : TestableComponent {
        public RuntimeInstantiatedItem(TestableGameObject obj) : base(obj) {}

        public void Initialize(ITransform parent, string name) {
            Obj.Transform.Parent = parent;
            Obj.Transform.LocalPosition = Vector3.zero;
            Obj.Transform.Rotation = Quaternion.identity;
            Obj.Transform.LocalScale = Vector3.one;
            Obj.name = name;
            Obj.SetActive(true);
        }
    }
}
