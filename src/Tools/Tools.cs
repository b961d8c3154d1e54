/*
 * Static helpers used across the game: random strings, booleans and list items drawn from one
 * shared System.Random, NGUI scaling values, name and ASCII checks, angle clamping, index wrapping
 * and a language-code lookup. The NGUI members build on each other lazily. UIRoot is found once,
 * NGUIScreenRatio reads its manualHeight, NGUIScreenResolution scales the screen size by that
 * ratio, and both margins are fractions of that width. Each cached value is computed on first read
 * and then kept for the rest of the process, so the screen size is sampled only at that moment.
 */
namespace Planet.Tools
{
    using System;
    using System.Linq;
    using System.Text;

    using Planet.View.UIRootInheritor;

    using UnityEngine;

    using Random = System.Random;

    public static class Tools
    {
        #region static header

        /// <summary>
        /// One generator is shared by RandomString, GetBoolWithProbability and the IList and array
        /// overloads of GetRandomItem. The IEnumerable overload takes the caller's own Random
        /// instead.
        /// </summary>
        private static readonly Random _random = new Random();

        #endregion

        /// <summary>
        /// Each character code is floor(26 * NextDouble() + 65), and NextDouble is in [0, 1), so
        /// codes run from 65 to 90, the uppercase letters A to Z. For example, 0.5 gives 13 + 65 =
        /// 78, which is 'N'. A size of zero or less returns an empty string.
        /// </summary>
        public static string RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            for (var i = 0; i < size; i++)
            {
                var ch = Convert.ToChar(Convert.ToInt32((MathU.Floor((float)(26d * _random.NextDouble() + 65d)))));
                builder.Append(ch);
            }

            return builder.ToString();
        }

        #region NGUI

        /// <summary>
        /// Null until NGUIScreenRatio is first read, and never reset after that.
        /// </summary>
        private static float? _ratio;

        /// <summary>
        /// The pixel height of the screen is converted to NGUI units. For example, a manualHeight
        /// of 720 on a 1440-pixel-high screen gives 0.5. The float cast keeps the int-by-int
        /// division from truncating to 0.
        /// </summary>
        public static float NGUIScreenRatio
        {
            get
            {
                if (_ratio == null) 
                    _ratio = (float)UIRoot.manualHeight / Screen.height;

                return _ratio.Value;
            }
        }

        private static UIRootInheritor _uIRoot;

        public static UIRootInheritor UIRoot
        {
            // Single() throws unless NGUITools.FindActive returns exactly one active
            // UIRootInheritor. The result is cached, so the lookup runs only on the first access
            // that succeeds.
            get { return _uIRoot ?? (_uIRoot = NGUITools.FindActive<UIRootInheritor>().Single()); }
        }

        private static Vector2? _resolution;

        /// <summary>
        /// Both screen dimensions are multiplied by the same ratio, so the height always equals
        /// manualHeight. For example, a 2560x1440 screen at ratio 0.5 gives 1280x720.
        /// </summary>
        public static Vector2 NGUIScreenResolution
        {
            get
            {
                if (_resolution == null)
                    _resolution = new Vector2(Screen.width * NGUIScreenRatio, Screen.height * NGUIScreenRatio);

                return _resolution.Value;
            }
        }

        /// <summary>
        /// Exactly twice SmallMargin, so 16 units on a 1280-unit-wide screen.
        /// </summary>
        public static float BigMargin
        {
            get { return SmallMargin * 2f; }
        }

        /// <summary>
        /// The margin is 0.00625 (1/160) of the NGUI width, so a width of 1280 gives 8.
        /// </summary>
        public static float SmallMargin
        {
            get { return NGUIScreenResolution.x * 0.00625f; }
        }

        #endregion

