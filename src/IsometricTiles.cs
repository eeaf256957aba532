/*
 * Holds the scene's tile prefab and tile sprites, reached through a single instance that is set in
 * Awake.
 */
using UnityEngine;

internal class IsometricTiles : MonoBehaviour
{
    [SerializeField]
    private GameObject m_tilePrefab;

    [SerializeField]
    private Sprite[] m_tiles;

    public static IsometricTiles Singleton { get; private set; }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    public GameObject GetPrefab()
    {
        return m_tilePrefab;
    }

    public Sprite GetTile(int index)
    {
        // Out-of-range indices return null instead of throwing.
        if (index >= 0 && index < m_tiles.Length)
        {
            return m_tiles[index];
        }

        return null;
    }

    public Bounds GetTileBounds()
    {
        // Every tile is laid out using the bounds of the first sprite.
        AssertUtil.Assert(m_tiles.Length > 0);
        return m_tiles[0].bounds;
    }

    public float GetTilePixelsToUnits()
    {
        return 100.0f;
    }
}
