using System.Collections.Generic;

/// <summary>
/// Save data of one subsystem: named sections, kept in the order they were added, each holding
/// string keys and string values. Numbers and bools are written with ToString() in the current
/// culture and parsed back the same way, so a section that was read back from XML with
/// AddKeyString can be read with GetKeyInt, GetKeyFloat and GetKeyBool. A missing section or key
/// reads as the type's default (null, 0, 0 or false).
/// </summary>
class ConfigDataContainer
{
    private readonly List<string> m_sections = new List<string>();
    private readonly Dictionary<string, Dictionary<string, string>> m_keys = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Adding a section that already exists keeps it, with its keys, in its first place.
    /// </summary>
    public void AddSection(string section)
    {
        if (!m_keys.ContainsKey(section))
        {
            m_sections.Add(section);
            m_keys.Add(section, new Dictionary<string, string>());
        }
    }

    /// <summary>
    /// The section is added first if it is missing. A key that is already there is overwritten.
    /// </summary>
    public void AddKeyString(string section, string key, string value)
    {
        AddSection(section);
        m_keys[section][key] = value;
    }

    public void AddKeyInt(string section, string key, int value)
    {
        AddKeyString(section, key, value.ToString());
    }

    public void AddKeyFloat(string section, string key, float value)
    {
        AddKeyString(section, key, value.ToString());
    }

    public void AddKeyBool(string section, string key, bool value)
    {
        AddKeyString(section, key, value.ToString());
    }

    public string GetKeyString(string section, string key)
    {
        Dictionary<string, string> keys;
        string value;
        if (m_keys.TryGetValue(section, out keys) && keys.TryGetValue(key, out value))
        {
            return value;
        }
        return null;
    }

    public int GetKeyInt(string section, string key)
    {
        string value = GetKeyString(section, key);
        return value != null ? int.Parse(value) : 0;
    }

    public float GetKeyFloat(string section, string key)
    {
        string value = GetKeyString(section, key);
        return value != null ? float.Parse(value) : 0f;
    }

    /// <summary>
    /// Accepts "True"/"False" as ToString() writes them, in any case.
    /// </summary>
    public bool GetKeyBool(string section, string key)
    {
        string value = GetKeyString(section, key);
        return value != null && bool.Parse(value);
    }

    /// <summary>
    /// The section names in the order they were added, as a new list.
    /// </summary>
    public List<string> GetSections()
    {
        return new List<string>(m_sections);
    }

    /// <summary>
    /// A copy of the section's keys and values in the order they were added; a section with no
    /// keys, or a missing one, gives an empty dictionary.
    /// </summary>
    public Dictionary<string, string> GetKeys(string section)
    {
        Dictionary<string, string> keys;
        if (m_keys.TryGetValue(section, out keys))
        {
            return new Dictionary<string, string>(keys);
        }
        return new Dictionary<string, string>();
    }
}
