/*
 * Shows an object card: a sprite, a name, a back description, and data rows on the front and back.
 * Flip, wired to the turnback button in Start, toggles the back panel. The mode is stored only as
 * the turnback button's active state, and Simple mode hides that button and empties both row sets.
 */
using UnityEngine;

class OperationObjectBaseInfoUI : MonoBehaviour
{
    public enum InfoMode { Normal, Simple }

    [SerializeField]
    UISprite m_sprite;
    [SerializeField]
    UILabel m_name;
    [SerializeField]
    UILabel m_backDesc;
    [SerializeField]
    OperationObjectDataUI[] m_dataUIs;
    [SerializeField]
    OperationObjectDataUI[] m_backDataUIs;
    [SerializeField]
    GameObject m_backData;
    [SerializeField]
    UIButton m_turnbackButton;

    /// <summary>
    /// One shared zero-length array, used by Simple mode to hide every row.
    /// </summary>
    OperationObjectDataUIInfo[] m_emptyDatas = new OperationObjectDataUIInfo[0];
    
    public InfoMode Mode
    {
        get
        {
            // Mode has no field of its own; it is read back from whether the turnback button is
            // active.
            return m_turnbackButton.gameObject.activeSelf ? InfoMode.Normal : InfoMode.Simple;
        }
        set
        {
            SetMode(value);
        }
    }
    
    public string Sprite
    {
        get { return m_sprite.spriteName; }
        set { m_sprite.spriteName = value; }
    }
    
    public string Name
    {
        get { return m_name.text; }
        set { m_name.text = value; }
    }
    
    public string BackDesc
    {
        get { return m_backDesc.text; }
        set { m_backDesc.text = value; }
    }
    
    /// <summary>
    /// The same array fills both the front and the back rows.
    /// </summary>
    public OperationObjectDataUIInfo[] Data
    {
        set
        {
            SetData(m_dataUIs, value);
            SetData(m_backDataUIs, value);
        }
    }
    
    public bool IsTurnedBack
    {
        get { return m_backData.activeSelf; }
    }

    void Start()
    {
        m_turnbackButton.onClick.Add(new EventDelegate(Flip));
    }
    
    public void Flip()
    {
        m_backData.SetActive(!m_backData.activeSelf);
    }
    
    /// <summary>
    /// Rows are filled and shown in order, and the rest are hidden: with 5 rows and 3 items, rows 0
    /// to 2 show and rows 3 and 4 hide. There must be at least as many rows as items.
    /// </summary>
    void SetData(OperationObjectDataUI[] dataUIs, OperationObjectDataUIInfo[] data)
    {
        AssertUtil.Assert(dataUIs.Length >= data.Length);

        int index = 0;

        for (; index < data.Length; ++index)
        {
            dataUIs[index].SetData(data[index].type, data[index].value);
            dataUIs[index].gameObject.SetActive(true);
        }

        for (; index < dataUIs.Length; ++index)
        {
            dataUIs[index].gameObject.SetActive(false);
        }
    }

    void SetMode(InfoMode mode)
    {
        switch (mode)
        {
            case InfoMode.Normal:
                m_turnbackButton.gameObject.SetActive(true);
                break;
            // Switching back to Normal does not restore the rows; Data must be set again.
            case InfoMode.Simple:
                m_turnbackButton.gameObject.SetActive(false);
                Data = m_emptyDatas;
                break;
        }
    }
}
