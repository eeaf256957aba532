/*
 * While enabled, requests this event on each game win with no further condition. Applying the
 * event enables water card 6, and the description puts that card's name into the configured text.
 * No state is kept, so save and load do nothing.
 */
using UnityEngine;

class Water6 : CardEvent {
	[SerializeField]
	string					m_rawDescription;

	public override void OnEnabled() {
		Game.Singleton.OnGameWinEvent += OnGameWinEvent;
	}

	public override void OnDisabled() {
		Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
	}

	void OnGameWinEvent() {
		EventManager.Singleton.RequestEventTrigger(this);
	}

	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Water, 6);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Water, 6);
		return string.Format(m_rawDescription, cardData.Name);
	}

	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Water, 6);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
