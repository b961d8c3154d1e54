// Stand-in for Uniject (a customised variant): the game object seen by the project's components. See README.md.
using UnityEngine;

namespace Uniject
{
    /// <summary>A game object as the project's components see it; <see cref="Impl.UnityGameObject"/> is the engine's.</summary>
    public abstract class TestableGameObject
    {
        public abstract ITransform Transform { get; }

        public abstract string name { get; set; }

        public abstract bool activeSelf { get; }

        /// <summary>True once the object is destroyed.</summary>
        public abstract bool destroyed { get; }

        public abstract void SetActive(bool active);

        public abstract void Destroy();

        public abstract T getComponent<T>() where T : Component;

        /// <summary>Registers a component built on this object and fills its [Specify] fields.</summary>
        internal abstract void Attach(TestableComponent component);
    }
}
