/*
 * Draws a Render button that loads a fixed isometric TMX map and hands the parsed data to the
 * sibling IsometricRenderer to create sprites.
 */
using UnityEngine;

[RequireComponent(typeof(IsometricTiles))]
[RequireComponent(typeof(IsometricRenderer))]
internal class IsometricRendererTest : MonoBehaviour 
{
	void OnGUI()
	{
		GUILayout.BeginArea (new Rect (0f, 0f, 64f, 64f));
		if (GUILayout.Button ("Render")) {
			var mapData = SimpleTiledMapImporter.LoadMap ("Maps/isometric_grass_and_water.tmx");
			var renderer = GetComponent<IsometricRenderer> ();
			renderer.CreateSprites (mapData);
		}
		GUILayout.EndArea ();
	}
}
