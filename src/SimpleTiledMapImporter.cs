/*
 * Reads a Tiled TMX XML file into SimpleTiledMapData. LoadMap accepts only a top-level map element
 * whose orientation is isometric. LoadLayer then takes the tile offset from the tilesets and
 * parses the first layer, and LoadLayerData cuts its data children into rows of layer width. A
 * missing map, layer or data element makes the chain return null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Loads a simple tiled map.
/// </summary>
internal static class SimpleTiledMapImporter
{
	#region Public Methods

	[System.Obsolete("Method Needs update", false)]
	public static SimpleTiledMapData LoadMap(string path)
	{
		// The path is relative to Application.dataPath, so in the editor "Maps/x.tmx" resolves
		// inside the project's Assets folder.
		string filePath = Application.dataPath + "/" + path;
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		settings.IgnoreComments = true;
		using(XmlReader reader = XmlReader.Create(filePath, settings))
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);

			XmlNodeList allNodes = doc.ChildNodes;
			// Only direct children of the document are scanned, so only a root map element counts,
			// and the first one decides the result.
			for(int i = 0; i < allNodes.Count; ++i)
			{
				if(allNodes[i].Name == "map")
				{
					if(!CheckOrientation(allNodes[i]))
					{
						return null;
					}
					return LoadLayer(allNodes[i]);
				}
			}

			return null;
		}
	}

	private static SimpleTiledMapData LoadLayer(XmlNode mapNode)
	{
		XmlNodeList allNodes = mapNode.ChildNodes;
		Vector2 tileOffset = Vector2.zero;
		for(int i = 0; i < allNodes.Count; ++i)
		{
			// Every tileset is visited, so a later tileset overwrites an earlier offset, and a
			// tileset without a tileoffset resets it to zero.
			if(allNodes[i].Name == "tileset")
			{
				tileOffset = LoadTileOffset(allNodes[i]);
			}
		}

		for(int i = 0; i < allNodes.Count; ++i)
		{
			if(allNodes[i].Name == "layer")
			{
				int width = XmlUtil.GetAttrInt(allNodes[i], "width");
				int height = XmlUtil.GetAttrInt(allNodes[i], "height");
				return LoadLayerData(allNodes[i], width, height, tileOffset);
			}
		}

		return null;
	}

	private static Vector2 LoadTileOffset(XmlNode tilesetNode)
	{
		XmlNodeList allNodes = tilesetNode.ChildNodes;
		for(int i = 0; i < allNodes.Count; ++i)
		{
			if(allNodes[i].Name == "tileoffset")
			{
				return new Vector2(XmlUtil.GetAttrInt(allNodes[i], "x"),
				                   XmlUtil.GetAttrInt(allNodes[i], "y"));
			}
		}

		return Vector2.zero;
	}

	private static SimpleTiledMapData LoadLayerData(XmlNode layerNode, int layerWidth, int layerHeight, Vector2 tileOffset)
	{
		XmlNodeList allNodes = layerNode.ChildNodes;
		for(int i = 0; i < allNodes.Count; ++i)
		{

			if(allNodes[i].Name == "data")
			{
				XmlNodeList tileNodes = allNodes[i].ChildNodes;
				List<List<int>> mapData = new List<List<int>>();
				List<int> segmentData = null;
				for(int j = 0; j < tileNodes.Count; ++j)
				{
					// A new row starts every layerWidth tiles; for example, width 10 and 25 tile
					// nodes give rows of 10, 10 and 5.
					if(j % layerWidth == 0)
					{
						segmentData = new List<int>();
						mapData.Add(segmentData);
					}
					segmentData.Add(XmlUtil.GetAttrInt(tileNodes[j], "gid"));
				}

				return new SimpleTiledMapData(tileOffset, mapData);
			}
		}

		return null;
	}

	private static bool CheckOrientation(XmlNode mapNode)
	{
		XmlAttributeCollection attrs = mapNode.Attributes;
		XmlAttribute orientationAttr = attrs["orientation"];
		if(orientationAttr != null)
			return orientationAttr.Value == "isometric";

		return false;
	}
	#endregion
}
