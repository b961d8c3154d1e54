/*
 * Extends the NGUI button with C# events for click, press and drag, a click sound played through
 * an audio controller resolved with Ninject, lazily found sibling components and a selectable tint
 * on the background sprite. Awake runs AwakeInternal before it resolves the audio controller, and
 * Start runs StartInternal, so subclasses hook their setup by overriding those two methods.
 * AwakeInternal captures the background's colour, and SetSelectedState restores that colour on
 * deselection.
 */
#region Using Directives

using System;

using Ninject;

using Planet.Controller.Audio;

using UnityEngine;

#endregion

namespace Planet.Tools.NGUIExtensions
{
    [AddComponentMenu("NGUI/Interaction/ButtonAdv")]
    public class UIButtonAdv : UIButton
    {
        #region Fields

        public UISprite BackgroundSprite;

        public bool Selectable;

        public Color SelectedColor = Color.gray;

        private UIAnchor _anchor;

        private IAudioController _audioController;

        private BoxCollider _collider;

        /// <summary>
        /// Decides whether OnClick plays the click sound. It starts true, and DisableClickSound
        /// turns it off with no way back in this class.
        /// </summary>
        private bool _click = true;

        private UILabel _label;

        private Color _unselectedColor;

        #endregion

        #region Public Events

        public event Action Clicked;

        public event Action Dragged;

        public event Action<bool> Pressed;

        #endregion

        #region Properties

        public UIAnchor Anchor
        {
            get { return _anchor ?? (_anchor = GetComponent<UIAnchor>()); }
            set { _anchor = value; }
        }


        public UISprite Background
        {
            // Falls back to a UISprite on the same GameObject when none was assigned, and caches
            // the result in the public field.
            get { return BackgroundSprite ?? (BackgroundSprite = GetComponent<UISprite>()); }
        }

        public BoxCollider Collider
        {
            get
            {
                if (_collider != null)
                {
                    return _collider;
                }
                // The cast throws InvalidCastException if the attached collider is not a
                // BoxCollider.
                _collider = (BoxCollider)collider;

                return _collider;
            }
        }

        public bool Enabled
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public UILabel Label
        {
            // Takes the first UILabel among the object and its children, inactive ones included;
            // with no label at all, it throws IndexOutOfRangeException.
            get { return _label ?? (_label = GetComponentsInChildren<UILabel>(true)[0]); }
            set { _label = value; }
        }

        public Vector2 Position
        {
            get { return transform.localPosition; }
            // Assigning a Vector2 sets the local z to 0.
            set { transform.localPosition = value; }
        }

        public Vector2 Scale
        {
            get { return Background.GetVector2Scale(); }
        }

        public string Text
        {
            get { return Label.text; }
            set { Label.text = value; }
        }

        public Vector2 TopLeftPos
        {
            // Treats the background as centred on the transform and steps half its scaled size
            // left and up. Position (0,0) with scale 100x40 gives (-50,20).
            get { return new Vector2(transform.localPosition.x - Scale.x * 0.5f, transform.localPosition.y + Scale.y * 0.5f); }
        }

        #endregion

        #region Methods

        private void Awake()
        {
            AwakeInternal();
            // Resolved after AwakeInternal, so an override of AwakeInternal cannot use the audio
            // controller yet.
            _audioController = ApplicationInjector.get().Get<IAudioController>();
        }

        private void Start()
        {
            StartInternal();
        }

        protected virtual void AwakeInternal()
        {
            // Forwards NGUI's press and drag callbacks to the overridable handlers, which raise
            // Pressed and Dragged.
            UIEventListener.Get(gameObject).onPress += (o, b) => OnPressed(b);
            UIEventListener.Get(gameObject).onDrag += (o, b) => OnDragged();
            _unselectedColor = Background.color;
        }

        public void DisableClickSound()
        {
            _click = false;
        }

        protected override void OnClick()
        {
            // NGUI's own click handling runs first, then the sound, then the Clicked event.
            base.OnClick();
            if (_click)
            {
                _audioController.PlayButtonClick();
            }
            OnClicked();
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked();
            }
        }

        protected virtual void OnDragged()
        {
            if (Dragged != null)
            {
                Dragged();
            }
        }

        protected virtual void OnPressed(bool buttonState)
        {
            if (Pressed != null)
            {
                Pressed(buttonState);
            }
        }

        public void SetSelectedState(bool selectedState)
        {
            // Tints only when Selectable is set; otherwise it logs an error and leaves the colour
            // unchanged.
            if (Selectable)
            {
                Background.color = selectedState ? SelectedColor : _unselectedColor;
            }
            else
            {
                Logger.LogError(Logger.LogComponents.Errors, "Set Selectable property");
            }
        }

        protected virtual void StartInternal() { }

        #endregion
    }
}
