/*
 * Holds a sprite and a prefab for each operation-object base type and build type, all set in the
 * inspector and reached through the static Singleton. Awake checks that no earlier instance has
 * registered, takes the Singleton slot, then scans both arrays and logs an error for each pair of
 * entries that share a type; it keeps the data as configured. Each getter scans its array in order
 * and uses the first matching entry. An unmatched sprite lookup returns m_unknownSprite, and an
 * unmatched prefab lookup returns null.
 */
using System;
using UnityEngine;

internal class OperationObjectDisplayData : MonoBehaviour
{
    #region [Type Define]

    [Serializable]
    private class BaseTypeDisplayData
    {
        public OperationObjectBaseType baseType;
        public Sprite displaySprite;
        public GameObject displayPrefab;
    }

    [Serializable]
    private class BuildTypeDisplayData
    {
        public OperationObjectBuildType buildType;
        public Sprite displaySprite;
        public GameObject displayPrefab;
    }

    #endregion

    #region [Singleton]

    public static OperationObjectDisplayData Singleton
    {
        get;
        private set;
    }

    private void Awake()
    {
        // Checks that no other instance has taken the static slot before this one overwrites it.
        AssertUtil.Assert(Singleton == null);

        Singleton = this;

        // Validation only logs, so duplicated entries stay in the arrays, and lookups later use
        // the first of them.
        CheckData();
    }

    private void CheckData()
    {
        // Every pair (i, j) with i < j is compared once, so three entries sharing a type at
        // indices 0, 2 and 3 log three errors; arrays of length 0 or 1 skip the loop.
        for (int i = 0; i < m_baseTypeDisplayDatas.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_baseTypeDisplayDatas.Length; ++j)
            {
                if (m_baseTypeDisplayDatas[i].baseType == m_baseTypeDisplayDatas[j].baseType)
                {
                    Debug.LogError("Multi-define base type display data config : " + m_baseTypeDisplayDatas[i].baseType);
                }
            }
        }

        for (int i = 0; i < m_buildTypeDisplayDatas.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_buildTypeDisplayDatas.Length; ++j)
            {
                if (m_buildTypeDisplayDatas[i].buildType == m_buildTypeDisplayDatas[j].buildType)
                {
                    Debug.LogError("Multi-define build type display data config : " + m_buildTypeDisplayDatas[i].buildType);
                }
            }
        }
    }

    #endregion

    #region [Display Data]

    public Sprite GetSprite(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeDisplayDatas.Length; ++i)
        {
            if (m_baseTypeDisplayDatas[i].baseType == baseType)
            {
                // The first entry with this type wins, and an empty sprite field on that entry
                // falls back to the unknown sprite.
                return m_baseTypeDisplayDatas[i].displaySprite ?? m_unknownSprite;
            }
        }

        return m_unknownSprite;
    }

    public GameObject GetPrefab(OperationObjectBaseType baseType)
    {
        for (int i = 0; i < m_baseTypeDisplayDatas.Length; ++i)
        {
            if (m_baseTypeDisplayDatas[i].baseType == baseType)
            {
                // The stored prefab is returned as it is, even when empty; unlike sprites there is
                // no fallback.
                return m_baseTypeDisplayDatas[i].displayPrefab;
            }
        }

        // No entry matched, so callers must handle a null prefab.
        return null;
    }

    public Sprite GetSprite(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeDisplayDatas.Length; ++i)
        {
            if (m_buildTypeDisplayDatas[i].buildType == buildType)
            {
                return m_buildTypeDisplayDatas[i].displaySprite ?? m_unknownSprite;
            }
        }

        return m_unknownSprite;
    }

    public GameObject GetPrefab(OperationObjectBuildType buildType)
    {
        for (int i = 0; i < m_buildTypeDisplayDatas.Length; ++i)
        {
            if (m_buildTypeDisplayDatas[i].buildType == buildType)
            {
                return m_buildTypeDisplayDatas[i].displayPrefab;
            }
        }

        return null;
    }

    #endregion

    #region [Config Datas]

    /// <summary>
    /// Shared fallback for both sprite getters when no entry matches or the entry has no sprite.
    /// </summary>
    [SerializeField] private Sprite m_unknownSprite = null;
    [SerializeField] private BaseTypeDisplayData[] m_baseTypeDisplayDatas = null;
    [SerializeField] private BuildTypeDisplayData[] m_buildTypeDisplayDatas = null;

    #endregion
}
