/*
 * Gives the attached CustomLineRenderer a fixed bent line of three points, 0.02 wide, setting the
 * vertex count before any position is indexed.
 */
using UnityEngine;

internal class CustomLineRendererTest : MonoBehaviour 
{
	void Start () 
	{
		var lineRenderer = GetComponent<CustomLineRenderer> ();
		lineRenderer.SetVertexCount (3);
		lineRenderer.SetWidth (0.02f, 0.02f);
		lineRenderer.SetPosition (0, new Vector3 (0f, 0f, 0f));
		lineRenderer.SetPosition (1, new Vector3 (0f, 2f, 0f));
		lineRenderer.SetPosition (2, new Vector3 (1f, 3f, 0f));
	}
}
