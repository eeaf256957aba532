/*
 * While enabled, checks at each turn start whether an abandoned coal mine has been built; if so it
 * rolls a configured chance and reports this event on success. Applying the event raises the
 * game's pollution factor by a configured amount.
 */
using UnityEngine;

class AbandonedCoalMinePollution : Event {
	[SerializeField]
	float					m_possibility;
	[SerializeField]
	float					m_pollutionIncreaseFactor;
	[SerializeField]
	string					m_rawDescription;

	public override void OnEnabled() {
		Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
	}

	public override void OnDisabled() {
		Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
	}

	void OnNextTurnBeginEvent() {
		// HasBuilt is tested first, so no random roll is drawn until the mine exists. Random.value
		// includes 1, so a possibility of 1 fires on every qualifying turn.
		if (GameUtil.HasBuilt(OperationObjectBuildType.AbandonedCoalMine) && Random.value <= m_possibility) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}

	public override void DoEvent() {
		Game.Singleton.UpdatePollutionFactor(m_pollutionIncreaseFactor);
	}

	public override string GetDescription() {
		return m_rawDescription;
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
