/*
 * Base entity view with Jumped and Grounded events, an IsInitialize flag, a settable NextPosition,
 * and Enable and Disable.
 */
namespace Planet.View.Entity
{
    using System;

    using UnityEngine;

    public interface IEntityView
    {
        event Action Jumped;
        event Action Grounded;
        bool IsInitialize { get; }
        Vector3 NextPosition { get; set; }

        void Disable();

        void Enable();
    }
}
