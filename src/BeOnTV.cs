/*
 * While enabled, checks at each turn start whether happiness is below a configured threshold; if
 * so it rolls a chance and reports this event on success. Applying the event passes a configured
 * factor to the game's happiness update.
 */
using UnityEngine;

class BeOnTV : Event {
	[SerializeField]
	float					m_happinessThreshold;
	[SerializeField]
	float					m_possibility;
	[SerializeField]
	float					m_happinessIncreaseFactor;
	[SerializeField]
	string					m_rawDescription;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
	}
	
	void OnNextTurnBeginEvent() {
		GameInfoData		data			= Game.Singleton.Info;
		
		// Happiness equal to the threshold does not qualify. Random.value lies in [0, 1]
		// inclusive, so a possibility of 1 fires on every qualifying turn.
		if (data.Happiness < m_happinessThreshold && Random.value <= m_possibility) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		Game.Singleton.UpdateHappinessFactor(m_happinessIncreaseFactor);
	}
	
	public override string GetDescription() {
		return m_rawDescription;
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
