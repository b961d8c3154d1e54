/*
 * Shows thread-controller task counts on a debug panel, refreshed once a second, and does so only
 * in Unity debug builds. In other builds the constructor keeps only the view, and ShowView and
 * Close return at once without starting or stopping the timer or calling the base class.
 */
using System.Timers;
using Planet.Enums.Thread;
using Planet.View;
using Planet.View.Game.DebugPanelView;
using Tools;
using UnityEngine;

namespace Planet.Controller.Game.DebugPanel
{
    internal class DebugPanelController : BaseViewController, IDebugPanelController
    {
        private readonly IDebugPanelView _view;
        private readonly IThreadController _threadController;
        private readonly Timer _timer;

        public DebugPanelController(IViewStack viewStack, IDebugPanelView view, IThreadController threadController) : base(viewStack)
        {
            _view = view;
            if (!Debug.isDebugBuild) return;
            
            _threadController = threadController;
            // The timer is created but not started. ShowView starts it and Close stops it.
            _timer = new Timer(1000);
            _timer.Elapsed += TimerOnElapsed;
        }

        public override IView View
        {
            get { return _view; }
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // System.Timers raises Elapsed off the main thread, so the view update is queued onto
            // the main thread. The counts are read when the task runs.
            _threadController.AddTaskToMainThread(() =>
                                                      {
                                                          _view.Update(
                                                                       _threadController.TasksCount,
                                                                       _threadController.TasksCountByPriority(Priority.Highest),
                                                                       _threadController.TasksCountByPriority(Priority.High),
                                                                       _threadController.TasksCountByPriority(Priority.Normal),
                                                                       _threadController.TasksCountByPriority(Priority.BelowNormal));
                                                      });
        }

        public override void ShowView()
        {
            if (!Debug.isDebugBuild) return;
            // The timer starts before the view is shown, so the first refresh comes about a second
            // after opening.
            _timer.Start();
            base.ShowView();
        }

        public override void Close()
        {
            if (!Debug.isDebugBuild) return;
            _timer.Stop();
            base.Close();
        }
    }
}
