/*
 * Base for views that raise EscapePressed when the Escape key is released, checked on each Update,
 * or when a subclass calls OnEscapePressed, as back and cancel buttons do.
 */
using System;
using UnityEngine;
using Uniject;

namespace Planet.View
{
    public class InteractableViewBase : ViewBase, IInteractableView
    {
        protected InteractableViewBase(TestableGameObject obj) : base(obj)
        {
        }

        public event Action EscapePressed;

        protected virtual void OnEscapePressed()
        {
            var handler = EscapePressed;
            if (handler != null) handler();
        }

        public override void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnEscapePressed();
            }
        }
    }
}
