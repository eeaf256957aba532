/*
 * At start, loads the map found at the configured path and hands it to the sibling
 * IsometricRenderer, which builds the tile sprites.
 */
using UnityEngine;

[RequireComponent(typeof(IsometricRenderer))]
internal class IsometricLoader : MonoBehaviour
{
    [SerializeField]
    private string m_mapPath;

    void Start()
    {
        var renderer = GetComponent<IsometricRenderer>();

        SimpleTiledMapData simpleTiledMapData = SimpleTiledMapImporter.LoadMap(m_mapPath);

        renderer.CreateSprites(simpleTiledMapData);
    }
}
