/*
 * Shows the carbon market panel: a price line chart plus buy and sell buttons that open a
 * GameCarbonOperationUI dialog. ClearCarbonPrices must run before AddCarbonPrice calls, because it
 * sets the horizontal step and the starting point that each added price advances. Each button
 * click starts a coroutine that disables both market buttons and configures and shows the dialog.
 * The coroutine then waits frame by frame until the dialog reports a count or a cancel, and
 * forwards a positive count through OnCarbonBuy or OnCarbonSell. The latest prices are kept scaled
 * by m_priceDisplayFactor, so the dialog and the chart label use the scaled values.
 */
using UnityEngine;

using System.Collections;

class GameCarbonMarketUI : MonoBehaviour {

	[SerializeField]
	NGUILineRenderer m_lineRenderer;

	[SerializeField]
	int m_linePointCount = 16;

	[SerializeField]
	UIButton m_buyButton;

	[SerializeField]
	UIButton m_sellButton;

	[SerializeField]
	UILabel m_monthLeftLabel;

	[SerializeField]
	UILabel m_carbonLeftLabel;

	[SerializeField]
	GameCarbonOperationUI m_operationUI;

	[SerializeField]
	UISprite m_marketBackground;

	/// <summary>
	/// Horizontal distance between chart points, set by ClearCarbonPrices.
	/// </summary>
	float m_lineStepSpace;

	/// <summary>
	/// Where the next chart point goes; x moves one step per AddCarbonPrice call and y is
	/// recomputed from each price.
	/// </summary>
	Vector3 m_currentLinePosition;

	[SerializeField]
	float m_linePointOffset = 32;

	[SerializeField]
	float m_lineBeginHeight = 16;

	[SerializeField]
	float m_pixelPerPrice = 1;
	[SerializeField]
	float m_priceDisplayFactor = 10;

	float m_currentCarbonBuyPrice;
	float m_currentCarbonSellPrice;

	public event System.Action<int> OnCarbonBuy;

	public event System.Action<int> OnCarbonSell;

	public event System.Action OnCarbonOperationShow;

	public event System.Action OnCarbonOperationHide;

	public int MonthLeft {
		set { m_monthLeftLabel.text = value.ToString (); }
	}

	public int CarbonLeft {
		set { m_carbonLeftLabel.text = value.ToString (); }
	}

	public int MaxCarbonCanBuy {
		get;
		set;
	}

	public int MaxCarbonCanSell {
		get;
		set;
	}

	void Awake()
	{
		m_buyButton.onClick.Add (new EventDelegate (OnBuyButtonClick));
		m_sellButton.onClick.Add (new EventDelegate (OnSellButtonClick));
	}

	void HandleOnCarbonBuy(int carbonCount)
	{
		if (OnCarbonBuy != null) {
			OnCarbonBuy (carbonCount);
		}
	}

	void HandleOnCarbonSell(int carbonCount)
	{
		if (OnCarbonSell != null) {
			OnCarbonSell (carbonCount);
		}
	}

	/// <summary>
	/// Only the buy price is plotted; the sell price is stored for the sell dialog. Example:
	/// buyPrice 2.5 with factor 10 and defaults gives 25, y = 16 + 25 * 1 = 41, and a label of
	/// "25.0".
	/// </summary>
	public void AddCarbonPrice(float buyPrice, float sellPrice)
	{
		m_currentCarbonBuyPrice = buyPrice * m_priceDisplayFactor;
		m_currentCarbonSellPrice = sellPrice * m_priceDisplayFactor;

		m_currentLinePosition.y =
			m_lineBeginHeight + m_currentCarbonBuyPrice * m_pixelPerPrice;
		m_lineRenderer.AddPoint (m_currentLinePosition);
		m_currentLinePosition.x += m_lineStepSpace;

		m_lineRenderer.UpdateLineIndicator (string.Format ("{0:F1}", m_currentCarbonBuyPrice));
	}

	public void ClearCarbonPrices()
	{
		m_lineRenderer.ClearPoints ();

		int width = m_marketBackground.width;
		// Spreads m_linePointCount points across the background minus a margin on each side.
		// Example: width 512, offset 32 and 16 points give (512 - 64) / 15 ≈ 29.87 per step,
		// running from x = -224 to x = 224.
		m_lineStepSpace = (width - m_linePointOffset * 2) / (m_linePointCount - 1);
		m_currentLinePosition =
			new Vector3 (-width * 0.5f + m_linePointOffset, 0, 0);
	}

