using System.Collections.Generic;

/// <summary>
/// The settings read from an INI file: values by section and key.
/// </summary>
public class INIData
{
    public Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>Null when the section or key is missing.</summary>
    public object GetValueByKey(string key, string section)
    {
        Dictionary<string, string> values;
        string value;
        if (sections.TryGetValue(section, out values) && values.TryGetValue(key, out value))
            return value;
        return null;
    }

    public string GetStringByKey(string key, string section)
    {
        return GetValueByKey(key, section) as string;
    }
}
