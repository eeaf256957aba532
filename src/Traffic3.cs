/*
 * While enabled, reports this event at each turn end while city level is at or above a configured
 * threshold. Applying the event enables traffic card 3, and the description puts that card's name
 * into the configured text.
 */
using UnityEngine;

class Traffic3 : CardEvent {
	[SerializeField]
	string					m_rawDescription;
	[SerializeField]
	int					m_cityLevelThreshold		= 9;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
	}
	
	void OnNextTurnEndEvent() {
		GameInfoData	data			= Game.Singleton.Info;
		
		// The check repeats at every turn end, so the event is reported again each later turn
		// while the level stays high enough.
		if (data.CityLevel >= m_cityLevelThreshold) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Traffic, 3);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Traffic, 3);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Traffic, 3);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
