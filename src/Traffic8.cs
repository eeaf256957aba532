/*
 * Watches persisted settings for changes. Once the music volume is set to zero or below, a flag is
 * latched, and each later turn end reports this event. Applying the event enables traffic card 8.
 * The flag is written to the save and read back on load, so it survives reloads.
 */
using UnityEngine;

class Traffic8 : CardEvent {
	[SerializeField]
	string					m_rawDescription;

	/// <summary>
	/// Set to true only by OnValueChange; within this class, only OnLoad can set it back to false.
	/// </summary>
	bool					m_shouldTrigger;
	
	public override void OnEnabled() {
		Game.Singleton.OnNextTurnEndEvent += OnNextTurnEndEvent;

		// Both subscriptions are undone in OnDisabled, so the settings listener and the turn
		// listener start and stop together.
		PersistentGameData.Singleton.OnValueChange += OnValueChange;
	}
	
	public override void OnDisabled() {
		Game.Singleton.OnNextTurnEndEvent -= OnNextTurnEndEvent;

		PersistentGameData.Singleton.OnValueChange -= OnValueChange;
	}
	
	void OnValueChange(string valueName) {
		// Changes to any other setting name are ignored.
		if (valueName == "music_volume") {
			float music			= PersistentGameData.Singleton.GetFloat("music_volume", 1f);
			

			// The volume is read with a default of 1f. A zero or negative value latches the flag,
			// while raising the volume later does not clear it.
			if (music <= 0f) {
				m_shouldTrigger		= true;
			}
		}
	}
	
	void OnNextTurnEndEvent() {
		if (m_shouldTrigger) {
			EventManager.Singleton.OnEventTrigger(this);
		}
	}
	
	public override void DoEvent() {
		CardManager.Singleton.EnableCard(CardType.Traffic, 8);
	}
	
	public override string GetDescription() {
		CardData		cardData			= CardDataManager.Singleton.GetCardData(CardType.Traffic, 8);
		return string.Format(m_rawDescription, cardData.Name);
	}
	
	protected override bool IsCardEnabled() {
		return CardManager.Singleton.IsCardEnabled(CardType.Traffic, 8);
	}

	public override void OnSave(ConfigDataContainer data) {
		data.AddSection("Traffic8");
		
		data.AddKeyBool("Traffic8", "should_trigger", m_shouldTrigger);
	}
	
	public override void OnLoad(ConfigDataContainer data) {
		// Reads the same section and key that OnSave writes, so both names must change together.
		m_shouldTrigger			= data.GetKeyBool("Traffic8", "should_trigger");
	}
}
