// Stand-in for the Language localisation package: language sheets loaded from a tab-separated data file. See README.md.
using System;
using System.Collections.Generic;

/// <summary>
/// Translated texts by sheet and key. <see cref="Load"/> takes the data file's text: a header line
/// "Sheet, Key, then one language code a column" (e.g. "Sheet	Key	EN"), then one line a text,
/// columns separated by tabs; "\n" in a text stands for a line break. The first language column
/// is the default: a text missing in the current language falls back to it.
/// </summary>
public static class Language
{
    private static Dictionary<string, string[]> _texts = new Dictionary<string, string[]>();
    private static string[] _languages = new string[0];
    private static string _language = "";
    private static int _column;

    /// <summary>Replaces all sheets with those in <paramref name="text"/>, the data file's content.</summary>
    public static void Load(string text)
    {
        string[] lines = text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split('\t');
        if (header.Length < 3)
        {
            throw new FormatException("Language: the header must be Sheet, Key and at least one language code");
        }
        Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
            {
                continue;
            }
            string[] cells = lines[i].Split('\t');
            if (cells.Length < 3)
            {
                throw new FormatException("Language: line " + (i + 1) + " needs a sheet, a key and a text");
            }
            string[] translations = new string[header.Length - 2];
            for (int c = 2; c < cells.Length && c < header.Length; c++)
            {
                translations[c - 2] = cells[c].Length == 0 ? null : cells[c].Replace("\\n", "\n");
            }
            texts[cells[0] + "\t" + cells[1]] = translations;
        }
        _languages = new string[header.Length - 2];
        Array.Copy(header, 2, _languages, 0, _languages.Length);
        _texts = texts;
        SwitchLanguage(_language);
    }

    /// <summary>Makes <paramref name="language"/> (a column's code, any case) the current language; an unknown one gives the default texts.</summary>
    public static void SwitchLanguage(string language)
    {
        _language = language ?? "";
        _column = Math.Max(0, Array.FindIndex(_languages, l => string.Equals(l, _language, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>The text of <paramref name="key"/> in the sheet <paramref name="sheetTitle"/> in the current language (else the default one), or null when the sheet has no such key.</summary>
    public static string Get(string key, string sheetTitle)
    {
        string[] translations;
        if (!_texts.TryGetValue(sheetTitle + "\t" + key, out translations))
        {
            return null;
        }
        return translations[_column] ?? translations[0];
    }
}
