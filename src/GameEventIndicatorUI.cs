/*
 * Shows the previous and next arrows beside the event grid, depending on which child the grid's
 * UICenterOnChild has centered.
 */
using UnityEngine;

class GameEventIndicatorUI : MonoBehaviour {

	[SerializeField]
	UIGrid m_grid;

	[SerializeField]
	UISprite m_preEventSprite;

	[SerializeField]
	UISprite m_postEventSprite;

	void Awake()
	{
		UICenterOnChild center = m_grid.GetComponent<UICenterOnChild> ();
		AssertUtil.Assert (center != null);
		center.onCenter += UpdateSprite;
	}

	public void UpdateSprite(GameObject centeredObject)
	{
		// When nothing is centered, both arrows are hidden.
		if (centeredObject == null) {
			m_preEventSprite.gameObject.SetActive (false);
			m_postEventSprite.gameObject.SetActive (false);
			return;
		}

		int index = m_grid.GetIndex (centeredObject.transform);
		int count = m_grid.GetChildList ().Count;
		AssertUtil.Assert (count > 0);

		m_preEventSprite.gameObject.SetActive (true);
		m_postEventSprite.gameObject.SetActive (true);

		// The first child hides the previous arrow and the last child hides the next arrow; a
		// single child hides both.
		if (index <= 0) {
			m_preEventSprite.gameObject.SetActive (false);
		}

		if (index >= count - 1) {
			m_postEventSprite.gameObject.SetActive (false);
		}
	}
}
