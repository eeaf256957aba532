/*
 * Shows a build-option card with separate front and back names. Flip, wired to the turnback button
 * in Start, toggles the back panel. Data fills the front and back row sets from the same array,
 * and a row set shorter than the array fails the assertion.
 */
using UnityEngine;

class OperationObjectBuildInfoUI : MonoBehaviour
{
    [SerializeField]
    UISprite m_sprite;
    [SerializeField]
    UILabel m_frontName;
    [SerializeField]
    UILabel m_backName;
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

    public string Sprite
    {
        get { return m_sprite.spriteName; }
        set { m_sprite.spriteName = value; }
    }

    public string FrontName
    {
        get { return m_frontName.text; }
        set { m_frontName.text = value; }
    }

    public string BackName
    {
        get { return m_backName.text; }
        set { m_backName.text = value; }
    }

    public string BackDesc
    {
        get { return m_backDesc.text; }
        set { m_backDesc.text = value; }
    }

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

    public void Flip()
    {
        m_backData.SetActive(!m_backData.activeSelf);
    }

    void Start()
    {
        m_turnbackButton.onClick.Add(new EventDelegate(Flip));
    }

    /// <summary>
    /// Shows the first data.Length rows with their values and hides the rest. For example, an empty
    /// array hides every row, and 4 items in 4 rows shows them all.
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
}
