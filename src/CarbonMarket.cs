/*
 * Base for the price models. The subclass Init registers itself as Singleton and sets the opening
 * buy price. Each OnNextTurn adds one buy price to HistoryPrices.
 */
using UnityEngine;
using System.Collections.Generic;

abstract class CarbonMarket : MonoBehaviour,ISaveable {
    public static CarbonMarket Singleton { get; protected set; }
    public float CurrentBuyPrice { get; protected set; }
    /// <summary>
    /// Worked out from the buy price each time it is read, so it always follows CurrentBuyPrice.
    /// </summary>
    public float CurrentSellPrice { 
        get { return GetSellPrice(CurrentBuyPrice); }
    }
    public List<float> HistoryPrices { get; protected set; }
    public abstract float GetSellPrice(float buyPrice);
    public abstract void Init();
    public abstract void OnNextTurn();
    #region ISaveable Members

    public abstract void OnSave(ConfigDataContainer data);
    public abstract void OnLoad(ConfigDataContainer data);

    #endregion
}
