/*
 * Reads a TextAsset from Resources by name, or returns an empty string when none is found.
 */
using UnityEngine;

public class ZENVETOFile  {
	public static string ReadFromRescoures(string fileName)
	{
		TextAsset _textAsset = (TextAsset)Resources.Load(fileName);
		if (_textAsset != null) {
			return _textAsset.text;
		}else{
		    return string.Empty;
		}
	}
}
