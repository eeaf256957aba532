/*
 * Runs the buy/sell quantity dialog: Mode chooses which widgets are visible, and the slider
 * selects a count from 1 up to the current mode's maximum. Setting MaxCarbonCanBuy,
 * MaxCarbonCanSell or CurrentCarbonPrice calls ResetUI, which resizes the slider for the current
 * mode and returns it to a count of 1. Moving the slider refreshes the count and cost labels. The
 * buy and sell buttons raise OnCarbonBuy or OnCarbonSell with the selected count, and the cancel
 * button raises OnCancel.
 */
using UnityEngine;
using System;

class GameCarbonOperationUI : MonoBehaviour {

	public enum OperationMode
	{
		Buy,
		BuyUnavailable,
		Sell,
		SellUnavailable,
	}

	public event Action<int> OnCarbonBuy;

	public event Action<int> OnCarbonSell;

	public event Action OnCancel;

	OperationMode m_mode;
	public OperationMode Mode {
		get {
			return m_mode;
		}
		set {
			m_mode = value;

			// Both unavailable modes hide the slider, labels and action buttons and show only the
			// matching message. The cancel button is left untouched, so it stays the way out.
			switch (m_mode) {
			case OperationMode.Buy:
				m_carbonLabel.gameObject.SetActive (true);
				m_moneyLabel.gameObject.SetActive (true);
				m_slider.gameObject.SetActive (true);
				m_buyButton.gameObject.SetActive (true);
				m_sellButton.gameObject.SetActive (false);
				m_unavaliableLabel.gameObject.SetActive(false);
				break;
			case OperationMode.Sell:
				m_carbonLabel.gameObject.SetActive (true);
				m_moneyLabel.gameObject.SetActive (true);
				m_slider.gameObject.SetActive (true);
				m_buyButton.gameObject.SetActive (false);
				m_sellButton.gameObject.SetActive (true);
				m_unavaliableLabel.gameObject.SetActive(false);
				break;
			case OperationMode.BuyUnavailable:
				m_carbonLabel.gameObject.SetActive (false);
				m_moneyLabel.gameObject.SetActive (false);
				m_slider.gameObject.SetActive (false);
				m_buyButton.gameObject.SetActive (false);
				m_sellButton.gameObject.SetActive (false);
				m_unavaliableLabel.gameObject.SetActive (true);
				m_unavaliableLabel.text = m_buyUnavaliableInfo;
				break;
			case OperationMode.SellUnavailable:
				m_carbonLabel.gameObject.SetActive (false);
				m_moneyLabel.gameObject.SetActive (false);
				m_slider.gameObject.SetActive (false);
				m_buyButton.gameObject.SetActive (false);
				m_sellButton.gameObject.SetActive (false);
				m_unavaliableLabel.gameObject.SetActive (true);
				m_unavaliableLabel.text = m_sellUnavaliableInfo;
				break;
			} 
		}
	}

	int m_maxCarbonCanBuy;
	public int MaxCarbonCanBuy {
		get {
			return m_maxCarbonCanBuy;
		}
		set {
			m_maxCarbonCanBuy = value;
			ResetUI ();
		}
	}

	int m_maxCarbonCanSell;
	public int MaxCarbonCanSell {
		get {
			return m_maxCarbonCanSell;
		}
		set {
			m_maxCarbonCanSell = value;
			ResetUI ();
		}
	}

	float m_currentCarbonPrice;
	public float CurrentCarbonPrice {
		get {
			return m_currentCarbonPrice;
		}
		set {
			m_currentCarbonPrice = value;
			ResetUI ();
		}
	}

	[SerializeField]
	UISlider m_slider;

	[SerializeField]
	UIButton m_buyButton;

	[SerializeField]
	UIButton m_sellButton;

	[SerializeField]
	UIButton m_cancelButton;

	[SerializeField]
	UILabel m_carbonLabel;

	[SerializeField]
	UILabel m_moneyLabel;

	[SerializeField]
	UILabel m_unavaliableLabel;

	[SerializeField]
	string m_carbonInfo;

	[SerializeField]
	string m_moneyInfo;

	[SerializeField]
	string m_buyUnavaliableInfo;

	[SerializeField]
	string m_sellUnavaliableInfo;

	void Awake()
	{
		m_slider.onChange.Add (new EventDelegate (OnSliderChange));
		m_buyButton.onClick.Add (new EventDelegate (OnBuyButtonClick));
		m_sellButton.onClick.Add (new EventDelegate (OnSellButtonClick));
		m_cancelButton.onClick.Add (new EventDelegate (OnCancelButtonClick));
	}

	void OnSliderChange()
	{
		UpdateUI ();
	}

	void OnBuyButtonClick()
	{
		if (OnCarbonBuy != null) {
			OnCarbonBuy(GetCurrentCarbonCount ());
		}
	}

	void OnSellButtonClick()
	{
		if (OnCarbonSell != null) {
			OnCarbonSell (GetCurrentCarbonCount ());
		}
	}

	void OnCancelButtonClick()
	{
		if (OnCancel != null) {
			OnCancel ();
		}
	}

	/// <summary>
	/// Reads m_mode, so Mode should be set before the limits and price. The unavailable modes leave
	/// numberOfSteps unchanged.
	/// </summary>
	void ResetUI()
	{
		switch (m_mode) {
		case OperationMode.Buy:
			m_slider.numberOfSteps = m_maxCarbonCanBuy;
			break;
		case OperationMode.Sell:
			m_slider.numberOfSteps = m_maxCarbonCanSell;
			break;
		}

		// Slider value 0 corresponds to a count of 1, so the labels show 1 and the price of one
		// unit, rounded to the nearest integer.
		m_slider.value = 0;
		m_carbonLabel.text = m_carbonInfo + 1;
		m_moneyLabel.text = m_moneyInfo + (int)(m_currentCarbonPrice + 0.5f);
	}

	void UpdateUI()
	{
		int currentCount = GetCurrentCarbonCount ();
		m_carbonLabel.text = m_carbonInfo + currentCount;
		// Cost is the unit price times the count, rounded half up. Example: price 12.3 and count 3
		// give 36.9 + 0.5, which truncates to 37.
		m_moneyLabel.text =
			m_moneyInfo + ((int)(m_currentCarbonPrice * currentCount + 0.5f)).ToString ();
	}

	int GetCurrentCarbonCount()
	{
		int maxCount = 0;

		switch (m_mode) {
		case OperationMode.Buy:
			maxCount = m_maxCarbonCanBuy;
			break;
		case OperationMode.Sell:
			maxCount = m_maxCarbonCanSell;
			break;
		}

		float savedValue = m_slider.value;
		// Maps the slider's 0 to 1 range onto 1 to maxCount. Example: maxCount 10 and value 0.5
		// give (int)(4.5 + 0.5) + 1 = 6; value 0 gives 1 and value 1 gives 10.
		int selectCount = (int)(savedValue * (maxCount - 1) + 0.5f) + 1;
		return selectCount;
	}
}
