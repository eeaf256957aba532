/*
 * Shows one card's data in two layouts. The revealed layout has the card's own sprite, its
 * description and its influence values. The locked layout shows the "unknown" sprite, the tip and
 * "?" values. Influence slots are filled in the order pollution, power, carbon, skipping zero
 * values, and any slots left over are hidden. Flipping shows or hides the background and
 * description panel, either at once or with a squash-and-expand scale tween.
 */
using UnityEngine;
using System;
using System.Collections;

class Card : MonoBehaviour {
	[SerializeField]UISprite m_cardSprite;
	[SerializeField]UILabel m_nameLabel;
	[SerializeField]UISprite m_backgroundSprite;
	[SerializeField]UILabel m_descLabel;
	[Serializable]class InfluenceLabel{
		public UILabel titleLabel;
		public UILabel valueLabel;
	}
	/// <summary>
	/// Needs at least as many slots as a card can have nonzero influences, which is three here.
	/// </summary>
	[SerializeField]InfluenceLabel[] m_influenceLabels;
	[SerializeField]string m_pollutionInfo;
	[SerializeField]string m_powerInfo;
	[SerializeField]string m_carbonInfo;
	[SerializeField]UIButton m_flipButton;
    [SerializeField]
    UISprite m_newIndicator;
	CardData m_data;
	bool m_flipped;
	/// <summary>
	/// Starts true, so a card is revealed until told otherwise.
	/// </summary>
	bool m_enabled = true;

    public bool Enabled {
        get { return m_enabled; }
        set {
            // Redraws only on a real change, so setting the same value again does nothing.
            if(m_enabled != value) {
                m_enabled = value;
                if(m_enabled) {
                    UpdateCard();
                } else {
                    DisableCard();
                }
            }
        }
    }
	public CardData Data{
		get{ return m_data; }
		set{
			m_data = value;
			UpdateCard();
		}
	}
	public bool Flipped{
		get{ return m_flipped; }
		private set{ m_flipped = value; }
	}
	void Start(){
		// A button press flips at once; the animated flip runs only when FlipCard(false) is
		// called.
		m_flipButton.onClick.Add(new EventDelegate(FlipCardCallback));
	}
	void UpdateCard(){
		m_flipButton.gameObject.SetActive(true);
		CardType cardType = m_data.Type;
		int id = m_data.Id;
		// Sprite names follow type and id, for example a type Foo with id 3 gives "Foo_3".
		m_cardSprite.spriteName = cardType.ToString()+"_"+id;
		m_nameLabel.text = m_data.Name;
		// Turns the two characters backslash and n stored in the text into real line breaks.
		string desc = m_data.Description.Replace("\\n", "\n");
		m_descLabel.text = desc;
        int index = 0;
        // A card with only power and carbon set fills slot 0 with power and slot 1 with carbon.
        if(m_data.PollutionInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_pollutionInfo, m_data.PollutionInfluence.ToString());
            index++;
        }
        if(m_data.PowerInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_powerInfo, m_data.PowerInfluence.ToString());
            index++;
        }
        if(m_data.CarbonInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_carbonInfo, m_data.CarbonInfluence.ToString());
            index++;
        }
        for(; index < m_influenceLabels.Length;index++) {
            m_influenceLabels[index].titleLabel.gameObject.SetActive(false);
            m_influenceLabels[index].valueLabel.gameObject.SetActive(false);
        }
	}
    /// <summary>
    /// Keeps the name and slot layout of the revealed card, so only the values are hidden.
    /// </summary>
    void DisableCard() {
        m_flipButton.gameObject.SetActive(true);
        m_cardSprite.spriteName = "unknown";
        m_nameLabel.text = m_data.Name;
        string tip = m_data.Tip.Replace("\\n", "\n");
        m_descLabel.text = tip;
        int index = 0;
        if(m_data.PollutionInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_pollutionInfo, "?");
            index++;
        }
        if(m_data.PowerInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_powerInfo, "?");
            index++;
        }
        if(m_data.CarbonInfluence != 0) {
            SetInfluenceLabel(m_influenceLabels[index], m_carbonInfo, "?");
            index++;
        }
        for(; index < m_influenceLabels.Length;index++) {
            m_influenceLabels[index].titleLabel.gameObject.SetActive(false);
            m_influenceLabels[index].valueLabel.gameObject.SetActive(false);
        }
    }
	void SetInfluenceLabel(InfluenceLabel label,string title,string value){
		label.titleLabel.text = title;
		label.titleLabel.gameObject.SetActive(true);
		label.valueLabel.text = value;
		label.valueLabel.gameObject.SetActive(true);
	}
	void FlipCardCallback(){
		FlipCard(true);
	}
	public void FlipCard(bool instant){
		if(instant){
			DoFlip();
		}else{
			StartCoroutine(FlipCoroutine());
		}
	}
	void DoFlip(){
		m_flipped = !m_flipped;
		if(m_flipped){
			m_backgroundSprite.gameObject.SetActive(true);
			// The description label is the back face, so it is shown and hidden together with the
			// background.
			m_descLabel.gameObject.SetActive(true);
		}else{
			m_backgroundSprite.gameObject.SetActive(false);
			m_descLabel.gameObject.SetActive(false);
		}
	}
	IEnumerator FlipCoroutine(){
		float duration = 0.4f;
		// The button is disabled for both halves of the tween, so a second press cannot start an
		// overlapping flip.
		m_flipButton.isEnabled = false;
		// Squashes x scale to zero over 0.4 s; the content is swapped while the card is edge-on
		// and then scaled back.
		Holoville.HOTween.HOTween.To(transform, duration, 
			new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(0f, 1f, 1f)));
		yield return new WaitForSeconds(duration);
		DoFlip();
		Holoville.HOTween.HOTween.To(transform, duration, 
			new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)));
		yield return new WaitForSeconds(duration);
		m_flipButton.isEnabled = true;
	}
    public void EnableNewIndicator(bool enable) {
        m_newIndicator.gameObject.SetActive(enable);
    }
}
