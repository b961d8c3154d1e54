/*
 * Runs actions after a delay: each call starts a one-shot timer and keeps it in a list until it
 * fires, then queues the action on the main thread or as a background task through the thread
 * controller. StopAll stops and drops every timer still pending.
 */
using System;
using System.Collections.Generic;
using Planet.Enums.Thread;
using Timer = System.Timers.Timer;
using TimerElapsedEventArgs = System.Timers.ElapsedEventArgs;
using TimerElapsedEventHandler = System.Timers.ElapsedEventHandler;

namespace Planet.Controller 
{
    public class DelayedStartLauncher : IDelayedStartLauncher
    {
        private readonly IThreadController _threadController;
        /// <summary>
        /// The list is locked on every access because System.Timers.Timer raises Elapsed on a
        /// thread-pool thread.
        /// </summary>
        private readonly List<Timer> _timers = new List<Timer>();

        public DelayedStartLauncher(IThreadController threadController)
        {
            _threadController = threadController;
        }

        public void PerformAction(Action action, int milliseconds, bool inMainThread = true)
        {
            var timer = new Timer(milliseconds)
            {
                AutoReset = false
            };
            timer.Elapsed += delegate(object sender, TimerElapsedEventArgs args)
                {
                    lock (_timers)
                    {
                        // A fired timer removes itself before handing off the action, so the list
                        // holds only pending timers.
                        _timers.Remove(timer);
                    }
                    if (inMainThread)
                    {
                        _threadController.AddTaskToMainThread(action);
                    }
                    else
                    {
                        _threadController.AddTask(action);
                    }
                };
            timer.Start();
            lock (_timers)
            {
                _timers.Add(timer);
            }
        }

        public void StopAll()
        {
            lock (_timers)
            {
                for (int i = 0; i < _timers.Count; i++)
                {
                    _timers[i].Stop();
                }
                _timers.Clear();
            }
        }
    }
}
