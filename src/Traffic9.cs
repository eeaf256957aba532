/*
 * Counts consecutive turn ends on which happiness stays below a configured threshold. When the
 * streak reaches a configured length it reports this event, and applying the event enables traffic
 * card 9. The streak is saved with the game and restored on load, so a partial run continues after
 * reloading.
 */
using UnityEngine;

class Traffic9 : CardEvent {
	[SerializeField]
	float				m_happinessThreshold;
	[SerializeField]
	int					m_roundCountThreshold;
	[SerializeField]
	string					m_rawDescription;
	
	/// <summary>
	/// Consecutive low-happiness turns so far; cleared after firing and on any turn where happiness
	/// is at or above the threshold.
	/// </summary>
	int					m_currentRoundCount;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;
	}
	
	void OnNextTurnEndEvent() {
		GameInfoData	data			= Game.Singleton.Info;
		
		if (data.Happiness < m_happinessThreshold) {
			++m_currentRoundCount;
			
			// With a threshold of 4, four low turns give counts 1 to 4 and fire on the fourth,
			// then the count restarts at 0. A threshold of 1 or less fires on every low turn.
			if (m_currentRoundCount >= m_roundCountThreshold) {
				EventManager.Singleton.OnEventTrigger(this);
				
				m_currentRoundCount		= 0;
			}
		} else {
			m_currentRoundCount			= 0;
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Traffic, 9);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Traffic, 9);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Traffic, 9);
	}

	public override void OnSave(ConfigDataContainer data) {
		data.AddSection("Traffic9");
		
		data.AddKeyInt("Traffic9", "current_round_count", m_currentRoundCount);
	}
	
	public override void OnLoad(ConfigDataContainer data) {
		// Reads the same section and key that OnSave writes, so both names must change together.
		m_currentRoundCount			= data.GetKeyInt("Traffic9", "current_round_count");
	}
}
