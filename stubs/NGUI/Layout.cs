// Replacement for NGUI widgets: layout and scrolling. UIGrid lays its children out in cells;
// UIScrollView moves its content (itself and everything under it) when dragged; UICenterOnChild,
// on a grid inside a scroll view, moves the scroll view so that the child nearest the view's centre
// sits on it. The view's centre is where the scroll view stood before it was first moved.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its children out from its own origin, left to right and top to bottom, one cell each.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    /// <summary>Horizontal fills rows (x grows), Vertical fills columns (y goes down).</summary>
    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row (or column); 0 puts every child on one line.</summary>
    public int maxPerLine;
    /// <summary>Children that are themselves inactive take no cell and are not listed.</summary>
    public bool hideInactive = true;

    bool m_reposition;

    /// <summary>Set to lay the children out again in the next Update.</summary>
    public bool repositionNow { get { return m_reposition; } set { m_reposition = value; } }

    /// <summary>The children in layout order: transform order, or by name with Alphabetic sorting.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            // A stable sort, so that equal names keep their transform order.
            List<Transform> byName = new List<Transform>(list);
            list.Sort((a, b) =>
            {
                int c = string.CompareOrdinal(a.name, b.name);
                return c != 0 ? c : byName.IndexOf(a).CompareTo(byName.IndexOf(b));
            });
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    /// <summary>The place of the child in GetChildList, or -1.</summary>
    public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

    /// <summary>Makes the transform a child of the grid and lays the grid out.</summary>
    public void AddChild(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        trans.parent = transform;
        Reposition();
    }

    /// <summary>Lays the other children out as if the transform were gone; the caller unparents it.
    /// False when it is not one of the grid's children.</summary>
    public bool RemoveChild(Transform trans)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(trans))
        {
            return false;
        }
        Layout(list);
        return true;
    }

    public void Reposition()
    {
        m_reposition = false;
        Layout(GetChildList());
    }

    void Layout(List<Transform> list)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform t = list[i];
            float z = t.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
            {
                t.localPosition = new Vector3(cellWidth * along, -cellHeight * across, z);
            }
            else
            {
                t.localPosition = new Vector3(cellWidth * across, -cellHeight * along, z);
            }
        }
    }

    void Start() { Reposition(); }

    void Update()
    {
        if (m_reposition)
        {
            Reposition();
        }
    }
}

/// <summary>A window onto content that is dragged to scroll: the scroll view moves its own transform,
/// so everything under it moves with it.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>Raised when a drag of the view ends.</summary>
    public OnDragNotification onDragFinished;

    bool m_hasOrigin;
    Vector3 m_origin;

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    /// <summary>Where the view stood before it was first moved, in its parent's space: the centre of
    /// the window.</summary>
    internal Vector3 origin
    {
        get
        {
            KeepOrigin();
            return m_origin;
        }
    }

    void KeepOrigin()
    {
        if (!m_hasOrigin)
        {
            m_hasOrigin = true;
            m_origin = transform.localPosition;
        }
    }

    /// <summary>Scrolls back to the start.</summary>
    public void ResetPosition() { transform.localPosition = origin; }

    /// <summary>Moves the content by a delta in the parent's space, on the axes the view moves along.</summary>
    public void MoveRelative(Vector3 delta)
    {
        KeepOrigin();
        if (!canMoveHorizontally)
        {
            delta.x = 0f;
        }
        if (!canMoveVertically)
        {
            delta.y = 0f;
        }
        delta.z = 0f;
        transform.localPosition = transform.localPosition + delta;
    }

    void Awake() { KeepOrigin(); }

    void OnDrag(Vector2 delta)
    {
        if (enabled)
        {
            MoveRelative(delta);
        }
    }

    void OnDragEnd()
    {
        if (enabled && onDragFinished != null)
        {
            onDragFinished();
        }
    }
}

/// <summary>On a grid inside a scroll view: centres the child nearest the view's centre, when asked and
/// when a drag of the view ends.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    /// <summary>Raised with the child that was centred.</summary>
    public OnCenterCallback onCenter;

    GameObject m_centeredObject;
    UIScrollView m_scrollView;

    public GameObject centeredObject { get { return m_centeredObject; } }

    /// <summary>The scroll view above; the first time it is found, its drag ends start a recentre.</summary>
    UIScrollView FindScrollView()
    {
        if (m_scrollView == null)
        {
            m_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (m_scrollView != null)
            {
                m_scrollView.onDragFinished += OnDragFinished;
            }
        }
        return m_scrollView;
    }

    void Awake() { FindScrollView(); }

    void OnDragFinished()
    {
        if (enabled)
        {
            Recenter();
        }
    }

    /// <summary>The view's centre and the transform's position, in the scroll view's parent space.</summary>
    static Vector3 InViewSpace(UIScrollView view, Transform t)
    {
        Transform space = view.transform.parent;
        return space == null ? t.position : space.InverseTransformPoint(t.position);
    }

    /// <summary>Centres the active child nearest the view's centre; nothing when there is none.</summary>
    public void Recenter()
    {
        UIScrollView view = FindScrollView();
        if (view == null)
        {
            Debug.LogWarning(GetType() + " requires a UIScrollView above it");
            return;
        }
        Vector3 centre = view.origin;
        Transform nearest = null;
        float best = float.MaxValue;
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 d = InViewSpace(view, child) - centre;
            d.z = 0f;
            if (d.sqrMagnitude < best)
            {
                best = d.sqrMagnitude;
                nearest = child;
            }
        }
        if (nearest != null)
        {
            CenterOn(nearest);
        }
    }

    /// <summary>Moves the scroll view so that the target sits on the view's centre, then raises onCenter.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView view = FindScrollView();
        if (view == null || target == null)
        {
            return;
        }
        view.MoveRelative(view.origin - InViewSpace(view, target));
        m_centeredObject = target.gameObject;
        if (onCenter != null)
        {
            onCenter(m_centeredObject);
        }
    }
}
