/*
 * Maps each operation-object base type and build type to a sound name set in the inspector,
 * reached through the static Singleton. Awake checks that no earlier instance exists, registers
 * this one, and logs an error for every pair of entries that repeat a type. The two lookups scan
 * in order and return the sound name of the first matching entry. When nothing matches, they
 * return the configured default name.
 */
using System;
using UnityEngine;

internal class OperationObjectSoundConfig : MonoBehaviour
{
    #region [Type Define]

    [Serializable]
    private class BaseTypeConfig
    {
        public OperationObjectBaseType baseType;
        public string soundName;
    }

    [Serializable]
    private class BuildTypeConfig
    {
        public OperationObjectBuildType buildType;
        public string soundName;
    }

    #endregion

    #region [Singleton]

    public static OperationObjectSoundConfig Singleton
    {
        get;
        private set;
    }

    private void Awake()
    {
        // Checks that no other instance has taken the static slot before this one overwrites it.
        AssertUtil.Assert(Singleton == null);

        Singleton = this;

        CheckData();
    }

    private void CheckData()
    {
        // Compares each pair once; duplicates are only logged, and lookups use the earliest one.
        for (int i = 0; i < m_baseTypeConfigs.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_baseTypeConfigs.Length; ++j)
            {
                if (m_baseTypeConfigs[i].baseType == m_baseTypeConfigs[j].baseType)
                {
                    Debug.LogError("Multi-sound config : " + m_baseTypeConfigs[i].baseType);
                }
            }
        }

        for (int i = 0; i < m_buildTypeConfigs.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_buildTypeConfigs.Length; ++j)
            {
                if (m_buildTypeConfigs[i].buildType == m_buildTypeConfigs[j].buildType)
                {
                    Debug.LogError("Multi-sound config : " + m_buildTypeConfigs[i].buildType);
                }
            }
        }
    }

    #endregion

    #region [Sound Config]

    public string GetSoundName(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeConfigs.Length; ++i)
        {
            if (m_baseTypeConfigs[i].baseType == baseType)
            {
                // The matched name is returned as stored, even if empty; the default applies only
                // when no entry has this type.
                return m_baseTypeConfigs[i].soundName;
            }
        }

        return m_defaultSoundName;
    }

    public string GetSoundName(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeConfigs.Length; ++i)
        {
            if (m_buildTypeConfigs[i].buildType == buildType)
            {
                return m_buildTypeConfigs[i].soundName;
            }
        }

        return m_defaultSoundName;
    }

    /// <summary>
    /// Gives callers the fallback name directly, for sounds not tied to any type.
    /// </summary>
    public string GetDefaultSoundName()
    {
        return m_defaultSoundName;
    }

    #endregion

    #region [Config Datas]

    [SerializeField] private BaseTypeConfig[] m_baseTypeConfigs = null;
    [SerializeField] private BuildTypeConfig[] m_buildTypeConfigs = null;

    /// <summary>
    /// Returned by both lookups for any type without an entry.
    /// </summary>
    [SerializeField] private string m_defaultSoundName = null;

    #endregion
}
