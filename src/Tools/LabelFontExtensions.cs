namespace Planet.Tools
{
    using System;

    using UnityEngine;

    /// <summary>
    /// Switches labels to the TrueType font when the system language is written in a script
    /// that the game's bitmap font lacks.
    /// </summary>
    public static class LabelFontExtensions
    {
        private const string TrueTypeFontPath = "Fonts/TTF/Arial";

        /// <summary>
        /// Language codes (as Tools.GetLocalPrefix gives them) whose letters are neither Latin nor
        /// Cyrillic.
        /// </summary>
        private static readonly string[] _trueTypeLanguages = { "ar", "he", "ja", "ko", "th", "zh" };

        /// <summary>
        /// Gives every label under transform, inactive ones included, the TrueType font if the
        /// system language needs it; otherwise leaves them as they are.
        /// </summary>
        public static void ChangeLabelFont(this Transform transform)
        {
            if (Array.IndexOf(_trueTypeLanguages, Tools.GetLocalPrefix()) < 0)
            {
                return;
            }
            var font = Resources.Load<Font>(TrueTypeFontPath);
            foreach (var label in transform.GetComponentsInChildren<UILabel>(true))
            {
                label.ambigiousFont = font;
            }
        }
    }
}
