/*
 * Keeps game time as a tick count running at 20 ticks per second. The count starts from a server
 * tick passed to Init and advances with client wall-clock time measured since that call. Each
 * Update that is not paused recomputes the count. When the count changes, Update raises Tick and
 * then runs each custom subscriber whose period divides the new count. DayTicks wraps the count
 * into a 24000-tick day, which the Is* checks split into four ranges.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Planet.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.Controller  
{
    public class TimeController : TestableComponent, ITimeController
    {
        public event Action Tick;

        private const int DayStart = 0;
        private const int EveningStart = 12000;
        private const int NightStart = 13800;
        private const int MorningStart = 22200;
        public const int TickPerSecond = 20;
        public const int MillisecondsToSecond = 1000;
        /// <summary>
        /// 20 ticks per 1000 ms; for example, 1500 ms elapsed adds 30 ticks.
        /// </summary>
        private const float TickPerMillisecond = 0.02f;

        /// <summary>
        /// Keyed by period in ticks, and each list holds the actions to run when Ticks is a
        /// multiple of that period.
        /// </summary>
        private readonly IndexedDictionary<int, List<Action>> _tickCustomSubscribers;

        /// <summary>
        /// Captured together with _initialClientTime in Init, and Update adds the client time
        /// elapsed since then to this server tick.
        /// </summary>
        private long _initialServerTick;
        private DateTime _initialClientTime;

        public TimeController([Specify(Path = "Scripts")] TestableGameObject obj)
            : base(obj)
        {
            _tickCustomSubscribers = new IndexedDictionary<int, List<Action>>();
            ResumeTime();
            Ticks = 0;
        }

        public override void OnDestroy()
        {
            ResumeTime();
        }

        public void Init(long ticks)
        {
            _initialServerTick = ticks;
            _initialClientTime = DateTime.Now;
            Ticks = ticks;
        }

        public bool Paused { get; private set; }

        public long Ticks { get; private set; }

        public int DayTicks
        {
            // For example, Ticks 50000 gives 50000 % 24000 = 2000, which falls in the day range.
            get { return (int) (Ticks % 24000); }
        }

        public float ElapsedPartialTicks { get; private set; }

        public TimeDate Now
        {
            get { return new TimeDate((uint)DayTicks); }
        }

        private void DoTick()
        {
            if (Tick != null)
            {
                Tick();
            }
        }

        public void SubscribeToTicksCustom(Action action, int period)
        {
            // A zero period would make Ticks % period divide by zero in DoTickCustom, so it is
            // rejected here.
            if (period <= 0) throw new ArgumentException("Period argument should be greater than 0.");

            var index = _tickCustomSubscribers.IndexOfKey(period);
            if (index == -1)
            {
                // An action added twice is stored twice and runs twice on each matching tick.
                _tickCustomSubscribers.Add(period, new List<Action> { action });
            }
            else
            {
                _tickCustomSubscribers.Values[index].Add(action);
            }
        }

        public void UnsubscribeFromTicksCustom(Action action, int period = -1)
        {
            // The default -1 never matches a key because periods must be positive. With it, the
            // else branch removes the action from every period's list. List.Remove drops only the
            // first occurrence in each list.
            var index = _tickCustomSubscribers.IndexOfKey(period);
            if (index > -1)
            {
                _tickCustomSubscribers.Values[index].Remove(action);
            }
            else
            {
                for (var i = 0; i < _tickCustomSubscribers.Count; i++)
                    if (_tickCustomSubscribers.Values[i].Contains(action))
                    {
                        _tickCustomSubscribers.Values[i].Remove(action);
                    }
            }
        }

        private void DoTickCustom()
        {
            if (_tickCustomSubscribers == null) return;

            for (var i = 0; i < _tickCustomSubscribers.Count; i++)
            {
                var period = _tickCustomSubscribers.Keys[i];
                // Period 20 fires at Ticks 20, 40 and so on. Update can jump several ticks in one
                // frame, and a multiple that is jumped over does not fire.
                if (Ticks % period == 0)
                    for (var j = 0; j < _tickCustomSubscribers.Values[i].Count; j++)
                        _tickCustomSubscribers.Values[i][j]();
            }
        }

        public void PauseTime()
        {
            Paused = true;
        }

        public void ResumeTime()
        {
            // Resuming also resets Unity's timeScale to 1, while PauseTime only sets the flag and
            // leaves timeScale unchanged.
            UnityEngine.Time.timeScale = 1;
            Paused = false;
        }

        public bool IsSunRise()
        {
            // The ranges are 0–11999 day, 12000–13799 sunset, 13800–22199 night and 22200–23999
            // sunrise.
            return (DayTicks >= MorningStart && DayTicks < 24000);
        }

        public bool IsNight()
        {
            return (DayTicks >= NightStart && DayTicks < MorningStart);
        }

        public bool IsSunSet()
        {
            return (DayTicks >= EveningStart && DayTicks < NightStart);
        }

        public bool IsDay()
        {
            return (DayTicks >= 0 && DayTicks < EveningStart);
        }

        public override void Update()
        {
            if (Paused)
            {
                return;
            }
            // Frame time converted to ticks and capped at 1. A 0.02 s frame gives 0.4, and a 0.1 s
            // frame gives 2, which is clamped to 1.
            ElapsedPartialTicks = UnityEngine.Time.deltaTime * TickPerSecond;
            if (ElapsedPartialTicks > 1)
            {
                ElapsedPartialTicks = 1f;
            }
            // Ticks follow DateTime.Now rather than Unity's scaled deltaTime. For example, server
            // tick 1000 plus 2500 ms elapsed gives 1000 + 50 = 1050.
            long newTicks = (long)(_initialServerTick + ((DateTime.Now - _initialClientTime).TotalMilliseconds * TickPerMillisecond));
            // Events fire at most once per frame, and not on frames where less than one tick (50
            // ms) has passed since the last change.
            if (newTicks == Ticks)
            {
                return;
            }

			Ticks = newTicks;
            DoTick();
            DoTickCustom();
        }
    }
}
