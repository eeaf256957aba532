/*
 * Counts consecutive turn ends on which power production falls short of power cost. When the
 * streak reaches a configured length it reports this event, and applying the event enables power
 * card 6. The streak is saved with the game and restored on load.
 */
using UnityEngine;

class Power6 : CardEvent {
	[SerializeField]
	int					m_roundCountThreshold;
	[SerializeField]
	string				m_rawDescription;

	/// <summary>
	/// Consecutive short-power turns so far; cleared after firing and on any turn with enough
	/// power.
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
		
		// Production equal to cost is not a shortfall, so it resets the streak.
		if (data.PowerProduct < data.PowerCost) {
			++m_currentRoundCount;

			// With a threshold of 3, three short turns in a row give counts 1, 2 and 3, and the
			// event fires on the third. The count then restarts from 0, so a continued shortfall
			// fires again three turns later.
			if (m_currentRoundCount >= m_roundCountThreshold) {
				EventManager.Singleton.OnEventTrigger(this);

				m_currentRoundCount		= 0;
			}
		} else {
			m_currentRoundCount			= 0;
		}
	}

	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Power, 6);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Power, 6);
		return string.Format(m_rawDescription, cardData.Name);
	}

	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Power, 6);
	}

	public override void OnSave(ConfigDataContainer data) {
		data.AddSection("Power6");

		data.AddKeyInt("Power6", "current_round_count", m_currentRoundCount);
	}
	
	public override void OnLoad(ConfigDataContainer data) {
		// Reads the same section and key that OnSave writes, so both names must change together.
		m_currentRoundCount			= data.GetKeyInt("Power6", "current_round_count");
	}
}
