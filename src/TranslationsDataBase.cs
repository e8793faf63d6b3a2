using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The texts of the current language, read once from StreamingAssets/loc/&lt;lang&gt;/strings.json
/// (an object of key: text).
/// </summary>
public class TranslationsDataBase
{
	public static string lang = "en";

	private static Dictionary<string, string> texts;

	private static string textsLang;

	public static string GetLocPath()
	{
		return Path.Combine(Application.streamingAssetsPath, "loc", lang);
	}

	public static string GetText(string key)
	{
		if (texts == null || textsLang != lang)
		{
			string path = Path.Combine(GetLocPath(), "strings.json");
			texts = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			textsLang = lang;
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : null;
	}
}
