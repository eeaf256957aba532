/*
 * Write-only facade over NGUI widgets for a circular diagram. Float setters drive the fill of the
 * main foreground and two extra foreground sprites, and string setters fill the title, sprite
 * name, info and value labels and four extra labels. Callers only assign properties; nothing is
 * stored or read back.
 */
using UnityEngine;

internal class CircularDiagramUI : MonoBehaviour
{
    [SerializeField]
    private UISprite m_foreground;
    [SerializeField]
    private UISprite m_sprite;
    [SerializeField]
    private UILabel m_spriteInfo;
    [SerializeField]
    private UILabel m_spriteValue;
    [SerializeField]
    private UILabel m_diagramTitle;

    [SerializeField]
    private UILabel m_extraInfo1;
    [SerializeField]
    private UILabel m_extraInfo2;
    [SerializeField]
    private UILabel m_extraInfo3;
    [SerializeField]
    private UILabel m_extraInfo4;
    [SerializeField]
    private UISprite m_extraForeground1;
    [SerializeField]
    private UISprite m_extraForeground2;

    public string Title { set { m_diagramTitle.text = value; } }
    /// <summary>
    /// The value goes straight to fillAmount, so the caller passes the 0 to 1 fraction; for
    /// example, 0.25 fills a quarter.
    /// </summary>
    public float Value { set { m_foreground.fillAmount = value; } }
    public float ExtraValue1 { set { m_extraForeground1.fillAmount = value; } }
    public float ExtraValue2 { set { m_extraForeground2.fillAmount = value; } }
    public string Sprite { set { m_sprite.spriteName = value; } }
    public string SpriteInfo { set { m_spriteInfo.text = value; } }
    public string SpriteValue { set { m_spriteValue.text = value; } }
    /// <summary>
    /// Only the four extra-label setters check their target with AssertUtil before writing.
    /// </summary>
    public string ExtraInfo1 { set { AssertUtil.Assert(m_extraInfo1 != null); m_extraInfo1.text = value; } }
    public string ExtraInfo2 { set { AssertUtil.Assert(m_extraInfo2 != null); m_extraInfo2.text = value; } }
    public string ExtraInfo3 { set { AssertUtil.Assert(m_extraInfo3 != null); m_extraInfo3.text = value; } }
    public string ExtraInfo4 { set { AssertUtil.Assert(m_extraInfo4 != null); m_extraInfo4.text = value; } }
}
