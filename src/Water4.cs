/*
 * Counts consecutive turn ends on which happiness stays below a configured threshold. When the
 * streak reaches a configured length it reports this event, and applying the event enables water
 * card 4. The streak is saved with the game and restored on load, so a partial run continues after
 * reloading.
 */
using UnityEngine;

class Water4 : CardEvent {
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

			// With a threshold of 2, two low turns in a row give counts 1 and 2 and fire on the
			// second; a turn at or above the threshold in between resets the count to 0.
			if (m_currentRoundCount >= m_roundCountThreshold) {
				EventManager.Singleton.OnEventTrigger(this);

				m_currentRoundCount		= 0;
			}
		} else {
			m_currentRoundCount			= 0;
		}
	}

	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Water, 4);
	}

	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Water, 4);
		return string.Format(m_rawDescription, cardData.Name);
	}

	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Water, 4);
	}

	public override void OnSave(ConfigDataContainer data) {
		data.AddSection("Water4");

		data.AddKeyInt("Water4", "current_round_count", m_currentRoundCount);
	}

	public override void OnLoad(ConfigDataContainer data) {
		// Reads the same section and key that OnSave writes, so both names must change together.
		m_currentRoundCount			= data.GetKeyInt("Water4", "current_round_count");
	}
}
