/*
 * Prices carbon from a simulated stockpile that is pulled toward a base level and pushed by random
 * noise. A larger stockpile gives a lower price. Each turn the price is computed from the current
 * stockpile before the stockpile moves, so a change shows up in the next turn's price. The save
 * data holds the stockpile, its velocity and the price history.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

class CarbonMarketNormal : CarbonMarket {
    [SerializeField]
    float m_maxPrice;
    [SerializeField]
    float m_minPrice;
    [SerializeField]
    float m_startPrice;
    [SerializeField]
    float m_carbonStockpile;
    [SerializeField]
    float m_carbonBaseStockpile;
    [SerializeField]
    float m_carbonStockpileDivFactor;
    [SerializeField]
    float m_carbonPriceFactor;
    [SerializeField]
    float m_carbonStockpileRandFactor;
    [SerializeField]
    float m_carbonStockpileAccelFactor;
    /// <summary>
    /// Runtime only. It carries momentum between turns and is saved and loaded together with the
    /// stockpile.
    /// </summary>
    float m_carbonStockpileVelocity;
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
        // Price decays with stockpile; for example min 2, factor 10 and stockpile 0 give
        // 2+10×e⁰=12 before clamping.
        float newPrice = m_minPrice + m_carbonPriceFactor * Mathf.Exp(-m_carbonStockpile / m_carbonStockpileDivFactor);
        newPrice = Mathf.Clamp(newPrice, m_minPrice, m_maxPrice);
        CurrentBuyPrice = newPrice;

        // Acceleration is proportional to the gap from the base stockpile, so it pulls the
        // stockpile back toward that level.
        float stockpileAccelChange = m_carbonStockpileAccelFactor * (m_carbonBaseStockpile - m_carbonStockpile);
        // About one turn in four the pull is dropped and only noise acts.
        if(UnityEngine.Random.value <= 0.25f) {
            stockpileAccelChange = 0.0f;
        }
        // The term (0.5 - Random.value) lies in [-0.5, 0.5], so the noise is at most half of
        // m_carbonStockpileRandFactor either way.
        m_carbonStockpileVelocity += stockpileAccelChange + m_carbonStockpileRandFactor * (0.5f - UnityEngine.Random.value);
        m_carbonStockpile += m_carbonStockpileVelocity + m_carbonStockpileRandFactor * (0.5f - UnityEngine.Random.value);

        m_historyPrices.Add(CurrentBuyPrice);
    }
    #region ISaveable Members

    public override void OnSave(ConfigDataContainer data) {
        data.AddSection("carbon_market");
        data.AddKeyFloat("carbon_market", "carbon_stockpile_velocity", m_carbonStockpileVelocity);
        data.AddKeyFloat("carbon_market", "carbon_stockpile", m_carbonStockpile);
        // History is stored as one ';'-separated string; for example prices 5, 6.5 and 4 become
        // "5;6.5;4".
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
        m_carbonStockpileVelocity = data.GetKeyFloat("carbon_market", "carbon_stockpile_velocity");
        m_carbonStockpile = data.GetKeyFloat("carbon_market", "carbon_stockpile");
        m_historyPrices.Clear();
        string priceString = data.GetKeyString("carbon_market", "history_price");
        string[] parts = priceString.Split(';');
        for(int i = 0;i < parts.Length;i++) {
            m_historyPrices.Add(float.Parse(parts[i]));
        }
        // The current price is the last history entry, which matches how OnNextTurn appends it.
        CurrentBuyPrice = m_historyPrices[m_historyPrices.Count - 1];
    }

    #endregion
}
