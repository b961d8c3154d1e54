/*
 * A 3D player model used as a clickable icon. From construction it plays a slow walk animation and
 * swings left and right forever through a chain of tweens, where each tween's completion starts
 * the next. Rotate(angle) kills that chain for a manual turn, and SetAnimationState(true) restarts
 * it. Textures and tint are applied to every renderer under the model. Clicks on the model's
 * parent raise Clicked, and pool entry and exit toggle Enabled and drop subscribers.
 */
using System;
using Planet.Tools.Extensions;
using Planet.Tools.Pool;
using Planet.View.Game.Shared;
using Holoville.HOTween;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Shared.PlayerIcon {
    public class PlayerIcon : RuntimeInstantiatedItem, IPoolable, IPlayerIcon {
        [Specify("Model/Model/player")]
        private Animator _animator;
        [Specify]
        private BoxCollider _collider;
        [Specify("Model")]
        private Transform _transform;
        private const string Walk = "Walk";
        /// <summary>
        /// The sign is flipped before each tween, so the first target is 20 degrees, then -20, and
        /// so on.
        /// </summary>
        private int _angle = -20;
        private Color _color = Color.white;
        /// <summary>
        /// Starts true because the constructor begins the rotation chain.
        /// </summary>
        private bool _isRotating = true;
        private Renderer[] _renderers;

        public PlayerIcon(TestableGameObject obj) : base(obj) {
            _animator.speed = 0.35f;
            Rotate();
            UIEventListener.Get(_transform.parent.gameObject).onClick += a => OnClick();
        }

        public event Action Clicked;

        public bool ColliderEnabled {
            set { _collider.enabled = value; }
        }

        private Renderer[] Renderers {
            // Looked up once on first use and then cached; SetColor relies on this.
            get { return _renderers ?? (_renderers = _transform.GetComponentsInChildrenRecursively<Renderer>()); }
        }

        public bool Blackened {
            // True tints the model black; false restores the untinted white.
            set { SetColor(value ? Color.black : Color.white); }
        }

        public void Initialize(string skin, Texture2D texture, Vector2 textureOffset) {
            // Every renderer under the model gets the same texture and offset, and the walk
            // animation is then started.
            var renderers = _transform.GetComponentsInChildrenRecursively<Renderer>();
            for (int i = 0, j = renderers.Length; i < j; i++) {
                renderers[i].material.mainTexture = texture;
                renderers[i].material.mainTextureOffset = textureOffset;
            }
            SetAnimationState(true);
        }

        public void SetColor(Color color) {
            // Skips the material writes when the tint is unchanged. Because _color starts white,
            // SetColor(Color.white) on a fresh icon does nothing.
            if (_color == color) return;
            _color = color;
            for (int i = 0, j = Renderers.Length; i < j; i++) {
                Renderers[i].material.color = color;
            }
        }

        public void SetAnimationState(bool state)
        {
            // Passing false only stops the animator; the swing tween keeps running.
            _animator.enabled = state;
            if (state)
            {
                _animator.Play(Walk);
                // The tween is restarted only if Rotate(angle) stopped it, so two chains never run
                // at once.
                if (!_isRotating)
                {
                    _isRotating = true;
                    Rotate();
                }
            }
        }

        public void Rotate(float angle) {
            // Stops the swing, then applies a relative yaw on top of the current rotation.
            StopRotation();
            _transform.Rotate(0f, angle, 0f);
        }

        public void OnGetFromPool() {
            Enabled = true;
        }

        public virtual void OnPutToPool() {
            Clicked = null;
            Enabled = false;
        }

        protected virtual void OnClicked() {
            if (Clicked != null) Clicked();
        }

        private void OnClick() {
            OnClicked();
        }

        private void Rotate() {
            _angle = -_angle;
            // The 3-second tween ignores the time scale, so the swing continues while the game
            // time scale is 0. OnComplete calls Rotate again to form the endless chain.
            HOTween.To(_transform, 3f, new TweenParms()
                .Prop("localRotation", new Vector3(_transform.localRotation.x, _angle, _transform.localRotation.z))
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(data => Rotate()));
        }

        private void StopRotation() {
            if (!_isRotating) return;
            _isRotating = false;
            // Killing every tween on _transform also removes the pending OnComplete, which ends
            // the chain.
            HOTween.Kill(_transform);
        }
    }
}
