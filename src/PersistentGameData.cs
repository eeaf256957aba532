using System;
using UnityEngine;

/// <summary>
/// Key/value settings shared by the scenes. The object is kept across scene loads and the values
/// are kept in PlayerPrefs, so the volumes are still set after a restart. Every Set raises
/// OnValueChange with the key.
/// </summary>
class PersistentGameData : MonoBehaviour
{
    public static PersistentGameData Singleton { get; private set; }

    public event Action<string> OnValueChange;

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        DontDestroyOnLoad(gameObject);
    }

    public string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        ValueChanged(key);
    }

    public void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        ValueChanged(key);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        ValueChanged(key);
    }

    void ValueChanged(string key)
    {
        if (OnValueChange != null)
        {
            OnValueChange(key);
        }
    }
}
