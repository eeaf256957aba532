/*
 * While enabled, rolls a configured chance at each turn start and, on success, asks the
 * operation-object controller to auto-prospect. The event is reported only when that call returns
 * true, and applying it changes nothing further.
 */
using UnityEngine;

class AutoProspect : Event {
	[SerializeField]
	float					m_possibility;
	[SerializeField]
	string					m_rawDescription;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnBeginEvent += OnNextTurnBeginEvent;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnBeginEvent -= OnNextTurnBeginEvent;
	}
	
	void OnNextTurnBeginEvent() {
		// The && short-circuits, so DoAutoProspect runs only after a passed roll.
		if (Random.value <= m_possibility && OperationObjectController.Singleton.DoAutoProspect()) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
	}
	
	public override string GetDescription() {
		return m_rawDescription;
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
