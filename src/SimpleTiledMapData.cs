/*
 * Read-only holder for an imported map: the tileset offset and one layer's tile ids as a list of
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SimpleTiledMapData
{
	public SimpleTiledMapData(Vector2 tileOffset, List<List<int>> mapData)
	{
		TileOffset = tileOffset;
		MapData = mapData;
	}

	public Vector2 TileOffset { get; private set; }
	public List<List<int>> MapData { get; private set; }
}
