/*
 * Turns left-button mouse input into gestures each frame in LateUpdate and raises an event for
 * each one. The gestures are a press, a drag with per-frame deltas, or a swipe in one of four
 * directions. Pressing the button records the start point, held frames go through CheckDrag, and
 * the release goes through CheckInput, which decides between drag end, swipe and press. Scrollable
 * gates drag and swipe events and Pressable gates presses, and other code toggles them to lock
 * input.
 */
using System;
using UnityEngine;

internal class TouchManager : MonoBehaviour
{
    private Camera m_nguiCamera;

    private bool m_isTouching;
    private bool m_isDragging;

    private Vector3 m_touchPosition;
    private Vector3 m_preDragPosition;

    [SerializeField]
    private float m_touchScrollUpThreshold = 32.0f;
    [SerializeField]
    private float m_touchScrollDownThreshold = 32.0f;
    [SerializeField]
    private float m_touchScrollLeftThreshold = 32.0f;
    [SerializeField]
    private float m_touchScrollRightThreshold = 32.0f;
    [SerializeField]
    private float m_touchPressThreshold = 4.0f;
    [SerializeField]
    private float m_touchDragThreshold = 8.0f;

    public event Action OnTouchScrollUp;
    public event Action OnTouchScrollDown;
    public event Action OnTouchScrollLeft;
    public event Action OnTouchScrollRight;
    public event Action<Vector3> OnTouchPress;
    public event Action OnTouchDragBegin;
    public event Action<Vector3> OnTouchDrag;
    public event Action<Vector3> OnTouchDragEnd;

    public static TouchManager Singleton { get; private set; }

    public bool Scrollable { get; set; }
    public bool Pressable { get; set; }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        // An event mask of zero stops the main camera from sending Unity's OnMouse messages to any
        // layer.
        Camera.main.eventMask = 0;
        
        Scrollable = true;
        Pressable = true;

        m_nguiCamera = GameObject.Find("ngui_camera").GetComponent<Camera>();
        AssertUtil.Assert(m_nguiCamera != null);
    }

    void LateUpdate()
    {
        // When the pointer is over a collider on the NGUI layer, as seen by the NGUI camera,
        // CheckInput runs every frame whatever the button state and the rest is skipped. So a
        // touch in progress ends there and new presses are not recorded.
        Ray ray = m_nguiCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(ray, out hit))
        {
            Transform transform = hit.transform;

            if (transform != null)
            {
                if (transform.gameObject.layer == LayerMask.NameToLayer("NGUI"))
                {
                    CheckInput();

                    return;
                }
            }
        }


        // On the press frame GetMouseButton is also true, so this branch must come first. The
        // release frame reports GetMouseButton as false and reaches the last branch.
        if (Input.GetMouseButtonDown(0))
        {
            m_isTouching = true;
            m_isDragging = false;

            m_touchPosition = Input.mousePosition;

            // m_preDragPosition stays at the press point until a drag begins, so the drag
            // threshold is measured from there.
            m_preDragPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            CheckDrag();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            CheckInput();
        }
    }

    private void CheckInput()
    {
        if (m_isTouching)
        {
            m_isTouching = false;

            if (m_isDragging)
            {
                m_isDragging = false;

                if (Scrollable)
                {
                    if (OnTouchDragEnd != null)
                    {
                        // The drag-end delta covers only the movement since the last drag event.
                        OnTouchDragEnd(Input.mousePosition - m_preDragPosition);
                    }
                }

                return;
            }

            // Directions are tested in the order up, down, right, left, so a release 40 pixels up
            // and 10 pixels right of the press is a scroll up. CheckDrag turns held movement of 8
            // pixels or more into a drag, so these branches only see releases whose held frames
            // stayed under that threshold.
            if (Input.mousePosition.y - m_touchPosition.y >= m_touchScrollUpThreshold)
            {
                if (Scrollable)
                {
                    if (OnTouchScrollUp != null)
                    {
                        OnTouchScrollUp();
                    }
                }

            }
            else if (m_touchPosition.y - Input.mousePosition.y >= m_touchScrollDownThreshold)
            {
                if (Scrollable)
                {
                    if (OnTouchScrollDown != null)
                    {
                        OnTouchScrollDown();
                    }
                }
            }
            else if (Input.mousePosition.x - m_touchPosition.x >= m_touchScrollRightThreshold)
            {
                if (Scrollable)
                {
                    if (OnTouchScrollRight != null)
                    {
                        OnTouchScrollRight();
                    }
                }
            }
            else if (m_touchPosition.x - Input.mousePosition.x >= m_touchScrollLeftThreshold)
            {
                if (Scrollable)
                {
                    if (OnTouchScrollLeft != null)
                    {
                        OnTouchScrollLeft();
                    }
                }
            }
            else if (Mathf.Abs(m_touchPosition.x - Input.mousePosition.x) <= m_touchPressThreshold)
            {
                if (Mathf.Abs(m_touchPosition.y - Input.mousePosition.y) <= m_touchPressThreshold)
                {
                    if (Pressable)
                    {
                        if (OnTouchPress != null)
                        {
                            OnTouchPress(Input.mousePosition);                            
                        }
                    }
                }
            }
        }
    }

    private void CheckDrag()
    {
        if (m_isTouching)
        {
            if (m_isDragging)
            {
                Vector3 currentTouchPosition= Input.mousePosition;

                // Frames without movement raise no drag event.
                if ((currentTouchPosition - m_preDragPosition).sqrMagnitude > 0)
                {
                    if (Scrollable)
                    {
                        if (OnTouchDrag != null)
                        {
                            OnTouchDrag(currentTouchPosition - m_preDragPosition);
                        }
                    }
                }

                m_preDragPosition = currentTouchPosition;
            }
            else
            {
                Vector3 currentTouchPosition = Input.mousePosition;

                // Squared lengths are compared, so the default 8-pixel threshold becomes 64.
                if ((currentTouchPosition - m_preDragPosition).sqrMagnitude >= m_touchDragThreshold * m_touchDragThreshold)
                {
                    // The dragging flag is set even while scrolling is locked, so the release
                    // still ends as a drag rather than a press.
                    m_isDragging = true;

                    if (Scrollable)
                    {
                        if (OnTouchDragBegin != null)
                        {
                            OnTouchDragBegin();
                        }
                    }
                }
            }
        }
    }
}
