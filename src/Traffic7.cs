/*
 * While enabled, reports this event at each turn end while tourism exceeds a configured threshold.
 * Applying the event enables traffic card 7, and the description puts that card's name into the
 * configured text.
 */
using UnityEngine;

class Traffic7 : CardEvent {
	[SerializeField]
	float					m_tourismThreshold;
	[SerializeField]
	string					m_rawDescription;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
	}
	
	void OnNextTurnEndEvent() {
		GameInfoData	data			= Game.Singleton.Info;
		
		// The comparison is strict: with a threshold of 50, a tourism value of exactly 50 does not
		// fire, but 50.1 does.
		if (data.Tourism > m_tourismThreshold) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Traffic, 7);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Traffic, 7);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Traffic, 7);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
