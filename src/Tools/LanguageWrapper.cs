namespace Planet.Tools
{
    using UnityEngine;

    /// <summary>
    /// The game's access to the translated texts. On first use it loads the language sheets from
    /// the text asset <see cref="DataFile"/> into Language; a key a sheet lacks reads as the key
    /// itself, so a missing text shows up on screen instead of an empty label.
    /// </summary>
    public static class LanguageWrapper
    {
        /// <summary>
        /// The resource path of the data file (Resources/Language.txt): a tab-separated table whose
        /// header is "Sheet", "Key" and one language code a column.
        /// </summary>
        public const string DataFile = "Language";

        private static readonly object Lock = new object();
        private static string[] _languages;

        /// <summary>
        /// The language codes of the data file, in its column order; the first is the default.
        /// </summary>
        public static string[] Languages
        {
            get
            {
                Load();
                return _languages;
            }
        }

        public static string Get(string key, string sheetTitle)
        {
            string value;
            TryGet(key, out value, sheetTitle);
            return value;
        }

        /// <summary>
        /// False when the sheet has no such key; value is then the key itself.
        /// </summary>
        public static bool TryGet(string key, out string value, string sheetTitle)
        {
            Load();
            value = Language.Get(key, sheetTitle);
            if (value != null)
            {
                return true;
            }
            value = key;
            return false;
        }

        private static void Load()
        {
            lock (Lock)
            {
                if (_languages != null)
                {
                    return;
                }
                var data = Resources.Load<TextAsset>(DataFile);
                if (data == null)
                {
                    Logger.LogError(Logger.LogComponents.IO, "The language data file " + DataFile + " is missing");
                    _languages = new string[0];
                    return;
                }
                Language.Load(data.text);
                string[] columns = data.text.Split('\n')[0].TrimEnd('\r').Split('\t');
                _languages = new string[columns.Length - 2];
                System.Array.Copy(columns, 2, _languages, 0, _languages.Length);
            }
        }
    }
}
