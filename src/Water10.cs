/*
 * While enabled, checks the population score when the game is won and reports this event if it
 * reaches a configured threshold. Unlike the other win-triggered events here, it calls
 * OnEventTrigger rather than RequestEventTrigger. Applying the event enables water card 10.
 */
using UnityEngine;

class Water10 : CardEvent {
	[SerializeField]
	int					m_populationScoreThreshold;
	[SerializeField]
	string					m_rawDescription;

	public override void OnEnabled() {
		Game.Singleton.OnGameWinEvent += OnGameWinEvent;
	}

	public override void OnDisabled() {
		Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
	}
	
	void OnGameWinEvent() {
		// A population score exactly equal to the threshold qualifies.
		if (GameScore.Singleton.PopulationScore >= m_populationScoreThreshold) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}

	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Water, 10);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Water, 10);
		return string.Format(m_rawDescription, cardData.Name);
	}

	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Water, 10);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
