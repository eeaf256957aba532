/*
 * A serializable pair of a prefab and a local position, one entry for each sprite a Layer creates
 * at start.
 */
using UnityEngine;

[System.Serializable]
internal class LayerConfig
{
    [SerializeField]
    private GameObject m_prefab;

    [SerializeField]
    private Vector3 m_position;

    public GameObject Prefab
    {
        get
        {
            return m_prefab;
        }
    }
    public Vector3 Position
    {
        get
        {
            return m_position;
        }
    }
}