	void OnBuyButtonClick()
	{
		StartCoroutine (CarbonBuyCoroutine ());
	}

	void OnSellButtonClick()
	{
		StartCoroutine (CarbonSellCoroutine ());
	}

	IEnumerator CarbonBuyCoroutine()
	{
		if (OnCarbonOperationShow != null) {
			OnCarbonOperationShow ();
		}

		// Disabling both buttons keeps a second dialog coroutine from starting until this one
		// ends.
		EnableMarketUI (false);

		if (MaxCarbonCanBuy > 0) {
			// Mode is set before the max count and price, because each of those setters calls
			// ResetUI, which sizes the slider for the current mode.
			m_operationUI.Mode = GameCarbonOperationUI.OperationMode.Buy;
			m_operationUI.MaxCarbonCanBuy = MaxCarbonCanBuy;

			m_operationUI.CurrentCarbonPrice = m_currentCarbonBuyPrice;
		} else {
			m_operationUI.Mode = GameCarbonOperationUI.OperationMode.BuyUnavailable;
		}

		m_operationUI.gameObject.SetActive (true);

		bool displayEnd = false;
		int carbonCount = 0;

		System.Action<int> buyCallback = (count)=>{
			displayEnd = true;
			carbonCount = count;
		};

		System.Action cancelCallback = ()=>{
			displayEnd = true;
		};

		m_operationUI.OnCarbonBuy += buyCallback;
		m_operationUI.OnCancel += cancelCallback;

		// Polls once per frame; in BuyUnavailable mode the buy button is hidden, so only cancel
		// can end the wait.
		while (!displayEnd) {
			yield return null;
		}

		// Unsubscribing keeps these closures from firing for a later dialog session.
		m_operationUI.OnCarbonBuy -= buyCallback;
		m_operationUI.OnCancel -= cancelCallback;

		m_operationUI.gameObject.SetActive (false);

		// A cancel leaves carbonCount at 0, so nothing is forwarded.
		if (carbonCount > 0 && OnCarbonBuy != null) {
			OnCarbonBuy (carbonCount);
		}

		EnableMarketUI (true);

		if (OnCarbonOperationHide != null) {
			OnCarbonOperationHide ();
		}
	}

	/// <summary>
	/// Mirrors CarbonBuyCoroutine with the sell mode, sell limit, sell price and OnCarbonSell
	/// event.
	/// </summary>
	IEnumerator CarbonSellCoroutine()
	{
		if (OnCarbonOperationShow != null) {
			OnCarbonOperationShow ();
		}

		EnableMarketUI (false);

		if (MaxCarbonCanSell > 0) {
			m_operationUI.Mode = GameCarbonOperationUI.OperationMode.Sell;
			m_operationUI.MaxCarbonCanSell = MaxCarbonCanSell;

			m_operationUI.CurrentCarbonPrice = m_currentCarbonSellPrice;
		} else {
			m_operationUI.Mode = GameCarbonOperationUI.OperationMode.SellUnavailable;
		}

		m_operationUI.gameObject.SetActive (true);

		bool displayEnd = false;
		int carbonCount = 0;

		System.Action<int> sellCallback = (count)=>{
			displayEnd = true;
			carbonCount = count;
		};

		System.Action cancelCallback = ()=>{
			displayEnd = true;
		};

		m_operationUI.OnCarbonSell += sellCallback;
		m_operationUI.OnCancel += cancelCallback;

		while (!displayEnd) {
			yield return null;
		}
			
		m_operationUI.OnCarbonSell -= sellCallback;
		m_operationUI.OnCancel -= cancelCallback;

		m_operationUI.gameObject.SetActive (false);

		if (carbonCount > 0 && OnCarbonSell!=null) {
			OnCarbonSell (carbonCount);
		}

		EnableMarketUI (true);

		if (OnCarbonOperationHide != null) {
			OnCarbonOperationHide ();
		}
	}

	void EnableMarketUI(bool enable)
	{
		m_buyButton.isEnabled = enable;
		m_sellButton.isEnabled = enable;
	}
}
