/*
 * Fills a GameCarbonMarketUI with eight random price pairs, sets its buy and sell limits, and logs
 * each buy and sell event.
 */
using UnityEngine;

internal class GameCarbonMarketUITest : MonoBehaviour 
{
	[SerializeField]
	private GameCarbonMarketUI m_marketUI;

	void Start () 
	{
		m_marketUI.ClearCarbonPrices ();
		for (int i = 0; i < 8; ++i) {
			// Random.value can reach 1, so each cast value lies from 0 up to 100.
			m_marketUI.AddCarbonPrice ((int)(Random.value * 100f), (int)(Random.value * 100f));
		}

		m_marketUI.MaxCarbonCanBuy = 10;
		m_marketUI.MaxCarbonCanSell = 8;
		m_marketUI.OnCarbonBuy += OnCarbonBuy;
		m_marketUI.OnCarbonSell += OnCarbonSell;
	}

	private void OnCarbonBuy(int carbonCount)
	{
		Debug.Log ("buy carbon " + carbonCount);
	}

	private void OnCarbonSell(int carbonCount)
	{
		Debug.Log ("sell carbon " + carbonCount);
	}
}
