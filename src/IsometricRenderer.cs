/*
 * Lays out one sprite per map cell in an isometric diamond under this object. Each row steps
 * down-left and each column steps down-right by half a tile, plus a per-step pixel offset
 * converted to units. Tile size, prefab and sprites come from IsometricTiles.Singleton, and each
 * tile gets a rising sorting order, so later cells draw over earlier ones.
 */
using UnityEngine;

internal class IsometricRenderer : MonoBehaviour
{
    private enum RenderMode
    {
        Simple,
        Center
    }

    [SerializeField]
    private RenderMode m_renderMode;

    [SerializeField]
    private string m_sortingLayerName;

	void Start()
    {
	}

    public void CreateSprites(SimpleTiledMapData tiledMap)
    {
        Bounds tileBounds = IsometricTiles.Singleton.GetTileBounds();

        var mapData = tiledMap.MapData;
        // Converts the pixel offset to world units at 100 pixels per unit, so an offset of 16
        // pixels becomes 0.16.
        var offset = tiledMap.TileOffset / IsometricTiles.Singleton.GetTilePixelsToUnits();

        var layerSize = mapData.Count;
        // The column count is read from the first row only and is used only for centering.
        var tilesSize = mapData[0].Count;

        var initialPosition = Vector3.zero;

        // Center mode places the first and last cell symmetrically about the origin. With a 3x3
        // map, zero offset and extents (0.5, 0.25), y starts at 0.5 and the last cell lands at
        // -0.5.
        if (m_renderMode == RenderMode.Center)
        {
            initialPosition.x = (layerSize - tilesSize) * 0.5f * tileBounds.extents.x - (tilesSize + layerSize - 2) * 0.5f * offset.x;
            initialPosition.y = (tilesSize + layerSize - 2) * 0.5f * tileBounds.extents.y - (tilesSize + layerSize - 2) * 0.5f * offset.y;
        }

        int order = 0;
        var position = initialPosition;

        for (int i = 0; i < mapData.Count; i++)
        {
            position.x = initialPosition.x - i * tileBounds.extents.x + i * offset.x;
            position.y = initialPosition.y - i * tileBounds.extents.y + i * offset.y;

            for (int j = 0; j < mapData[i].Count; j++)
            {
                CreateTile(mapData[i][j], m_sortingLayerName, order++, position);

                position.x += tileBounds.extents.x;
                position.x += offset.x;

                position.y -= tileBounds.extents.y;
                position.y += offset.y;
            }
        }
    }

    private GameObject CreateTile(int tileIndex, string layerName, int order, Vector3 position)
    {
        GameObject prefab = IsometricTiles.Singleton.GetPrefab();

        var instance = Instantiate(prefab) as GameObject;
        instance.transform.parent = gameObject.transform;
        instance.transform.localPosition = position;

        var spriteRenderer = instance.GetComponent<SpriteRenderer>();

        // Map values are 1-based, so a value of 0 becomes index -1, for which GetTile returns null
        // and the tile shows no sprite.
        spriteRenderer.sprite = IsometricTiles.Singleton.GetTile(tileIndex - 1);
        spriteRenderer.sortingLayerName = layerName;
        spriteRenderer.sortingOrder = order;

        return instance;
    }
}
