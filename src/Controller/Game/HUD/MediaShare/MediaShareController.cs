/*
 * Wraps the media-share HUD view. Recording commands pass straight to the view, and the view's
 * actions are raised again as ActionPerformed for outside listeners. Showing the view first asks
 * the media-share service whether a video is being recorded, so an ongoing recording is signalled
 * by a blinking button.
 */
using Planet.View;
using Planet.View.Game.HUD.MediaShare;
using Planet.Service.MediaShare;

namespace Planet.Controller.Game.HUD.MediaShare
{
    internal class MediaShareController : BaseHUDController, IMediaShareController
    {
        private readonly IMediaShareView _view;
        private readonly IMediaShareService _mediaShareService;

 
        public MediaShareController(IViewStack viewStack, IMediaShareView view, IMediaShareService mediaShareService)
            : base(viewStack, view)
        {
            _view = view;
            _mediaShareService = mediaShareService;

            // Subscribed once, for the controller's lifetime; every view action reaches
            // ActionPerformed through OnActionPerformed.
            _view.ActionPerformed += ViewOnActionPerformed;
        }

        public event System.Action<MediaShareAction> ActionPerformed;

        public override IView View
        {
            get
            {
                return _view;
            }
        }

        public void StopRecording()
        {
            _view.StopRecording();
        }

        public void EnableRecordingVideo()
        {
            _view.EnableRecordingVideo();
        }

        public void ResetVideoRecording()
        {
            _view.ResetVideoRecording();
        }

        public override void ShowView()
        {
            // The blink starts before base.ShowView, so a recording that is already running is
            // marked as the view appears.
            if (_mediaShareService.IsVideoRecording)
            {
                _view.StartBlinkingButton();
            }

            base.ShowView();
        }

        private void ViewOnActionPerformed(MediaShareAction mediaShareAction)
        {
            OnActionPerformed(mediaShareAction);
        }

        protected virtual void OnActionPerformed(MediaShareAction mediaShareAction)
        {
            // The delegate is copied first, so a handler removed between the check and the call
            // cannot cause a null invocation.
            var handler = ActionPerformed;
            if (handler != null)
            {
                handler(mediaShareAction);
            }
        }
    }
}
