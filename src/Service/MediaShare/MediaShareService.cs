/*
 * Wraps Everyplay video recording and relays screenshot events to the HUD. TakeScreenshot asks the
 * screenshot service to capture and plays the shutter sound. The capture raises
 * PrepareForScreenshotTaken, and closing the screenshot window raises ScreenshotTaken with the
 * message, the texture and whether the positive button was pressed. StopRecordingVideo tags the
 * clip with chunk coordinates, stops recording, and later opens the sharing dialog and resets
 * InitiatedMediaShareAction.
 */
using System;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Service.MediaShare.ScreenshotMakerWindowView;
using Planet.Tools.Map;
using Planet.View.Game.HUD.MediaShare;
using UnityEngine;

namespace Planet.Service.MediaShare
{
	public class MediaShareService : IMediaShareService
	{
		private readonly IAudioController _audioController;
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		private readonly IScreenshotMakerService _screenshotMakerService;

		public MediaShareService(IScreenshotMakerService screenshotMakerService, IDelayedStartLauncher delayedStartLauncher, IAudioController audioController)
		{
			_screenshotMakerService = screenshotMakerService;
			_delayedStartLauncher = delayedStartLauncher;
			_audioController = audioController;
			_screenshotMakerService.ScreenshotTaken += ScreenshotMakerServiceOnScreenshotTaken;
			_screenshotMakerService.ScreenshotServiceClosed += ScreenshotMakerServiceOnScreenshotServiceClosed;

			// Single-core devices are disabled for recording only when Everyplay reports the
			// device as supported.
			if (!Everyplay.NotSupportedDevice)
				Everyplay.SetDisableSingleCoreDevices(true);

			InitiatedMediaShareAction = MediaShareAction.None;
		}

		public event Action PrepareForScreenshotTaken;
		public event Action<string, Texture2D, bool> ScreenshotTaken;

		public MediaShareAction InitiatedMediaShareAction
		{
			get;
			set;
		}

		public bool IsRecordingSupported
		{
			get { return Everyplay.IsRecordingSupported(); }
		}

		public bool IsVideoRecording
		{
			get { return Everyplay.IsRecording(); }
		}

		public void StartRecordingVideo()
		{
			Everyplay.StartRecording();
		}

		public void StopRecordingVideo(Vector2i chunkCoords)
		{
			// Stored as "X, Z", for example "12, -4" for chunk (12, -4).
			Everyplay.SetMetadata("coordinates", string.Format("{0}, {1}", chunkCoords.X, chunkCoords.Z));
			Everyplay.StopRecording();

			// The sharing modal and the reset of InitiatedMediaShareAction run through the delayed
			// launcher rather than right after StopRecording.
			_delayedStartLauncher.PerformAction(delegate
			{
				Flurry.LogEvent("RecordVideo");
				Everyplay.ShowSharingModal();

				InitiatedMediaShareAction = MediaShareAction.None;
			}, 1, true);
		}

		public void TakeScreenshot()
		{
			// Take the screenshot
			_screenshotMakerService.TakeScreenshot();

			_audioController.PlayPhotoShoot();
		}

		private void OnPrepareForScreenshotTaken()
		{
			if (PrepareForScreenshotTaken != null)
				PrepareForScreenshotTaken();
		}

		private void OnScreenshotTaken(string message, Texture2D texture, bool share)
		{
			var handler = ScreenshotTaken;
			if (ScreenshotTaken != null)
			{
				handler(message, texture, share);
			}
		}

		private void ScreenshotMakerServiceOnScreenshotServiceClosed(WindowButtonType windowButtonType, string message, Texture2D texture)
		{
			// The share flag is true only when the window closed with the positive button.
			OnScreenshotTaken(message, texture, windowButtonType == WindowButtonType.Positive);
		}

		private void ScreenshotMakerServiceOnScreenshotTaken(Texture2D texture)
		{
			// Notify HUD that we are taking a shot
			OnPrepareForScreenshotTaken();
		}
	}
}
