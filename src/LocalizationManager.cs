using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key, from the Localization resource: one KEY=Text a line.
/// </summary>
public class LocalizationManager
{
	static LocalizationManager instance;
	Dictionary<string, string> texts = new Dictionary<string, string>();

	public static LocalizationManager Instance
	{
		get
		{
			if (instance == null) instance = new LocalizationManager();
			return instance;
		}
	}

	LocalizationManager()
	{
		TextAsset table = Resources.Load("Localization") as TextAsset;
		foreach (string line in table.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0) texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
		}
	}

	/// <summary>
	/// The text for _key, or _key itself when the table lacks it.
	/// </summary>
	public string GetText(string _key)
	{
		string text;
		return texts.TryGetValue(_key, out text) ? text : _key;
	}
}
