/*
 * Draws an operation object's state as a background sprite plus a round count in a TextMesh, and
 * hides the whole object when there is no state. SetOrder keeps both renderers on the same sorting
 * layer and order. Set picks the background by a fixed index for each state.
 */
using UnityEngine;

internal class OperationObjectStateIndicator : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_background;

    [SerializeField]
    private TextMesh m_info;

    [SerializeField]
    private Sprite[] m_bgSprites;

    void Awake()
    {
        AssertUtil.Assert(m_background != null);
        AssertUtil.Assert(m_info != null);
        // Set indexes m_bgSprites from 0 to 4, so at least five sprites are required.
        AssertUtil.Assert(m_bgSprites != null && m_bgSprites.Length >= 5);
    }

    public void SetOrder(string layer, int order)
    {
        m_background.sortingLayerName = layer;
        m_background.sortingOrder = order;

        // The TextMesh draws through its MeshRenderer, which is where the sorting settings live.
        MeshRenderer meshRenderer = m_info.gameObject.GetComponent<MeshRenderer>();
        meshRenderer.sortingLayerName = layer;
        meshRenderer.sortingOrder = order;
    }

    public void Set(OperationObjectState state, int leftRoundCount)
    {
        switch (state)
        {
            case OperationObjectState.None:
                // Deactivating hides the background and the text together, and every other state
                // reactivates the object.
                gameObject.SetActive(false);
                break;
            case OperationObjectState.Building:
                gameObject.SetActive(true);
                m_background.sprite = m_bgSprites[0];
                m_info.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Prospecting:
                gameObject.SetActive(true);
                m_background.sprite = m_bgSprites[1];
                m_info.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Logging:
                gameObject.SetActive(true);
                m_background.sprite = m_bgSprites[2];
                // Logging shows no number, unlike the other states.
                m_info.text = string.Empty;
                break;
            case OperationObjectState.Planting:
                gameObject.SetActive(true);
                m_background.sprite = m_bgSprites[3];
                m_info.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Cleaning:
                gameObject.SetActive(true);
                m_background.sprite = m_bgSprites[4];
                m_info.text = leftRoundCount.ToString();
                break;
        }
    }
}
