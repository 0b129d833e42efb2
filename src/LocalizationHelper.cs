/*
 * Loads a key=value text resource chosen by device language into a static table and answers
 * lookups from it, returning the key itself when it is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LocalizationHelper : MonoBehaviour{

	private static Dictionary<string, string> LocalizedStrings = new Dictionary<string, string> ();
	public LocalizationHelper(){}

	private void Awake()
	{
		switch(Application.systemLanguage)
		{
		// Generic and simplified Chinese both load the simplified file; every other language gets
		// English.
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese:
			Load("ChineseSimplified");
			break;
		case SystemLanguage.ChineseTraditional:
			Load("ChineseTraditional");
			break;
		default: 
			Load("English");
			break;
		}


	}
	static void Load(string fileName)
	{
		var txt = ZENVETOFile.ReadFromRescoures (fileName);
		var lines = txt.Split ('\n');
		for (int i = 0, length = lines.Length; i < length; i++) {
			string localeKey = string.Empty;
			string localeValue= string.Empty;
			var line = lines[i];
			// eqAt > 0 skips lines with no '=' and lines that start with one, and Trim also
			// removes a trailing '\r'. Example: "Send = Go|Now" stores key "Send" with value "Go",
			// a newline, then "Now".
			var eqAt = line.IndexOf ('=');
			if (eqAt > 0) {
				localeKey = line.Substring (0, eqAt).Trim ();
				localeValue = line.Substring (eqAt + 1, line.Length - eqAt - 1).Trim();
				// The first value for a key wins; later duplicates, even from a file loaded
				// afterwards, are ignored.
				if (!LocalizedStrings.ContainsKey (localeKey)) {
					localeValue = localeValue.Replace ("|", "\n");
					LocalizedStrings.Add (localeKey, localeValue);
				}
			}
		}
	}

	public static string GetLocalizationString(string key)
	{
		if (LocalizedStrings.ContainsKey (key)) {
			return LocalizedStrings[key];
		}else{
			return key;
		}
	}
}
