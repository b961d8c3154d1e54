/*
 * Extends the NGUI scroll view with events for the direction the content moved and for reaching an
 * edge. Each Drag (while allowed) and each Scroll schedules ProcessDrag on a coroutine after a
 * short delay. ProcessDrag compares the transform position with the stored one to raise the Moved
 * events, and uses the panel's constrain offset to raise the Reached events. Reset restores the
 * view's position and blocks drag processing briefly, so the jump is not reported as movement.
 */
#region Using Directives

using System;
using System.Collections;

using UnityEngine;

#endregion

namespace Planet.Tools.NGUIExtensions
{
    public class UIScrollViewAdv : UIScrollView
    {
        #region Fields

        /// <summary>
        /// Reset clears this for 0.3 s. Only Drag checks it; Scroll always schedules processing.
        /// </summary>
        private bool _allowToProcessDrag = true;

        /// <summary>
        /// Time of the last edge event, used to allow at most one Reached event per half second.
        /// </summary>
        private float _lastTime;

        /// <summary>
        /// Position at the last reported move. It changes only when a Moved event fires, so small
        /// drags add up until they pass the threshold.
        /// </summary>
        private Vector3 _oldPosition;

        #endregion

        #region Public Events

        public event Action BottomReached;

        public event Action LeftReached;

        public event Action MovedBottom;

        public event Action MovedLeft;

        public event Action MovedRight;

        public event Action MovedTop;

        public event Action RightReached;

        public event Action TopReached;

        #endregion

        #region Public Properties

        public bool ScrollBarIsVisible
        {
            // Counts the vertical bar as visible whenever its foreground has any tint other than
            // pure white.
            get { return verticalScrollBar.foregroundWidget.color != Color.white; }
        }

        #endregion

        #region Methods

        private void Start()
        {
            _oldPosition = transform.position;
        }

        private static IEnumerator DelayedStartCoroutine(Action action, float delay)
        {
            // WaitForSeconds counts scaled time, so multiplying by timeScale makes the real wait
            // about delay × timeScale². At timeScale 0.5, a 0.04 s delay waits 0.02 scaled
            // seconds, which is 0.04 real seconds.
            yield return new WaitForSeconds(delay * Time.timeScale);
            action();
        }

        public override void Drag()
        {
            base.Drag();
            if (_allowToProcessDrag)
            {
                // The position is read 0.04 s later, once the drag has moved the content.
                StartCoroutine(DelayedStartCoroutine(ProcessDrag, 0.04f));
            }
        }

        #endregion

        #region Private Methods

        private void ProcessDrag()
        {
            // A change of more than 0.05 world units on x counts as movement: a larger x raises
            // MovedLeft and a smaller x raises MovedRight.
            if (Math.Abs(transform.position.x - _oldPosition.x) > 0.05f)
            {
                if (transform.position.x > _oldPosition.x)
                {
                    OnMovedLeft();
                }
                else
                {
                    OnMovedRight();
                }
                _oldPosition = transform.position;
            }
            // A larger y raises MovedTop. If the x branch just stored the current position, the y
            // difference is already zero, so only the horizontal event fires when both axes moved.
            if (Math.Abs(transform.position.y - _oldPosition.y) > 0.05f)
            {
                if (transform.position.y > _oldPosition.y)
                {
                    OnMovedTop();
                }
                else
                {
                    OnMovedBottom();
                }
                _oldPosition = transform.position;
            }

            // A non-zero offset means the content is past an edge; for example, a negative y means
            // it is past the bottom.
            Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);

            // Throttled to one event per 0.5 s. Vertical edges take priority over horizontal ones,
            // and each check raises only one event.
            if (constraint.magnitude > 0.001f && Time.time - _lastTime > 0.5f)
            {
                _lastTime = Time.time;

                if (constraint.y < 0f)
                {
                    OnBottomReached();
                }
                else if (constraint.y > 0f)
                {
                    OnTopReached();
                }
                else if (constraint.x < 0f)
                {
                    OnLeftReached();
                }
                else if (constraint.x > 0f)
                {
                    OnRightReached();
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        public override void Scroll(float delta)
        {
            base.Scroll(delta);
            StartCoroutine(DelayedStartCoroutine(ProcessDrag, 0.04f));
        }

        /// <summary>
        /// Reset the position of the scrollbar
        /// </summary>
        public void Reset()
        {
            // Runs only while active, since Unity cannot start a coroutine on an inactive object.
            if (NGUITools.GetActive(this))
            {
                _allowToProcessDrag = false;
                StartCoroutine(DelayedStartCoroutine(() => _allowToProcessDrag = true, .3f));
                ResetPosition();            
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Call this method when the scrollview has reached its bottom boundary.
        /// </summary>
        private void OnBottomReached()
        {
            if (BottomReached != null)
            {
                BottomReached.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview has reached its left boundary.
        /// </summary>
        private void OnLeftReached()
        {
            if (LeftReached != null)
            {
                LeftReached.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview moved bottom.
        /// </summary>
        private void OnMovedBottom()
        {
            if (MovedBottom != null)
            {
                MovedBottom.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview moved left.
        /// </summary>
        private void OnMovedLeft()
        {
            if (MovedLeft != null)
            {
                MovedLeft.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview moved right.
        /// </summary>
        private void OnMovedRight()
        {
            if (MovedRight != null)
            {
                MovedRight.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview moved top.
        /// </summary>
        private void OnMovedTop()
        {
            if (MovedTop != null)
            {
                MovedTop.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview has reached its right boundary.
        /// </summary>
        private void OnRightReached()
        {
            if (RightReached != null)
            {
                RightReached.Invoke();
            }
        }

        /// <summary>
        /// Call this method when the scrollview has reached its top boundary.
        /// </summary>
        private void OnTopReached()
        {
            if (TopReached != null)
            {
                TopReached.Invoke();
            }
        }

        #endregion
    }
}