        /// <summary>
        /// Encoding.ASCII replaces every character above 127 with '?' when encoding, so the round
        /// trip differs from the input exactly when such a character is present. A null string
        /// throws from GetBytes.
        /// </summary>
        public static bool IsASCIIString(string str)
        {
            return str == Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(str));
        }

        #region RandomInItemList

        /// <summary>
        /// NextDouble is in [0, 1), so a probability of 0.25 returns true about a quarter of the
        /// time. Any value of 1 or more always returns true, and a negative value always returns
        /// false.
        /// </summary>
        public static bool GetBoolWithProbability(float probability)
        {
            var val = _random.NextDouble();
            return val <= probability;
        }

        #endregion

        /// <summary>
        /// Names are rejected if they contain any of these characters. An empty string passes, and
        /// a null string throws when Contains is called on it.
        /// </summary>
        static readonly char[] DeniedChars = new char[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*'};
        public static bool IsAllowedName(string str)
        {
            bool allowed = true;
            foreach (var deniedChars in DeniedChars)
            {
                if (str.Contains(deniedChars))
                    return false;
            }
            // The code only gets here when no denied character was found.
            return allowed;
        }



        /// <summary>
        /// Random.Next excludes its upper bound, so the index is uniform over 0..Count-1. A null
        /// list and an empty list both throw ArgumentNullException.
        /// </summary>
        public static T GetRandomItem<T>(this System.Collections.Generic.IList<T> items)
        {
            if (items == null || items.Count == 0)
                throw new ArgumentNullException("items", "List is empty");

            return items[_random.Next(0, items.Count)];
        }

        /// <summary>
        /// Same rule as the IList overload, applied to an array's Length.
        /// </summary>
        public static T GetRandomItem<T>(this T[] items)
        {
            if (items == null || items.Length == 0)
                throw new ArgumentNullException("items", "List is empty");

            return items[_random.Next(0, items.Length)];
        }

        /// <summary>
        /// Using the caller's Random lets the sequence be reproduced from a seed. Count() and
        /// ElementAt may each enumerate the source again, so a lazy sequence must yield the same
        /// items on every pass.
        /// </summary>
        public static T GetRandomItem<T>(this System.Collections.Generic.IEnumerable<T> items, System.Random rnd)
        {
            if (items == null || items.Count() == 0)
                throw new ArgumentNullException("items", "List is empty");

            return items.ElementAt(rnd.Next(0, items.Count()));
        }





        #region Rotaions

        /// <summary>
        /// Angles are in degrees, and limit is the allowed deviation from 0 in either direction.
        /// Values above 180 count as negative, so 300 with a limit of 45 is 60 below zero and is
        /// clamped to 315. Values below 180 are clamped to the limit, so 100 becomes 45. An angle
        /// of exactly 180 is returned unchanged.
        /// </summary>
        public static float ClampAngle(float angle, float limit)
        {
            if (angle > 180)
            {
                float space = 360 - angle;

                if (space > limit)
                    angle = 360 - limit;
                else
                    return angle;
            }

            if (angle < 180)
            {
                if (angle > limit && angle < 360 - limit)
                    angle = limit;
                else
                    return angle;
            }

            return angle;
        }

        /// <summary>
        /// The value is wrapped into [0, max) by repeatedly adding or subtracting max. For example,
        /// with max 5, -3 becomes 2 and 12 becomes 2. The number of loop passes grows with how far
        /// val is outside the range. A max below 1 returns 0.
        /// </summary>
        public static long RepeatIndex(long val, long max)
        {
            if(max < 1)
                return 0;

            while (val < 0)
                val += max;
            while (val >= max)
                val -= max;

            return val;
        }

        #endregion

        /// <summary>
        /// Unity's system language is mapped to a two-letter language code. Chinese maps to "zh"
        /// and SerboCroatian to "sr". Any language not listed, including unknown, falls through to
        /// "zz".
        /// </summary>
        public static string GetLocalPrefix()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Afrikaans:
                    {
                        return "af";
                    }
                case SystemLanguage.Arabic:
                    {
                        return "ar";
                    }
                case SystemLanguage.Basque:
                    {
                        return "eu";
                    }
                case SystemLanguage.Belarusian:
                    {
                        return "be";
                    }
                case SystemLanguage.Bulgarian:
                    {
                        return "bg";
                    }
                case SystemLanguage.Catalan:
                    {
                        return "ca";
                    }
                case SystemLanguage.Chinese:
                    {
                        return "zh";
                    }
                case SystemLanguage.Czech:
                    {
                        return "cs";
                    }
                case SystemLanguage.Danish:
                    {
                        return "da";
                    }
                case SystemLanguage.Dutch:
                    {
                        return "nl";
                    }
                case SystemLanguage.English:
                    {
                        return "en";
                    }
                case SystemLanguage.Estonian:
                    {
                        return "et";
                    }
                case SystemLanguage.Faroese:
                    {
                        return "fo";
                    }
                case SystemLanguage.Finnish:
                    {
                        return "fi";
                    }
                case SystemLanguage.French:
                    {
                        return "fr";
                    }
                case SystemLanguage.German:
                    {
                        return "de";
                    }
                case SystemLanguage.Greek:
                    {
                        return "el";
                    }
                case SystemLanguage.Hebrew:
                    {
                        return "he";
                    }
                case SystemLanguage.Hungarian:
                    {
                        return "hu";
                    }
                case SystemLanguage.Icelandic:
                    {
                        return "is";
                    }
                case SystemLanguage.Indonesian:
                    {
                        return "id";
                    }
                case SystemLanguage.Italian:
                    {
                        return "it";
                    }
                case SystemLanguage.Japanese:
                    {
                        return "ja";
                    }
                case SystemLanguage.Korean:
                    {
                        return "ko";
                    }
                case SystemLanguage.Latvian:
                    {
                        return "lv";
                    }
                case SystemLanguage.Lithuanian:
                    {
                        return "lt";
                    }
                case SystemLanguage.Norwegian:
                    {
                        return "no";
                    }
                case SystemLanguage.Polish:
                    {
                        return "pl";
                    }
                case SystemLanguage.Portuguese:
                    {
                        return "pt";
                    }
                case SystemLanguage.Romanian:
                    {
                        return "ro";
                    }
                case SystemLanguage.Russian:
                    {
                        return "ru";
                    }
                case SystemLanguage.SerboCroatian:
                    {
                        return "sr";
                    }
                case SystemLanguage.Slovak:
                    {
                        return "sk";
                    }
                case SystemLanguage.Slovenian:
                    {
                        return "sl";
                    }
                case SystemLanguage.Spanish:
                    {
                        return "es";
                    }
                case SystemLanguage.Swedish:
                    {
                        return "sv";
                    }
                case SystemLanguage.Thai:
                    {
                        return "th";
                    }
                case SystemLanguage.Turkish:
                    {
                        return "tr";
                    }
                case SystemLanguage.Ukrainian:
                    {
                        return "uk";
                    }
                case SystemLanguage.Vietnamese:
                    {
                        return "vi";
                    }
                default:
                    {
                        return "zz";
                    }
            }
        }


    }
}
