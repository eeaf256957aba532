/*
 * Tracks the city's carbon allowance and settles it every m_managerTurnCount turns. Each turn the
 * power used is charged against the allowance. On a settlement turn a surplus is sold and a
 * deficit is paid for, and the allowance is then refilled from the city-level table. Trades made
 * in the market panel move money and allowance at the current CarbonMarket prices. Awake must
 * create the market before Start or any trade reads CarbonMarket.Singleton. Save and load run the
 * market's own section first and then the turn counters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

class CarbonManager : MonoBehaviour,ISaveable {
    /// <summary>
    /// Chooses which market component on the same GameObject Awake initializes.
    /// </summary>
    private enum CarbonMarketType {
        Normal,
        Simple,
    }
    [SerializeField]
    CarbonMarketType m_marketType;
    /// <summary>
    /// Length of a settlement period in turns. Every modulo here divides by it, so it must be above
    /// zero.
    /// </summary>
    [SerializeField]
    int m_managerTurnCount;
    [Serializable]
    class  Config{
        public int cityLevel;
        public int carbonCount;
    }
    [SerializeField]
    Config[] m_carbonCounts;
    [SerializeField]
    float m_powerToCarbonFactor=0.1f;
    [SerializeField]
    GameMessageUI m_messageUI;
    [SerializeField]
    GameCarbonMarketUI m_carbonMarketUI;
    [SerializeField]
    string m_carbonBuyInfo;
    [SerializeField]
    string m_carbonSellInfo;

    int m_currentCarbonCount;
    /// <summary>
    /// Starts at 1 so that the modulo checks land a settlement on turns m_managerTurnCount,
    /// 2*m_managerTurnCount and so on.
    /// </summary>
    int m_currentTurnCount=1;
    /// <summary>
    /// Extra carbon multiplier for the current turn only. It builds up through
    /// UpdateCarbonCostFactor and is reset to zero after each turn's charge.
    /// </summary>
    float m_carbonCostFactor;

    public static CarbonManager Singleton { get; private set; }
    public int CurrentCarbonCount {
        get { return m_currentCarbonCount; }
    }
    /// <summary>
    /// Raised on settlement turns with the balance before it is refilled; a negative value means a
    /// deficit.
    /// </summary>
    public event Action<int> OnCarbonSettlement;
    /// <summary>
    /// Refreshes the panel's numbers before showing it, so an opened panel never shows stale
    /// limits.
    /// </summary>
    public void ShowMarketUI(bool show) {
        if(show) {
            UpdateMarketUIData();
            m_carbonMarketUI.gameObject.SetActive(true);
        }else {
            m_carbonMarketUI.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Adds to the factor rather than replacing it, so several effects in one turn stack. The
    /// assert keeps the multiplier (1 + factor) from going negative.
    /// </summary>
    public void UpdateCarbonCostFactor(float carbonCostFactor) {
        m_carbonCostFactor += carbonCostFactor;
        AssertUtil.Assert(m_carbonCostFactor >= -1.0f);
    }
    /// <summary>
    /// With a period of 4: turn 1 gives 4-1=3, turn 3 gives 1, and turn 4 gives 4-0=4.
    /// </summary>
    public int LeftSettlementCount {
        get { return m_managerTurnCount - ((m_currentTurnCount) % m_managerTurnCount); }
    }
    /// <summary>
    /// The first row whose level matches wins. If no row matches, the first row's count is used, so
    /// an unlisted level still gets an allowance.
    /// </summary>
    public int GetCityLevelCarbonCount(int cityLevel) {
        AssertUtil.Assert(m_carbonCounts.Length > 0);
        int config = m_carbonCounts[0].carbonCount;
        for(int i = 0;i < m_carbonCounts.Length;i++) {
            if(m_carbonCounts[i].cityLevel == cityLevel) {
                config = m_carbonCounts[i].carbonCount;
                break;
            }
        }
        return config;
    }
    void UpdateMarketUIData() {
        float buyPrice = CarbonMarket.Singleton.CurrentBuyPrice;
        GameInfoData data = Game.Singleton.Info;
        // Period 4: turn 1 shows 4-(0%4)=4 and turn 4 shows 4-3=1, counting the settlement turn
        // itself.
        m_carbonMarketUI.MonthLeft = m_managerTurnCount - (m_currentTurnCount - 1) % m_managerTurnCount;
        m_carbonMarketUI.CarbonLeft = m_currentCarbonCount;
        // Buy limit is money divided by price, truncated; for example 100 money at price 3 gives
        // 33.
        m_carbonMarketUI.MaxCarbonCanBuy = (int)(data.Money / buyPrice);
        m_carbonMarketUI.MaxCarbonCanSell = m_currentCarbonCount;
    }
    void Awake() {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
        switch(m_marketType) {
            case CarbonMarketType.Normal:
                // Init registers that component as CarbonMarket.Singleton. Without a matching
                // component on this GameObject, GetComponent returns null and Init fails.
                gameObject.GetComponent<CarbonMarketNormal>().Init();
                break;
            case CarbonMarketType.Simple:
                gameObject.GetComponent<CarbonMarketSimple>().Init();
                break;
        }

    }
    void Start() {
        Game.Singleton.OnNextTurnPostEvent += OnNextTurn;
        AssertUtil.Assert(m_carbonCounts.Length > 0);
        // Seeds the first period from the first table row rather than from the city's level.
        m_currentCarbonCount = m_carbonCounts[0].carbonCount;

        m_carbonMarketUI.OnCarbonBuy += OnCarbonBuy;
        m_carbonMarketUI.OnCarbonSell += OnCarbonSell;
        m_carbonMarketUI.OnCarbonOperationShow += OnCarbonOperationShow;
        m_carbonMarketUI.OnCarbonOperationHide += OnCarbonOperationHide;

        m_carbonMarketUI.ClearCarbonPrices();
        // Starts the price chart with the opening price, which is the first entry of the market's
        // history.
        m_carbonMarketUI.AddCarbonPrice(CarbonMarket.Singleton.CurrentBuyPrice,
            CarbonMarket.Singleton.CurrentSellPrice);
    }
    /// <summary>
    /// Mode UI stays locked while the trade panel is open and comes back when it closes.
    /// </summary>
    void OnCarbonOperationShow() {
        Game.Singleton.EnableModeUI(false);
    }
    void OnCarbonOperationHide() {
        Game.Singleton.EnableModeUI(true);
    }
    void OnCarbonSell(int carbonCount) {
        // Selling pays the sell price, which the market derives from the buy price, so selling
        // returns less than buying costs.
        float currentPrice = CarbonMarket.Singleton.CurrentSellPrice;
        float money = currentPrice * carbonCount;
        AssertUtil.Assert(m_currentCarbonCount >= carbonCount);
        m_currentCarbonCount -= carbonCount;
        Game.Singleton.EarnMoney(money);
        Game.Singleton.UpdateGameInfo();
        UpdateMarketUIData();
    }
    void OnCarbonBuy(int carbonCount) {
        float currentPrice = CarbonMarket.Singleton.CurrentBuyPrice;
        float money = currentPrice * carbonCount;
        // This method itself checks neither money nor price; the limit comes from MaxCarbonCanBuy
        // in the panel.
        m_currentCarbonCount += carbonCount;
        Game.Singleton.CostMoney(money);
        Game.Singleton.UpdateGameInfo();
        UpdateMarketUIData();
    }
    void OnNextTurn() {
        GameInfoData info = Game.Singleton.Info;
        // Charge is truncated to an int; for example PowerCost 200 × 0.1 × (1 + 0.5) = 30.
        m_currentCarbonCount -= (int)(info.PowerCost *
        m_powerToCarbonFactor* (1 + m_carbonCostFactor));
        m_carbonCostFactor = 0.0f;
        // Settlement runs before the market moves, so surplus and deficit are priced at this
        // turn's price.
        if(m_currentTurnCount % m_managerTurnCount == 0) {
            if(OnCarbonSettlement != null) {
                OnCarbonSettlement(m_currentCarbonCount);
            }
            if(m_currentCarbonCount != 0) {
                // StartCoroutine runs the coroutine up to its first yield right away. The money is
                // therefore settled from the current balance before the next line overwrites it. A
                // balance of exactly zero skips the message and the input lock.
                StartCoroutine(BuyOrSellCarbonCoroutine());
            }
            // Refill uses the city level at settlement time, so a level reached during the period
            // takes effect for the next one.
            m_currentCarbonCount = GetNextCarbonCount();
            // Clearing here leaves the new period's chart to begin with the price added just
            // below.
            m_carbonMarketUI.ClearCarbonPrices();
        }
        CarbonMarket.Singleton.OnNextTurn();
        m_carbonMarketUI.AddCarbonPrice(CarbonMarket.Singleton.CurrentBuyPrice,
            CarbonMarket.Singleton.CurrentSellPrice);
        // Incremented last, so every check above uses the number of the turn that is ending.
        m_currentTurnCount++;
    }
    /// <summary>
    /// A surplus is sold at the sell price and a deficit is paid at the buy price. Input stays
    /// locked until the turn UI is shown again.
    /// </summary>
    IEnumerator BuyOrSellCarbonCoroutine() {
        EnableGameState(false);
        Game.Singleton.ShowGameUI(false);
        if(m_currentCarbonCount > 0) {
            float carbonSellPrice = CarbonMarket.Singleton.CurrentSellPrice;
            float earnMoney = m_currentCarbonCount * carbonSellPrice;
            Game.Singleton.EarnMoney(earnMoney);
            Game.Singleton.UpdateGameInfo();
            EventManager.Singleton.UpdateEventUI();
            yield return m_messageUI.ShowMessage(
                m_carbonSellInfo + ((int)earnMoney).ToString(),
                1.5f);
        } else {
            float carbonBuyPrice = CarbonMarket.Singleton.CurrentBuyPrice;
            // Negating the balance makes the charge positive; for example -12 at price 3 gives 36.
            float costMoney =-m_currentCarbonCount * carbonBuyPrice;
            Game.Singleton.CostCarbonMoney(costMoney);
            Game.Singleton.UpdateGameInfo();
            EventManager.Singleton.UpdateEventUI();
            yield return m_messageUI.ShowMessage(
                m_carbonBuyInfo + ((int)costMoney).ToString(),
                1.5f);
        }
        Game.Singleton.ShowGameUI(true);
        // Polled once per frame by yielding null.
        while(Game.Singleton.GameTurnUIState != Game.UIState.Showed) {
            yield return null;
        }
        EnableGameState(true);
    }
    /// <summary>
    /// Succeeds only when the balance stays strictly above zero; for a balance of 10, a cost of 10
    /// is refused. A refused cost changes nothing.
    /// </summary>
    public bool TryCostCarbon(int count) {
        if(m_currentCarbonCount > count) {
            m_currentCarbonCount -= count;
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Unlike TryCostCarbon this may push the balance negative, which then becomes a deficit at
    /// settlement.
    /// </summary>
    public void CostCarbon(int count) {
        m_currentCarbonCount -= count;
    }
    public void EarnCarbon(int count) {
        m_currentCarbonCount += count;
    }
    /// <summary>
    /// Turns touch input and both game UIs on or off together.
    /// </summary>
    void EnableGameState(bool enable) {
        TouchManager.Singleton.Pressable = enable;
        TouchManager.Singleton.Scrollable = enable;
        Game.Singleton.EnableGameUI(enable);
        Game.Singleton.EnableModeUI(enable);
    }
    int GetNextCarbonCount() {
        GameInfoData data = Game.Singleton.Info;
        return GetCityLevelCarbonCount(data.CityLevel);
    }
    #region ISaveable Members

    /// <summary>
    /// Writes the market's section first; the market history is needed again on load to rebuild the
    /// chart.
    /// </summary>
    public void OnSave(ConfigDataContainer data) {
        CarbonMarket.Singleton.OnSave(data);
        data.AddSection("carbon_manager");
        data.AddKeyInt("carbon_manager", "current_carbon_count", m_currentCarbonCount);
        data.AddKeyInt("carbon_manager", "current_turn_count", m_currentTurnCount);
        data.AddKeyFloat("carbon_manager", "carbon_cost_factor", m_carbonCostFactor);
    }

    public void OnLoad(ConfigDataContainer data) {
        CarbonMarket.Singleton.OnLoad(data);
        m_currentCarbonCount = data.GetKeyInt("carbon_manager", "current_carbon_count");
        m_currentTurnCount = data.GetKeyInt("carbon_manager", "current_turn_count");
        m_carbonCostFactor = data.GetKeyFloat("carbon_manager", "carbon_cost_factor");
        m_carbonMarketUI.ClearCarbonPrices();
        List<float> historyPrice = CarbonMarket.Singleton.HistoryPrices;
        // Rounds the last history index down to the start of its period; for example 10 prices
        // with period 4 gives (9/4)*4=8, so prices 8 and 9 are charted.
        int start = ((historyPrice.Count - 1) / m_managerTurnCount) * m_managerTurnCount;
        for(int i = start;i < historyPrice.Count;i++) {
            m_carbonMarketUI.AddCarbonPrice(historyPrice[i],
            CarbonMarket.Singleton.GetSellPrice(historyPrice[i]));
        }
    }

    #endregion
}
