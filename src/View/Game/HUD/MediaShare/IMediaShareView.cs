/*
 * HUD view for screenshots and video recording. It reports the chosen MediaShareAction, and
 * callers can stop, enable or reset recording and start or stop the button blinking.
 */
using System;

using Uniject;

namespace Planet.View.Game.HUD.MediaShare
{
	public interface IMediaShareView : ITestableComponent, IBaseHUDView
    {
        event Action<MediaShareAction> ActionPerformed;

        void StopRecording();
        void EnableRecordingVideo();
        void ResetVideoRecording();

        void StartBlinkingButton();
        void StopBlinkingButton();
    }

    public enum MediaShareAction
    {
        TakeScreenshot,
        StartRecording,
        StopRecording,
        None
    }
}
