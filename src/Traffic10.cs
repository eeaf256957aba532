/*
 * While enabled, requests this event when the game is won, if the overall score reaches a
 * configured threshold. Applying the event enables traffic card 10, and the description puts that
 * card's name into the configured text.
 */
using UnityEngine;

class Traffic10 : CardEvent {
	[SerializeField]
	int					m_scoreThreshold;
	[SerializeField]
	string					m_rawDescription;
	
	public override void OnEnabled() {
		Game.Singleton.OnGameWinEvent += OnGameWinEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnGameWinEvent -= OnGameWinEvent;
	}
	
	void OnGameWinEvent() {
		// A score exactly equal to the threshold qualifies.
		if (GameScore.Singleton.OverallScore >= m_scoreThreshold) {
			EventManager.Singleton.RequestEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Traffic, 10);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Traffic, 10);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Traffic, 10);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
