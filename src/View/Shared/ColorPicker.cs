/*
 * Edits an RGB color with three sliders and a preview sprite; clicking the preview picks a random
 * opaque color. Every change funnels through the private SetColor. It repaints the preview, moves
 * all three sliders to the stored channels and raises ColorChanged, so the UI and listeners stay
 * in step with _color.
 */
using System;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Planet.View.Shared {
    public class ColorPicker : TestableComponent {
        [Specify("BlueSlider")]
        private UISlider _blueSlider;
        [Specify("ColorPreviewSpite")]
        private UISprite _colorPreviewSpite;
        [Specify("GreenSlider")]
        private UISlider _greenSlider;
        [Specify("RedSlider")]
        private UISlider _redSlider;
        /// <summary>
        /// Starts as white, so the sliders begin at 1, 1, 1.
        /// </summary>
        private Color _color = Color.white;

        public ColorPicker(TestableGameObject obj) : base(obj) {
            // This runs before any slider handlers or ColorChanged subscribers are attached, so
            // the initial sync notifies no one.
            SetColor();
            EventDelegate.Add(_redSlider.onChange, RedSliderOnChange);
            EventDelegate.Add(_greenSlider.onChange, GreenSliderOnChange);
            EventDelegate.Add(_blueSlider.onChange, BlueSliderOnChange);
            UIEventListener.Get(_colorPreviewSpite.gameObject).onClick += go => ColorPreviewSpriteOnClick();
        }

        public Color Color {
            get { return _color; }
        }

        public event Action<Color> ColorChanged;

        private void BlueSliderOnChange() {
            // NGUI sets UIProgressBar.current to the slider raising onChange, so this reads the
            // value of the blue slider itself.
            _color.b = UIProgressBar.current.value;
            SetColor();
        }

        private void ColorPreviewSpriteOnClick() {
            // Each channel is random in [0, 1], and alpha is forced to 1.
            _color = new Color(Random.value, Random.value, Random.value, 1f);
            SetColor();
        }

        private void GreenSliderOnChange() {
            _color.g = UIProgressBar.current.value;
            SetColor();
        }

        private void RedSliderOnChange() {
            _color.r = UIProgressBar.current.value;
            SetColor();
        }

        private void OnColorChanged() {
            if (ColorChanged != null) ColorChanged(Color);
        }

        private void SetColor() {
            _colorPreviewSpite.color = Color;
            _redSlider.value = Color.r;
            _greenSlider.value = Color.g;
            _blueSlider.value = Color.b;
            OnColorChanged();
        }

        /// <summary>
        /// The whole color is replaced, including alpha, which no slider shows.
        /// </summary>
        public void SetColor(Color color) {
            _color = color;
            SetColor();
        }
    }
}
