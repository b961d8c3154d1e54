/*
 * A pooled, clickable text row for NGUI lists. It carries an arbitrary value, can be laid out
 * directly above or below another row, and can switch its label between a Unity font and an NGUI
 * font. Initialize must run before the row is shown: it activates the object, sets the text, value
 * and font, and links dragging to the owning scroll view. Returning the row to the pool hides it
 * and drops its click subscribers.
 */
using System;
using Planet.Enums.View;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.Tools.Pool;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Game.Shared.ListItem {
    public class ListItem : RuntimeInstantiatedItem, IPoolable, IListItem {
        [Specify]
        private UIButtonAdv _button;
        [Specify("Label")]
        private UILabel _label;
        [Specify]
        private UIDragScrollView _uiDragScrollView;
        private readonly UIFont _nguiFont;
        private readonly Font _unityFont;
        private object _value;

        /// <summary>
        /// _button is used in this body, so the [Specify] fields must already be resolved when the
        /// base constructor returns.
        /// </summary>
        public ListItem([Resource("Prefabs/View/Shared/ListItem")] TestableGameObject obj,
            [Resource("Fonts/TTF/Arial")] Font unityFont, [Resource("Fonts/MolotFont")] UIFont nguiFont) : base(obj) {
            _unityFont = unityFont;
            _nguiFont = nguiFont;
            _button.Clicked += ButtonOnClicked;
            ((UnityGameObject) obj).obj.transform.ChangeLabelFont();
        }

        public event Action<IListItem> Clicked;

        public string Text {
            get { return _label.text; }
        }

        public T GetValue<T>() {
            // Gives default(T) when the stored value is null or of another type. For example, a
            // stored int 5 read with GetValue<string>() gives null.
            return _value is T ? (T) _value : default(T);
        }

        public void Initialize(ITransform parent, string name, string text, object value, FontType fontType,
            UIScrollView uiScrollView) {
            Initialize(parent, name);
            _label.text = text;
            _value = value;
            SetFontType(fontType);
            _uiDragScrollView.scrollView = uiScrollView;
        }

        /// <summary>
        /// Only y changes: the row is placed one button-background height below lastItem. For
        /// example, lastItem at y=0 with a 40-high background puts this row at y=-40.
        /// </summary>
        public void SetAfter(IListItem lastItem) {
            var v = Obj.Transform.LocalPosition;
            float y = lastItem.Obj.Transform.LocalPosition.y;
            v.y = y - _button.Background.height;
            Obj.Transform.LocalPosition = v;
        }

        /// <summary>
        /// This is the mirror of SetAfter: with lastItem at y=0 and height 40, the row goes to
        /// y=40.
        /// </summary>
        public void SetBefore(IListItem lastItem) {
            var v = Obj.Transform.LocalPosition;
            float y = lastItem.Obj.Transform.LocalPosition.y;
            v.y = y + _button.Background.height;
            Obj.Transform.LocalPosition = v;
        }

        public void OnGetFromPool() {}

        /// <summary>
        /// No reactivation is needed in OnGetFromPool, because the base Initialize sets the object
        /// active again.
        /// </summary>
        public void OnPutToPool() {
            Obj.SetActive(false);
            Clicked = null;
        }

        private void ButtonOnClicked() {
            if (Clicked != null) Clicked(this);
        }

        private void SetFontType(FontType type) {
            switch (type) {
                case FontType.Unity:
                    _label.ambigiousFont = _unityFont;
                    break;
                case FontType.NGUI:
                    _label.ambigiousFont = _nguiFont;
                    break;
                default:
                    // Any FontType other than Unity or NGUI is rejected here instead of leaving
                    // the label's font unchanged.
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
