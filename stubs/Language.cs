// Stand-in for the localization plug-in: texts by key in the current language, read from the TextAssets
// "Languages/EN" and "Languages/ES" (src/Resources/Languages/*.txt, one KEY=text a line). Default: English.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode
{
	EN,
	ES,
}

public static class Language
{
	static LanguageCode current = LanguageCode.EN;
	static Dictionary<string, string> texts;

	public static LanguageCode CurrentLanguage()
	{
		return current;
	}

	public static void SwitchLanguage(string code)
	{
		LanguageCode parsed;
		if (!Enum.TryParse(code, true, out parsed))
		{
			Debug.LogWarning("Language: unknown language code " + code);
			return;
		}
		current = parsed;
		texts = null;
	}

	/// <summary>The text for key in the current language; a missing key gives the key itself.</summary>
	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = Load(current);
		}
		string text;
		if (key != null && texts.TryGetValue(key, out text))
		{
			return text;
		}
		Debug.LogWarning("Language: no " + current + " text for key " + key);
		return key;
	}

	static Dictionary<string, string> Load(LanguageCode code)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Languages/" + code) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("Language: no TextAsset Languages/" + code);
			return table;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int equals = line.IndexOf('=');
			if (equals > 0 && !line.StartsWith("#"))
			{
				table[line.Substring(0, equals).Trim()] = line.Substring(equals + 1);
			}
		}
		return table;
	}
}
