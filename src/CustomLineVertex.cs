/*
 * Holds per-vertex line data: position, color and width, which default to the origin, white and 1.
 */
using UnityEngine;

public class CustomLineVertex
{
	public Vector3 position = Vector3.zero;
	public Color color = Color.white;
	public float width = 1f;
}
