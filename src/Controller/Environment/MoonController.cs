/*
 * The moon's pivot is placed on every time tick, and once at construction. Its local rotation is
 * the sun's rotation for the same day tick plus half a day, which keeps the moon 180° from the
 * sun. IsVisible turns only the moon object on or off, while SetActive turns the whole pivot.
 */
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Turns the moon's pivot (Sky/Moon) with the time of day, always opposite the sun.
    /// </summary>
    public class MoonController : TestableComponent, IMoonController
    {
        /// <summary>
        /// This is half of the sun's 24000-tick day, that is, 180°.
        /// </summary>
        private const int HalfDayTicks = 12000;

        private readonly IMoonGameObject _moon;
        private readonly ITimeController _timeController;
        private bool _isVisible = true;

        public MoonController([Specify(Path = "Sky/Moon")] TestableGameObject obj, IMoonGameObject moon, ITimeController timeController)
            : base(obj)
        {
            _moon = moon;
            _timeController = timeController;
            _timeController.Tick += Place;
            Place();
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                _moon.SetActive(value);
            }
        }

        public void SetActive(bool state)
        {
            Obj.SetActive(state);
        }

        private void Place()
        {
            // At DayTicks 18000 the angle is 30000 × 360 / 24000 = 450°, the same as 90°, so sums
            // past a full day need no wrapping.
            Obj.Transform.LocalRotation = SunController.Rotation(_timeController.DayTicks + HalfDayTicks);
        }
    }
}
