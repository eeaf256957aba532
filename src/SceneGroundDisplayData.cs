/*
 * Looks up a ground prefab by name in a configured list, reached through a single instance that is
 * set in Awake.
 */
using System;
using UnityEngine;

internal class SceneGroundDisplayData : MonoBehaviour
{
    [Serializable]
    private class GroundDisplayData
    {
        public string name;
        public GameObject prefab;
    }

    [SerializeField]
    private GroundDisplayData[] m_groundDatas;

    public static SceneGroundDisplayData Singleton { get; private set; }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    public GameObject GetGroundDisplay(string name)
    {
        for (int i = 0; i < m_groundDatas.Length; i++)
        {
            // The first entry with a matching name wins, and an unknown name returns null.
            if (m_groundDatas[i].name == name)
            {
                return m_groundDatas[i].prefab;
            }
        }

        return null;
    }
}
