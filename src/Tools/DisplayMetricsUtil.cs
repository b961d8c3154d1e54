using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Tools
{
    /// <summary>
    /// Converts density-independent pixels (1/160 inch, as the ad SDKs size their banners) to
    /// screen pixels for the current display.
    /// </summary>
    public static class DisplayMetricsUtil
    {
        private const float BaselineDpi = 160f;

        public static Vector2i DpToPixelRound(Vector2i dp)
        {
            // A display that reports no density is taken at the baseline, one pixel per dp.
            var scale = Screen.dpi > 0 ? Screen.dpi / BaselineDpi : 1f;
            return new Vector2i(MathU.RoundToInt(dp.X * scale), MathU.RoundToInt(dp.Z * scale));
        }
    }
}
