// Replacement for NGUI widgets: the NGUITools helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>The component on the object itself or on the nearest parent that has one (active or not).</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.gameObject.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>Fits the object's box collider to its widget's size (widgets are centred on their object).</summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null)
        {
            box.center = new Vector3(0f, 0f, box.center.z);
            box.size = new Vector3(widget.width, widget.height, 0f);
            return;
        }
        BoxCollider2D box2D = go.GetComponent<BoxCollider2D>();
        if (box2D != null)
        {
            box2D.center = Vector2.zero;
            box2D.size = new Vector2(widget.width, widget.height);
        }
    }
}
