using System.Collections.Generic;

/// <summary>
/// The values of an INI file by section and key. A key that is not there gives null.
/// </summary>
public class INIData
{
	private Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>> ();

	public void SetValue (string section, string key, string value)
	{
		if (!sections.ContainsKey (section)) {
			sections.Add (section, new Dictionary<string, string> ());
		}
		sections [section] [key] = value;
	}

	public string GetStringByKey (string key, string section)
	{
		Dictionary<string, string> values;
		string value;
		if (sections.TryGetValue (section, out values) && values.TryGetValue (key, out value)) {
			return value;
		}
		return null;
	}

	public object GetValueByKey (string key, string section)
	{
		return GetStringByKey (key, section);
	}
}
