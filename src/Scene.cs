/*
 * Owns a scene's layers and the operation objects on them, and tracks which one is selected. Awake
 * pushes the sorting layer name into each layer. Start collects the operation objects once the
 * layers have created their sprites, and subscribes to their selection events. The handlers lock
 * touch input and hide or restore the game UI while a selection opens or closes. Touch presses are
 * raycast here and routed to TouchableObject, and new sprites go into the layer of the matching
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class Scene : MonoBehaviour
{
    [SerializeField]
    private SceneType m_type;

    [SerializeField]
    private string m_spriteSortingLayerName;

    [SerializeField]
    private Layer[] m_layers;

    /// <summary>
    /// Set by the selected-begin handler and cleared by the unselected-begin handler, so setting
    /// Selected false on it is expected to null this field.
    /// </summary>
    private OperationObject m_currentOperationObject;

    private List<OperationObject> m_operationObjects = new List<OperationObject>();

    public SceneType Type
    {
        get
        {
            return m_type;
        }
    }

    public string SortingLayerName
    {
        get
        {
            return m_spriteSortingLayerName;
        }
    }

    public OperationObject CurrentOperationObject
    {
        get
        {
            return m_currentOperationObject;
        }
    }

    public void OnEnterBegin()
    {
        for (int i = 0; i < m_layers.Length; i++)
        {
            m_layers[i].OnEnterBegin();
        }
    }

    public void OnEnterEnd()
    {
        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].OnEnterEnd();
        }
    }

    public void OnLeaveBegin()
    {
        if (m_currentOperationObject != null)
        {
            m_currentOperationObject.Selected = false;
            // The assert relies on Selected = false raising the unselect event synchronously,
            // since its handler nulls this field.
            AssertUtil.Assert(m_currentOperationObject == null);
        }

        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].OnLeaveBegin();
        }
    }

    public void OnLeaveEnd()
    {
        for (int i = 0; i < m_layers.Length; ++i)
        {
            m_layers[i].OnLeaveEnd();
        }
    }

    public bool Enabled
    {
        get
        {
            // The first object's flag stands for all of them, because the setter writes the same
            // value to each; with no objects the scene reads as disabled.
            return m_operationObjects.Count > 0 ? m_operationObjects[0].Enabled : false;
        }
        set
        {
            for (int i = 0; i < m_operationObjects.Count; i++)
            {
                m_operationObjects[i].Enabled = value;
            }
        }
    }

    void Awake()
    {
        for (int i = 0; i < m_layers.Length; i++)
		{
			m_layers[i].SpriteSortingLayerName = m_spriteSortingLayerName;
		}

        
    }

    IEnumerator Start()
    {
        // The two end-of-frame waits let every Layer.Start run first, since that is where layer
        // sprites are instantiated.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();


        // Only sprites already in the layers at this point are collected and subscribed, so later
        // CreateSprite calls are not added to this list.
        for (int i = 0; i < m_layers.Length; i++)
        {
            var sprites = m_layers[i].Sprites;

            for (int j = 0; j < sprites.Count; j++)
            {
                var operationObject = sprites[j].GetComponent<OperationObject>();

                if (operationObject != null)
                {
                    m_operationObjects.Add(operationObject);

                    operationObject.OnSelectedBegin += OnSelectedOperationObjectBegin;
                    operationObject.OnSelectedEnd += OnSelectedOperationObjectEnd;
                    operationObject.OnUnselectedBegin += OnUnselectedOperationObjectBegin;
                    operationObject.OnUnselectedEnd += OnUnselectedOperationObjectEnd;
                }
            }
        }
    }

    public void OnNextTurn()
    {
        if (m_currentOperationObject != null)
        {
            m_currentOperationObject.Selected = false;

            // Cleared directly here as well as through the deselect handler.
            m_currentOperationObject = null;
        }

        for (int i = 0; i < m_layers.Length; i++)
        {
            m_layers[i].OnNextTurn();
        }
    }

    public void OnTouchPress(Vector3 touchPosition)
    {
        bool operated = false;

        var ray = Camera.main.ScreenPointToRay(touchPosition);

        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit.collider != null)
        {
            var touchableObject = hit.collider.GetComponent<TouchableObject>();

            if (touchableObject != null)
            {
                // Objects tagged Operation accept presses even while another object is selected,
                // and anything else responds only when nothing is selected.
                if (touchableObject.tag == "Operation" || m_currentOperationObject == null)
                {
                    touchableObject.OnTouchPress();
                    operated = true;
                }
            }
        }

        // A press that reaches nothing deselects the current object, so tapping empty space closes
        // it.
        if (!operated && m_currentOperationObject != null)
        {
            m_currentOperationObject.Selected = false;
            AssertUtil.Assert(m_currentOperationObject == null);
        }
    }

    private void OnSelectedOperationObjectBegin(OperationObject operationObject)
    {
        // Deselecting the previous object first runs its unselect handlers, which null the field
        // before the new object is stored.
        AssertUtil.Assert(!object.ReferenceEquals(operationObject, m_currentOperationObject));

        if (m_currentOperationObject != null)
        {
            m_currentOperationObject.Selected = false;
        }

        m_currentOperationObject = operationObject;

        // Scrolling and pressing are locked and the game UI is hidden while the selection opens;
        // OnSelectedOperationObjectEnd later restores pressing only.
        if (Enabled)
        {
            TouchManager.Singleton.Scrollable = false;
            TouchManager.Singleton.Pressable = false;

            Game.Singleton.ShowGameUI(false);
            Game.Singleton.EnableGameUI(false);
            Game.Singleton.EnableModeUI(false);
            City.Singleton.Enable = false;
        }
    }

    private void OnSelectedOperationObjectEnd(OperationObject operationObject)
    {
        if (Enabled)
        {
            TouchManager.Singleton.Pressable = true;
        }
    }

    private void OnUnselectedOperationObjectBegin(OperationObject operationObject)
    {
        m_currentOperationObject = null;

        if (Enabled)
        {
            // Input stays locked during the close until OnUnselectedOperationObjectEnd restores
            // scrolling, pressing, the game UI and the city.
            TouchManager.Singleton.Scrollable = false;
            TouchManager.Singleton.Pressable = false;

            Game.Singleton.ShowGameUI(true);
        }
    }

    private void OnUnselectedOperationObjectEnd(OperationObject operationObject)
    {
        if (Enabled)
        {
            TouchManager.Singleton.Scrollable = true;
            TouchManager.Singleton.Pressable = true;

            Game.Singleton.EnableGameUI(true);
            Game.Singleton.EnableModeUI(true);
            City.Singleton.Enable = true;
        }
    }

    /// <summary>
    /// Ground goes into the middleground layer, the same layer as operation objects.
    /// </summary>
    public GameObject CreateGround(GameObject prefab, Vector3 position)
    {
        return CreateOperationObject(prefab, position);
    }

    public GameObject CreateOperationObject(GameObject prefab, Vector3 position)
    {
        Layer layer = GetLayer(LayerType.Middleground);

        return layer.CreateSprite(prefab, position);
    }

    public GameObject CreateBackground(GameObject prefab, Vector3 position)
    {
        Layer layer = GetLayer(LayerType.Background);

        return layer.CreateSprite(prefab, position);
    }

    public GameObject CreateForeground(GameObject prefab, Vector3 position)
    {
        Layer layer = GetLayer(LayerType.Foreground);

        return layer.CreateSprite(prefab, position);
    }

    private Layer GetLayer(LayerType layerType)
    {
        for (int i = 0; i < m_layers.Length; i++)
        {
            if (m_layers[i].Type == layerType)
            {
                return m_layers[i];
            }
        }

        // Returns null when no layer of that type is configured.
        return null;
    }
}
