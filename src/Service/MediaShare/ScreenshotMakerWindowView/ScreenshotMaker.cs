using System;
using System.Collections;
using UnityEngine;

namespace Planet.Service.MediaShare.ScreenshotMakerWindowView
{
    /// <summary>
    /// Takes a picture of the screen once the frame is drawn; run <see cref="TakeScreenshot"/> as
    /// a coroutine.
    /// </summary>
    public class ScreenshotMaker : MonoBehaviour
    {
        public event Action<Texture2D> ScreenshotTaken;

        public IEnumerator TakeScreenshot()
        {
            // The screen may only be read after everything is drawn.
            yield return new WaitForEndOfFrame();

            var texture = new Texture2D(Screen.width, Screen.height);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();

            if (ScreenshotTaken != null)
                ScreenshotTaken(texture);
        }
    }
}
