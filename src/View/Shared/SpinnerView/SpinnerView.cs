/*
 * A loading overlay with a spinning sprite and a cancel button that appears only after a wait.
 * Show hides the button, records the start time and starts a 100 ms timer. Each tick queues work
 * on the main thread that turns the sprite one 30-degree step and reveals the button once the wait
 * has passed. Escape and the cancel button act only while the button is visible. Close stops the
 * timer.
 */
using System;
using Planet.Controller;
using Planet.Enums;
using Planet.Tools.NGUIExtensions;
using Uniject;
using Uniject.Impl;
using UnityEngine;
using System.Timers;
using Planet.Enums.Thread;
using Timer = System.Timers.Timer;

namespace Planet.View.Shared.SpinnerView {
    public class SpinnerView : InteractableViewBase, ISpinnerView {
        private const int SpriteCount = 12;
        private const int StepDegree = 30;
        private const int TimerPeriod = 100;
        private readonly Timer _loaderTimer;
        private readonly IThreadController _threadController;
        private int _x;
        [Specify("CancelButton")]
        private UIButtonAdv _cancelButton;
        [Specify("Label")]
        private UILabel _label;
        [Specify("Loader")]
        private UISprite _sprite;
        private long _startTimerTicks;
        /// <summary>
        /// The wait is held in ticks: 30 seconds is 300,000,000 ticks. SetText replaces it.
        /// </summary>
        private long _delayCancelButtonShow = 30 * TimeSpan.TicksPerSecond;

        public SpinnerView([Resource("Prefabs/View/Shared/Spinner", ScenePath = "UI Root/Shared")] TestableGameObject obj,
            IThreadController threadController)
            : base(obj) {
            _cancelButton.Clicked += OnEscapePressed;
            _threadController = threadController;
            _label.text = LangResources.Common.Connecting;
            _loaderTimer = new Timer(TimerPeriod);
            _loaderTimer.Elapsed += RotateLoader;
            obj.Transform.LocalPosition = new Vector3(0f, 0f, -200f);
        }

        protected override void OnEscapePressed()
        {
            // While the cancel button is hidden, Escape and cancel presses are ignored.
            if (!_cancelButton.gameObject.activeSelf) return;
            base.OnEscapePressed();
        }

        private void RotateLoader(object state, ElapsedEventArgs elapsedEventArgs) {
            if (!enabled) return;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the Unity object
            // changes are handed to the main thread.
            _threadController.AddTaskToMainThread(() =>
            {
                // The angle uses _x before the increment. For example, _x=11 gives -330 degrees,
                // and _x then becomes 12 and wraps to 0, so the twelve positions repeat.
                _sprite.transform.localRotation = Quaternion.Euler(0, 0, -(_x++*StepDegree));
                if (_x > SpriteCount - 1) _x = 0;
                // A negative wait never reveals the button, and a zero wait reveals it on the
                // first tick after Show.
                if (_delayCancelButtonShow >= 0 && !_cancelButton.gameObject.activeSelf)
                {
                    // For example, SetText(title, 5) sets a 50,000,000-tick wait, and the button
                    // appears on the first tick more than 5 seconds after Show.
                    if (elapsedEventArgs.SignalTime.Ticks - _startTimerTicks > _delayCancelButtonShow)
                        _cancelButton.gameObject.SetActive(true);
                }
            }, false, TaskType.Default);
        }

        public override void Show()
        {
            base.Show();
            // Each Show hides the button again and restarts the wait from now.
            _cancelButton.gameObject.SetActive(false);
            _startTimerTicks = DateTime.Now.Ticks;
            _loaderTimer.Start();
        }

        public void SetText(string title, long waitSeconds)
        {
            _label.text = title;
            // The wait is still measured from the last Show's start time, even if SetText is
            // called afterwards.
            _delayCancelButtonShow = TimeSpan.TicksPerSecond * waitSeconds;
        }

        public override void Close() {
            base.Close();
            _loaderTimer.Stop();
           
        }
    }
}
