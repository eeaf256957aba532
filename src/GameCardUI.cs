/*
 * Manages the card panel, which has one scrollable grid per card type and a row of type selector
 * tabs. Start hooks every tab's OnSelect, draws all tabs in the unselected look and then selects
 * the first tab. Selecting a different tab shrinks and lowers the previous tab, and enlarges and
 * raises the new one. It also clears the new tab's indicator and resets that type's grid.
 * CreateCard instantiates the card prefab into the grid that matches the card's type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class GameCardUI : MonoBehaviour {

	/// <summary>
	/// Pairs each card type with its selector tab and the grid that holds its cards.
	/// </summary>
	[SerializeField]
	CardTypeGrid[] m_cardTypeGrids;

	[SerializeField]
	GameObject m_cardPrefab;

	[SerializeField]
	GameTypeSelectUI[] m_typeSelectors;
	[SerializeField]
	int m_typeSelectDepth = 1;
	[SerializeField]
	int m_typeUnselectDepth = 0;
	[SerializeField]
	Vector3 m_typeSelectScale = new Vector3(1, 1, 1);
	[SerializeField]
	Vector3 m_typeUnselectScale = new Vector3 (0.67f, 0.67f, 0.67f);
	[SerializeField]
	Vector3 m_typeUnselectOffset = new Vector3 (0, -32f, 0);

	[SerializeField]
	UILabel m_powerSaveLabel;
	[SerializeField]
	UILabel m_carbonSaveLabel;
	[SerializeField]
	UILabel m_pollutionReduceLabel;

	public string PowerSave {
		set { m_powerSaveLabel.text = value; }
	}

	public string CarbonSave {
		set { m_carbonSaveLabel.text = value; }
	}

	public string PollutionReduce {
		set { m_pollutionReduceLabel.text = value; }
	}

	GameTypeSelectUI m_currentTypeSelector;

	public void ResetCards ()
	{
		for (int i = 0; i < m_cardTypeGrids.Length; ++i) {
			Reset (m_cardTypeGrids [i].grid);
		}
	}

	/// <summary>
	/// Lays the grid out again, scrolls its parent scroll view back to the start and recenters it.
	/// Then it calls FlipCard(true) on every card whose Flipped is set. Each child of the grid must
	/// carry a Card component.
	/// </summary>
	void Reset(GameObject grid)
	{
		UIGrid uiGrid = grid.GetComponent<UIGrid> ();
		AssertUtil.Assert (uiGrid != null);
		uiGrid.Reposition ();

		UICenterOnChild center = uiGrid.GetComponent<UICenterOnChild> ();
		AssertUtil.Assert (center != null);
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView> (center.gameObject);
		AssertUtil.Assert (scrollView != null);
		scrollView.ResetPosition ();
		center.Recenter ();

		List<Transform> cards = uiGrid.GetChildList ();
		for (int i = 0; i < cards.Count; ++i) {
			Card card = cards [i].GetComponent<Card> ();
			if (card.Flipped) {
				card.FlipCard (true);
			}
		}
	}

	void Start()
	{
		for (int i = 0; i < m_typeSelectors.Length; ++i) {
			m_typeSelectors [i].OnSelect += OnTypeSelect;
		}

		AssertUtil.Assert (m_typeSelectors.Length > 0);
		for (int i = 0; i < m_typeSelectors.Length; ++i) {
			m_typeSelectors [i].Depth = m_typeUnselectDepth;
			m_typeSelectors [i].Scale = m_typeUnselectScale;
			// Every tab is shifted by the unselected offset here; selecting a tab subtracts the
			// offset and deselecting adds it back, so each tab sits either at its base position or
			// at base plus offset.
			m_typeSelectors [i].gameObject.transform.localPosition += m_typeUnselectOffset;
		}

		OnTypeSelect (m_typeSelectors [0]);
	}

	void OnTypeSelect (GameTypeSelectUI typeSelect)
	{
		// Selecting the current tab again does nothing, which keeps the position offset from being
		// applied twice.
		if (!object.ReferenceEquals(typeSelect, m_currentTypeSelector)) {
			if (m_currentTypeSelector != null) {
				m_currentTypeSelector.Depth = m_typeUnselectDepth;
				m_currentTypeSelector.Scale = m_typeUnselectScale;
				m_currentTypeSelector.gameObject.transform.localPosition += m_typeUnselectOffset;

				m_currentTypeSelector.Indicator = 0;
			}

			m_currentTypeSelector = typeSelect;
			m_currentTypeSelector.Depth = m_typeSelectDepth;
			m_currentTypeSelector.Scale = m_typeSelectScale;
			m_currentTypeSelector.gameObject.transform.localPosition -= m_typeUnselectOffset;

			m_currentTypeSelector.Indicator = 0;

			for (int i = 0; i < m_cardTypeGrids.Length; ++i) {
				if (m_cardTypeGrids [i].typeUI == typeSelect) {
					Reset (m_cardTypeGrids [i].grid);
					break;
				}
			}
		}
	}

	public GameObject CreateCard(CardData cardData)
	{
		GameObject card = Instantiate (m_cardPrefab) as GameObject;

		// GetCardTypeGrid returns null when no entry matches, so every type passed here needs a
		// configured grid.
		GameObject grid = GetCardTypeGrid (cardData.Type);
		card.transform.parent = grid.transform;
		card.transform.localPosition = Vector3.zero;
		card.transform.localScale = Vector3.one;
		grid.GetComponent<UIGrid> ().Reposition ();

		Card cardComponent = card.GetComponent<Card> ();
		cardComponent.Data = cardData;
		return card;
	}

	GameObject GetCardTypeGrid(CardType cardType)
	{
		for (int i = 0; i < m_cardTypeGrids.Length; ++i) {
			if (m_cardTypeGrids [i].type == cardType) {
				return m_cardTypeGrids [i].grid;
			}
		}

		return null;
	}

	public void SetIndicator(CardType cardType, int value)
	{
		// Indexes the selectors by the enum's numeric value, so m_typeSelectors must be ordered to
		// match CardType.
		m_typeSelectors[(int)cardType].Indicator = value;
	}

	[Serializable]
	class CardTypeGrid
	{
		public CardType type;
		public GameTypeSelectUI typeUI;
		public GameObject grid;
	}
}
