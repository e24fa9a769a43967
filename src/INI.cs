using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads an INI file from the streaming assets: [Section] lines, then key=value lines; lines
/// starting with ; or # are comments.
/// </summary>
public class INI : MonoBehaviour
{
	public delegate void ReadINIDelegate(object ini);

	private static INI instance;

	public static INI Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("INI");
				DontDestroyOnLoad (go);
				instance = go.AddComponent<INI> ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Reads StreamingAssets/fileName and calls back with its INIData, or with null when the file
	/// cannot be read.
	/// </summary>
	public void ReadINI (string fileName, ReadINIDelegate callback)
	{
		StartCoroutine (Read (fileName, callback));
	}

	private IEnumerator Read (string fileName, ReadINIDelegate callback)
	{
		using (WWW www = new WWW (Const.streamingAssetsPath + fileName)) {
			yield return www;

			callback (string.IsNullOrEmpty (www.error) ? Parse (www.text) : null);
		}
	}

	private static INIData Parse (string text)
	{
		INIData ini = new INIData ();
		string section = string.Empty;

		foreach (string rawLine in text.Split ('\n')) {
			string line = rawLine.Trim ();
			if (line.Length == 0 || line.StartsWith (";") || line.StartsWith ("#")) {
				continue;
			}

			if (line.StartsWith ("[") && line.EndsWith ("]")) {
				section = line.Substring (1, line.Length - 2).Trim ();
				continue;
			}

			int equals = line.IndexOf ('=');
			if (equals > 0) {
				ini.SetValue (section, line.Substring (0, equals).Trim (), line.Substring (equals + 1).Trim ());
			}
		}
		return ini;
	}
}
