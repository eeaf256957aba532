/*
 * Shows the icon for an operation object's resource on an assigned SpriteRenderer, switching
 * between a coal sprite and a gas sprite.
 */
using UnityEngine;

internal class OperationObjectResourceIndicator : MonoBehaviour
{
    [SerializeField]
    private Sprite m_coalSprite;
    [SerializeField]
    private Sprite m_gasSprite;

    [SerializeField]
    private SpriteRenderer m_spriteRender;

    void Awake()
    {
        AssertUtil.Assert(m_coalSprite != null);
        AssertUtil.Assert(m_gasSprite != null);
        // Set dereferences these without checks, so they are asserted once here.
        AssertUtil.Assert(m_spriteRender != null);
    }

    public void Set(OperationObjectResourceType resourceType)
    {
        switch (resourceType)
        {
            case OperationObjectResourceType.None:
                // None clears the icon, and a value outside these cases leaves the current sprite
                // unchanged.
                m_spriteRender.sprite = null;
                break;
            case OperationObjectResourceType.Coal:
                m_spriteRender.sprite = m_coalSprite;
                break;
            case OperationObjectResourceType.Gas:
                m_spriteRender.sprite = m_gasSprite;
                break;
        }
    }
}
