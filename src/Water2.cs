/*
 * While enabled, listens for finished builds and reports this event whenever the finished object
 * is a co-gen paper mill. Applying the event enables water card 2, and the description puts that
 * card's name into the configured text. The class keeps no run-time state, so save and load do
 * nothing.
 */
using UnityEngine;

class Water2 : CardEvent {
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
		
		if (operationObjectData.BuildType == OperationObjectBuildType.CoGenPaperMill) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Water, 2);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Water, 2);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Water, 2);
	}

	public override void OnSave(ConfigDataContainer data) {
	}
	
	public override void OnLoad(ConfigDataContainer data) {
	}
}
