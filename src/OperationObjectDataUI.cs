using UnityEngine;

/// <summary>
/// One stat row of an info or build card: an icon chosen by the row's type and its value.
/// </summary>
class OperationObjectDataUI : MonoBehaviour
{
    [SerializeField]
    UISprite m_icon;
    [SerializeField]
    UILabel m_value;

    /// <summary>
    /// Counts (coal, gas, wood, turns) are shown as whole numbers, tourism (a small share) with up
    /// to four decimals, the other values with one decimal.
    /// </summary>
    public void SetData(OperationObjectDataUIType type, float value)
    {
        switch (type)
        {
            case OperationObjectDataUIType.MoneyEarn:
                m_icon.spriteName = "money";
                m_value.text = value.ToString("F1");
                break;

            case OperationObjectDataUIType.PowerInfluence:
                m_icon.spriteName = "power";
                m_value.text = value.ToString("F1");
                break;

            case OperationObjectDataUIType.TourismInfluence:
                m_icon.spriteName = "tourism";
                m_value.text = value.ToString("0.####");
                break;

            case OperationObjectDataUIType.PollutionInfluence:
                m_icon.spriteName = "pollution";
                m_value.text = value.ToString("F1");
                break;

            case OperationObjectDataUIType.CoalInfluence:
                m_icon.spriteName = "coal";
                m_value.text = ((int)value).ToString();
                break;

            case OperationObjectDataUIType.GasInfluence:
                m_icon.spriteName = "gas";
                m_value.text = ((int)value).ToString();
                break;

            case OperationObjectDataUIType.CoalLeft:
                m_icon.spriteName = "coal_left";
                m_value.text = ((int)value).ToString();
                break;

            case OperationObjectDataUIType.GasLeft:
                m_icon.spriteName = "gas_left";
                m_value.text = ((int)value).ToString();
                break;

            case OperationObjectDataUIType.WoodLeft:
                m_icon.spriteName = "wood_left";
                m_value.text = ((int)value).ToString();
                break;

            case OperationObjectDataUIType.RoundLeft:
                m_icon.spriteName = "round_left";
                m_value.text = ((int)value).ToString();
                break;
        }
    }
}
