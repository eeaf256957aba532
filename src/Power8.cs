/*
 * While enabled, listens for finished builds and reports this event whenever the finished object
 * is a solar farm. Applying the event enables power card 8, and the description puts that card's
 * name into the configured text. The class keeps no run-time state, so save and load do nothing.
 */
using UnityEngine;

class Power8 : CardEvent {
	[SerializeField]
	string					m_rawDescription;
	
	public override void OnEnabled() {
		OperationObjectController.Singleton.OnOperationObjectBuildEnd += OnOperationObjectBuildEnd;
	}
	
	public override void OnDisabled() {
		// Removes the same handler that OnEnabled added, so build notifications stop reaching this
		// event once it is disabled.
		OperationObjectController.Singleton.OnOperationObjectBuildEnd -= OnOperationObjectBuildEnd;
	}
	
	void OnOperationObjectBuildEnd(OperationObject operationObject) {
		OperationObjectData					operationObjectData						= operationObject.Data;
		
		if (operationObjectData.BuildType == OperationObjectBuildType.SolarFarm) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Power, 8);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Power, 8);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Power, 8);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
