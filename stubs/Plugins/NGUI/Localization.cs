// Stand-in for NGUI: replaces NGUI 3's static Localization. Reads Resources "Localization"
// (src/Resources/Localization.txt): CSV whose first line is "KEY,<language>,<language>..." and
// each next line "key,<text>,<text>..."; quoted fields ("a, b", "" for a quote) and \n are read
// as in NGUI. The chosen language is kept in PlayerPrefs "Language".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static int mLanguageIndex = -1;
	static string mLanguage;

	/// <summary>The languages the file has, in column order.</summary>
	public static string[] knownLanguages
	{
		get { Load(); return mLanguages; }
	}

	/// <summary>The current language; setting one of knownLanguages switches to it (others are ignored).</summary>
	public static string language
	{
		get { SelectRemembered(); return mLanguage; }
		set { if (mLanguage != value && !Select(value)) SelectRemembered(); }
	}

	/// <summary>The text for key in the current language, or the key itself when there is none.</summary>
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return key;
		SelectRemembered();
		string[] vals;
		if (mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out vals)
			&& mLanguageIndex < vals.Length && !string.IsNullOrEmpty(vals[mLanguageIndex]))
			return vals[mLanguageIndex];
		return key;
	}

	/// <summary>With no language chosen yet: the one PlayerPrefs remembers, else English, else the file's first.</summary>
	static void SelectRemembered()
	{
		if (mLanguageIndex >= 0) return;
		if (PlayerPrefs.HasKey("Language") && Select(PlayerPrefs.GetString("Language"))) return;
		if (!Select("English") && mLanguages.Length > 0) Select(mLanguages[0]);
	}

	static bool Select(string lang)
	{
		Load();
		int index = System.Array.IndexOf(mLanguages, lang);
		if (index < 0) return false;
		mLanguageIndex = index;
		mLanguage = mLanguages[index];
		PlayerPrefs.SetString("Language", mLanguage);
		return true;
	}

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogWarning("Localization: Resources/Localization not found");
			return;
		}
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] vals = new string[mLanguages.Length];
			for (int i = 1; i < row.Count && i <= vals.Length; ++i)
				vals[i - 1] = row[i].Replace("\\n", "\n");
			mDictionary[row[0]] = vals;
		}
	}

	/// <summary>Splits CSV text into rows of fields; quoted fields may hold commas, quotes ("") and line breaks.</summary>
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\r' || c == '\uFEFF') { }
			else if (c == '\n')
			{
				row.Add(field.ToString()); field.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		row.Add(field.ToString());
		if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
		return rows;
	}
}
