/*
 * Places the stars once, at construction, with the star factory and the sun's distance. After
 * that, every time tick and every change of IsVisible or SetActive goes through Place, which
 * switches the whole Sky/Stars object and turns it with the sun's rotation.
 */
using Planet.Model.Environment;
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// Scatters the stars over the sky sphere under Sky/Stars, turns them with the sun and shows
    /// them from sunset to sunrise, outside the day.
    /// </summary>
    public class StarsController : TestableComponent, IStarsController
    {
        private const int StarsCount = 100;
        private const float MinScale = 0.3f;
        private const float MaxScale = 1f;

        private readonly ITimeController _timeController;
        private bool _isActive = true;
        private bool _isVisible = true;

        public StarsController([Specify(Path = "Sky/Stars")] TestableGameObject obj, IEnvironmentGameObjectFactory environmentGameObjectFactory, ITimeController timeController)
            : base(obj)
        {
            _timeController = timeController;
            for (int i = 0; i < StarsCount; i++)
            {
                IStarGameObject star = environmentGameObjectFactory.GetStar();
                // Each star sits on the sphere of the sun's radius and faces the sky's centre.
                star.Transform.LocalPosition = RandomDirection() * SunController.Distance;
                star.Transform.LookAt(Obj.Transform.Position);
                // Scale is uniform in 0.3..1; for example, Random.value 0.5 gives 0.3 + 0.5 × 0.7
                // = 0.65.
                star.LocalScale = Vector3.one * (MinScale + Random.value * (MaxScale - MinScale));
            }
            _timeController.Tick += Place;
            // Run once now, so the state is right before the first tick.
            Place();
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                Place();
            }
        }

        public void SetActive(bool state)
        {
            _isActive = state;
            Place();
        }

        /// <summary>
        /// A direction evenly spread over the sphere: a point of the unit ball, scaled to length 1.
        /// </summary>
        private static Vector3 RandomDirection()
        {
            Vector3 point;
            do
            {
                point = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1);
            }
            while (point.sqrMagnitude > 1 || point.sqrMagnitude < 0.01f);
            return point.normalized;
        }

        private void Place()
        {
            // Shown only while both flags hold and it is not day.
            Obj.SetActive(_isActive && _isVisible && !_timeController.IsDay());
            Obj.Transform.LocalRotation = SunController.Rotation(_timeController.DayTicks);
        }
    }
}
