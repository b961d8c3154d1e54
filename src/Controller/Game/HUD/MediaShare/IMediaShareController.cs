/*
 * HUD part for media sharing and video recording; each user action is reported through
 * ActionPerformed.
 */
using System;
using Planet.View.Game.HUD.MediaShare;

namespace Planet.Controller.Game.HUD.MediaShare
{
	public interface IMediaShareController : IBaseHUDController
	{
		event Action<MediaShareAction> ActionPerformed;
		void StopRecording();
		void EnableRecordingVideo();
		void ResetVideoRecording();
	}
}
