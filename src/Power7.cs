/*
 * While enabled, reports this event at each turn end while city level is at or above a configured
 * threshold. Applying the event enables power card 7, and the description puts that card's name
 * into the configured text.
 */
using UnityEngine;

class Power7 : CardEvent {
	[SerializeField]
	string				m_rawDescription;
	[SerializeField]
	int					m_cityLevelThreshold		= 8;

	public override void OnEnabled() {
		Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
	}

	public override void OnDisabled() {
		Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
	}

	void OnNextTurnEndEvent() {
		GameInfoData	data			= Game.Singleton.Info;
		
		if (data.CityLevel >= m_cityLevelThreshold) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}

	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Power, 7);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Power, 7);
		// Only one format argument is passed, so the raw text may use {0} alone; any higher
		// placeholder index throws FormatException.
		return string.Format(m_rawDescription, cardData.Name);
	}

	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Power, 7);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
