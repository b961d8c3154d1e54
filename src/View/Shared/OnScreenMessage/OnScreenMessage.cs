/*
 * A pooled, clickable text message for on-screen message lists. Initialize configures the text,
 * id, wrapping width, line limit, color, pivot, optional background and click-collider width in
 * one call. SetAfter stacks a message relative to a previous one, and Clicked reports clicks on
 * the label. A delayed-start launcher is created lazily on first use and then kept with the
 * instance.
 */
using System;
using Planet.Controller;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using IPoolable = Planet.Tools.Pool.IPoolable;

namespace Planet.View.Shared.OnScreenMessage {
    public class OnScreenMessage : RuntimeInstantiatedItem, IPoolable, IOnScreenMessage
    {
        public const int Height = 18;
        private readonly IFactory<IDelayedStartLauncher> _factory;
        private IDelayedStartLauncher _delayedStartLauncher;
        [Specify("BackgroundSprite")]
        private UISprite _background;
        [Specify("TextLabel")]
        private UILabel _label;

        public OnScreenMessage([Resource("Prefabs/View/Shared/OnScreenMessage")] TestableGameObject obj,
            IFactory<IDelayedStartLauncher> factory) : base(obj) {
            _factory = factory;
            // The transform is cached once here; SetAfter and callers read it rather than
            // Obj.Transform.
            CachedTransform = Obj.Transform;
            UIEventListener.Get(_label.gameObject).onClick += go => LabelOnClick();
        }

        public event Action<IOnScreenMessage> Clicked;

        public IDelayedStartLauncher DelayedStartLauncher {
            // Created by the factory on first access and reused afterwards. Pooling does not reset
            // it.
            get { return _delayedStartLauncher ?? (_delayedStartLauncher = _factory.Create()); }
        }

        public string Text {
            get { return _label.text; }
            set { _label.text = value; }
        }

        public int Metadata { get; set; }
        public int Id { get; private set; }
        public ITransform CachedTransform { get; private set; }

        public Vector2 Size {
            get { return new Vector2(_label.width, _label.height); }
        }

        public UIWidget.Pivot Pivot {
            get { return _label.pivot; }
            set {
                _label.pivot = value;
                // Resetting the label's local position re-anchors it at its parent's origin under
                // the new pivot.
                _label.cachedTransform.localPosition = Vector2.zero;
            }
        }

        public void Initialize(string text, int id, bool isEnabled, Color color, UIWidget.Pivot pivot, int messageWith,
            int maxLines, ITransform parentTransform, bool withBackground = false, int collidersWidth = 0) {
            // The object name is the id zero-padded to seven digits, for example 42 becomes
            // "0000042".
            Initialize(parentTransform, id.ToString("0000000"));
            Text = text;
            Id = id;
            _label.maxLineCount = maxLines;
            _label.width = messageWith;
            _label.color = color;
            Pivot = pivot;
            Enabled = isEnabled;
            // The background copies the label's pivot only when it is shown; otherwise it is just
            // disabled.
            if (withBackground) _background.pivot = pivot;
            _background.enabled = withBackground;
            var boxCollider = (BoxCollider) _label.collider;
            // Setting the center to half the width makes the collider span 0 to collidersWidth
            // along x. For example, 200 gives a center of 100. The default of 0 gives a zero-width
            // collider. The y and z values keep their prefab values.
            boxCollider.size = new Vector3(collidersWidth, boxCollider.size.y, boxCollider.size.z);
            boxCollider.center = new Vector3(collidersWidth*0.5f, boxCollider.center.y, boxCollider.center.z);
        }

        public void SetScrollView(UIScrollView scrollView) {
            // Each call adds another UIDragScrollView to the label, so dragging the text scrolls
            // the given view.
            _label.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
        }

        public void SetAfter(IOnScreenMessage onScreenMessage) {
            var position = CachedTransform.LocalPosition;
            float lastPosition = onScreenMessage.CachedTransform.LocalPosition.y;
            // The new y is the previous y plus the background height times MathU.Sign of the
            // previous y. For example, with a previous y of -18, a height of 18 and a sign of -1,
            // the new y is -36.
            position.y = lastPosition + MathU.Sign(lastPosition)*_background.height;
            CachedTransform.LocalPosition = position;
        }

        public void SetColliderWidth(float width) {
            var boxCollider = (BoxCollider) _label.collider;
            // Assigning a Vector2 sets the z parts of the center and size to 0, unlike Initialize,
            // which keeps them.
            boxCollider.center = new Vector2(width*0.5f, boxCollider.center.y);
            boxCollider.size = new Vector2(width, boxCollider.size.y);
        }

        public void OnGetFromPool() {}

        public void OnPutToPool() {
            // Only disables the message. Clicked subscribers stay attached, and Initialize
            // reactivates the object.
            Enabled = false;
        }

        private void LabelOnClick() {
            OnClick();
        }

        private void OnClick() {
            if (Clicked != null) Clicked(this);
        }
    }
}
