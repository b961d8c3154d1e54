/*
 * Runs as a scene component that polls the keyboard each frame and raises EscapePressed when the
 * Escape key is released, unless Lock is set.
 */
using System;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service
{
    public class KeyboardInputService : TestableComponent, IKeyboardInputService
    {
        private const float DoublePressTime = 0.5f;

        private float _spaceButtonPressedTime;
        private bool _enabled;
        private Vector2 _oldValue = Vector2.zero;

                
        public KeyboardInputService
            ([Specify(Path="Scripts")] TestableGameObject obj) : base(obj)
        {
        }
        

        public override void Update()
        {     

		    // GetKeyUp is true only on the frame the key is released, not while it is held.
		    if(Input.GetKeyUp
		            (KeyCode.Escape))
            {
			    OnEscapePressed();
            }
        }
        
        public event Action EscapePressed;
        public bool Lock { get; set; }

        /// <summary>
        /// Lock suppresses the event without unsubscribing any listeners.
        /// </summary>
        private void OnEscapePressed()
        {
            if (EscapePressed != null && !Lock)
            {
                EscapePressed();
            }
        }
        
        public void Enable()
        {
            _enabled = true;
        }

        public void Disable()
        {
            _enabled = false;
        }
        
        
    }
}
