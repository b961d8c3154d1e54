using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Turns the sun's pivot (Sky/Sun) around the sky's z axis with the time of day: the sun rises
    /// in the east (+x) at tick 0, is overhead at 6000, sets in the west at 12000 and is lowest at
    /// 18000. Near the horizon the sun and its glow turn orange.
    /// </summary>
    public class SunController : TestableComponent, ISunController
    {
        /// <summary>
        /// The sky's radius, as for the clouds: the sun's distance from the sky's centre.
        /// </summary>
        public const float Distance = 100f;

        private const int TicksPerDay = 24000;
        private const int SunsetStart = 12000;
        private const int SunriseStart = 22200;
        private const int TwilightLength = 1800;

        private static readonly Color32 DayColor = new Color32(255, 255, 255, 255);
        private static readonly Color32 HorizonColor = new Color32(255, 165, 55, 255);

        private readonly IGlowGameObject _glow;
        private readonly ISunGameObject _sun;
        private readonly ITimeController _timeController;
        private bool _isVisible = true;

        public SunController([Specify(Path = "Sky/Sun")] TestableGameObject obj, ISunGameObject sun, IGlowGameObject glow, ITimeController timeController)
            : base(obj)
        {
            _sun = sun;
            _glow = glow;
            _timeController = timeController;
            _timeController.Tick += Place;
            Place();
        }

        public bool IsSunRise
        {
            get { return _timeController.IsSunRise(); }
        }

        /// <summary>
        /// How far the sunrise (22200 to 23999) or the sunset (12000 to 13799) has gone, from 0 to
        /// 1; -1 at other times, when the clouds get no glow.
        /// </summary>
        public float Ratio
        {
            get
            {
                int dayTicks = _timeController.DayTicks;
                if (_timeController.IsSunRise())
                    return (dayTicks - SunriseStart) / (float)TwilightLength;
                if (_timeController.IsSunSet())
                    return (dayTicks - SunsetStart) / (float)TwilightLength;
                return -1f;
            }
        }

        /// <summary>
        /// The sun's position in the sky's space.
        /// </summary>
        public Vector3 LocalPosition
        {
            get { return Rotation(_timeController.DayTicks) * new Vector3(Distance, 0, 0); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                _sun.SetActive(value);
            }
        }

        public void SetActive(bool state)
        {
            Obj.SetActive(state);
        }

        /// <summary>
        /// The pivot's rotation at a time of day; the moon's pivot is turned half a day further.
        /// </summary>
        public static Quaternion Rotation(int dayTicks)
        {
            return Quaternion.Euler(0, 0, dayTicks * 360f / TicksPerDay);
        }

        private void Place()
        {
            Obj.Transform.LocalRotation = Rotation(_timeController.DayTicks);
            float ratio = Ratio;
            // The colour is strongest when the sun touches the horizon: the end of the sunrise and
            // the start of the sunset.
            float horizon = ratio < 0 ? 0 : IsSunRise ? ratio : 1 - ratio;
            Color32 color = Color32.Lerp(DayColor, HorizonColor, horizon);
            _sun.SetColor(color);
            _glow.SetColor(color);
        }
    }
}
