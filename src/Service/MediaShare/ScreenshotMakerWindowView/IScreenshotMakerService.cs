/*
 * TakeScreenshot returns void, with the texture delivered by ScreenshotTaken;
 * ScreenshotServiceClosed carries a WindowButtonType, a string and a Texture2D.
 */
namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
    using System;

    using Enums.View;

    using UnityEngine;

    public interface IScreenshotMakerService
    {
        event Action<Texture2D> ScreenshotTaken;

        event Action<WindowButtonType, string, Texture2D> ScreenshotServiceClosed;

        void TakeScreenshot();
    }
}
