/*
 * Takes screenshots and starts or stops video recording; stopping takes chunk coordinates.
 * PrepareForScreenshotTaken has no arguments, while ScreenshotTaken carries a string, a Texture2D
 * and a bool. InitiatedMediaShareAction is the only settable member.
 */
namespace Planet.Service.MediaShare
{
    using System;

    using UnityEngine;

    using View.Game.HUD.MediaShare;
    using Tools.Map;

    public interface IMediaShareService
    {
        event Action PrepareForScreenshotTaken;

        event Action<string, Texture2D, bool> ScreenshotTaken;

        MediaShareAction InitiatedMediaShareAction { get; set; }
        bool IsRecordingSupported { get; }
        bool IsVideoRecording { get; }

        void StartRecordingVideo();

        void StopRecordingVideo(Vector2i chunkCoords);

        void TakeScreenshot();
    }
}
