/*
 * Options row backed by a slider: Initialize sets the step count and the number shown for the
 * first step. Each slider change updates the numeric label and raises Changed with the raw 0..1
 * value, while SetValue moves the slider and rewrites the label. Enabled also greys and disables
 * the slider track and thumb.
 */
using System;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.MainMenu.Options.OptionsItem
{
    class SliderOptionsItem : BaseOptionsItem
    {
        private int _firstElementValue = 1;
        private float _oneStepValue;

        [Specify("Value/Label")]
        private UILabel _sliderLabel;
        [Specify("Value")]
        private UISlider _value;
        [Specify("Value/Thumb")]
        private BoxCollider _thumbCollider;
		[Specify("Value")]
		private BoxCollider _sliderCollider;

        public SliderOptionsItem(TestableGameObject obj)
            : base(obj)
        {
			EventDelegate.Add(_value.onChange, SliderOnChange);
        }

        public event Action<float> Changed;

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				_sliderCollider.enabled = value;
				_thumbCollider.enabled = value;

				var color = value ? EnabledColor : DisabledColor;
				_value.foregroundWidget.color = color;
				_value.thumb.GetComponent<UISprite>().color = color;
			}
		}

        private void SliderOnChange()
        {
            var value = UIProgressBar.current.value;
            // The label is the step index plus the first value; with 5 steps the step is 0.25, so
            // a value of 0.5 shows 0.5 / 0.25 + 1 = 3.
            _sliderLabel.text = ((value / _oneStepValue) + _firstElementValue).ToString("#");
            OnChanged(value);
        }

        protected virtual void OnChanged(float value)
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(value);
            }
        }

        public void Initialize(int numberOfSteps, int firstElementValue = 1)
        {
            _value.numberOfSteps = numberOfSteps;
            // Needs at least two steps; Initialize must run before any change or SetValue so the
            // label has a step size.
            _oneStepValue = 1f / (numberOfSteps - 1);
            _firstElementValue = firstElementValue;
        }

        public override void SetValue(object value)
        {
            var newValue = Convert.ToSingle(value);
            _value.value = newValue;
            _sliderLabel.text = ((newValue / _oneStepValue) + _firstElementValue).ToString("#");
        }
    }
}
