/*
 * Draws a LoadMap button that imports a fixed isometric map and logs its row count, the length of
 * the first row and each tile id in that row.
 */
using UnityEngine;

internal class SimpleTiledMapImporterTest : MonoBehaviour 
{
	void OnGUI()
	{
		GUILayout.BeginArea (new Rect (0f, 0f, 64f, 64f));
		if (GUILayout.Button ("LoadMap")) {
			var mapData = SimpleTiledMapImporter.LoadMap ("Maps/isometric_grass_and_water.tmx");
			var mapList = mapData.MapData;
			Debug.Log ("height : " + mapList.Count);
			AssertUtil.Assert (mapList.Count > 0);
			Debug.Log ("width : " + mapList[0].Count);
			for (int i = 0; i < mapList[0].Count; ++i) {
				Debug.Log (mapList [0] [i]);
			}
		}
		GUILayout.EndArea ();
	}
}
