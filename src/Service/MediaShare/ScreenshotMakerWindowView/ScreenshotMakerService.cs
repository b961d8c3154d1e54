/*
 * Connects a ScreenshotMaker component on the screenshot window prefab with the screenshot window
 * controller. TakeScreenshot starts the maker's capture coroutine. When capture finishes, an
 * analytics event is logged, the texture is shown in the window and ScreenshotTaken is raised.
 * When the window closes, its button, message and texture are passed on as
 * ScreenshotServiceClosed.
 */
using Planet.Controller.Shared.Windows.ScreenshotWindow;
using Planet.Enums.View;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
	public class ScreenshotMakerService : TestableComponent, IScreenshotMakerService
	{
		private readonly IScreenshotWindowController _screenshotWindowController;
		[Specify("")]
	    private ScreenshotMaker _screenshotMaker;

		public ScreenshotMakerService([Resource("Prefabs/View/Game/Windows/ScreenshotMaker", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj, IScreenshotWindowController screenshotWindowController)
			: base(obj)
		{
			_screenshotWindowController = screenshotWindowController;
			// _screenshotMaker is subscribed to here, so it must already be assigned when the
			// constructor body runs.
			_screenshotMaker.ScreenshotTaken += ScreenshotMakerOnScreenshotTaken;

			_screenshotWindowController.Closed += ScreenshotWindowControllerOnClosed;
		}

		public event System.Action<Texture2D> ScreenshotTaken;
		public event System.Action<WindowButtonType, string, Texture2D> ScreenshotServiceClosed;

		public void TakeScreenshot()
		{
            _screenshotMaker.StartCoroutine(_screenshotMaker.TakeScreenshot());
        }

		private void ScreenshotMakerOnScreenshotTaken(Texture2D texture)
		{
			Flurry.LogEvent("ScreenshotTaken");

			// The window is shown before ScreenshotTaken is raised, so listeners run while the
			// preview is open.
			_screenshotWindowController.Show(texture);

			OnScreenshotTaken(texture);
		}

		private void OnScreenshotTaken(Texture2D texture)
		{
			if (ScreenshotTaken != null)
				ScreenshotTaken(texture);
		}

		private void ScreenshotWindowControllerOnClosed(WindowButtonType windowButtonType, string message, Texture2D texture)
		{
			if (ScreenshotServiceClosed != null)
				ScreenshotServiceClosed(windowButtonType, message, texture);
		}        
	}
}
