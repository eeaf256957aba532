/*
 * Places a state badge on the NGUI camera over a world position and shows the state as a named
 * sprite plus a round count.
 */
using UnityEngine;

internal class OperationObjectStateIndicatorDeprecated : MonoBehaviour
{
    [SerializeField]
    private UISprite m_sprite;

    [SerializeField]
    private UILabel m_label;

    /// <summary>
    /// Maps worldPosition through screen space into the NGUI camera's world. For example, a point
    /// the main camera draws at screen (400, 300) is placed where the NGUI camera shows (400, 300).
    /// Returns null if the prefab lacks this component.
    /// </summary>
    public static OperationObjectStateIndicatorDeprecated Create(GameObject prefab, Vector3 worldPosition)
    {
        Camera mainCamera = Camera.main;
        Camera nguiCamera = GameObject.Find("ngui_camera").GetComponent<Camera>();

        Vector3 touchPosition = mainCamera.WorldToScreenPoint(worldPosition);
        // ScreenToWorldPoint reads z as a distance from the camera, so zero puts the point on the
        // NGUI camera's own plane.
        touchPosition.z = 0.0f;

        Vector3 nguiPosition = nguiCamera.ScreenToWorldPoint(touchPosition);

        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.parent = nguiCamera.transform;
        instance.transform.position = nguiPosition;
        // Setting the parent keeps the world scale, so the local scale is reset to one afterwards.
        instance.transform.localScale = Vector3.one;

        return instance.GetComponent<OperationObjectStateIndicatorDeprecated>();
    }

    void Awake()
    {
        AssertUtil.Assert(m_sprite != null);
        AssertUtil.Assert(m_label != null);
    }

    public void Set(OperationObjectState state, int leftRoundCount)
    {
        switch (state)
        {
            case OperationObjectState.None:
                // None blanks both the sprite and the label, and Logging shows no count.
                m_sprite.spriteName = string.Empty;
                m_label.text = string.Empty;
                break;
            case OperationObjectState.Building:
                m_sprite.spriteName = "building_state";
                m_label.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Prospecting:
                m_sprite.spriteName = "prospecting_state";
                m_label.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Logging:
                m_sprite.spriteName = "logging_state";
                m_label.text = string.Empty;
                break;
            case OperationObjectState.Planting:
                m_sprite.spriteName = "planting_state";
                m_label.text = leftRoundCount.ToString();
                break;
            case OperationObjectState.Cleaning:
                m_sprite.spriteName = "cleaning_state";
                m_label.text = leftRoundCount.ToString();
                break;
        }
    }
}
