/*
 * Random-walk market. Each turn a fair coin decides whether the next price is drawn uniformly
 * below or above the current one, kept within the min and max bounds. Only the price history is
 * saved, and loading takes the current price from its last entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

class CarbonMarketSimple : CarbonMarket {
    [SerializeField]
    float m_maxPrice;
    [SerializeField]
    float m_minPrice;
    [SerializeField]
    float m_startPrice;
    [SerializeField]
    float m_randFactor = 0.5f;
    [SerializeField]
    float m_sellFactor = 0.67f;
    List<float> m_historyPrices = new List<float>();

    public override float GetSellPrice(float buyPrice) {
        return buyPrice * m_sellFactor;
    }
    public override void Init() {
        AssertUtil.Assert(CarbonMarket.Singleton == null);
        CarbonMarket.Singleton = this;
        CurrentBuyPrice = m_startPrice;
        m_historyPrices.Add(CurrentBuyPrice);
        HistoryPrices = m_historyPrices;
    }
    public override void OnNextTurn() {
        // With current 5, min 2 and max 10, a selector of 0.5 or below draws from [2, 5] and
        // anything higher draws from [5, 10].
        float selector = UnityEngine.Random.value;
        float nextPrice = 0.0f;
        if(selector <= 0.5f) {
            nextPrice = UnityEngine.Random.Range(m_minPrice, CurrentBuyPrice);
        } else {
            nextPrice = UnityEngine.Random.Range(CurrentBuyPrice, m_maxPrice);
        }
        CurrentBuyPrice = nextPrice;
        m_historyPrices.Add(CurrentBuyPrice);
    }
    #region ISaveable Members

    public override void OnSave(ConfigDataContainer data) {
        data.AddSection("carbon_market");
        // Uses the same ';'-joined format as CarbonMarketNormal, so both read the same
        // "history_price" key the same way.
        StringBuilder builder = new StringBuilder(string.Empty);
        if(m_historyPrices.Count > 0) {
            builder.Append(m_historyPrices[0].ToString());
        }
        for(int i = 1;i < m_historyPrices.Count;i++) {
            builder.Append(";");
            builder.Append(m_historyPrices[i].ToString());
        }
        data.AddKeyString("carbon_market", "history_price", builder.ToString());
    }

    public override void OnLoad(ConfigDataContainer data) {
        m_historyPrices.Clear();
        string priceString = data.GetKeyString("carbon_market", "history_price");
        string[] parts = priceString.Split(';');
        for(int i = 0;i < parts.Length;i++) {
            m_historyPrices.Add(float.Parse(parts[i]));
        }
        CurrentBuyPrice = m_historyPrices[m_historyPrices.Count - 1];
    }

    #endregion
}
