/*
 * Holds the sprites of one scene depth. On start it instantiates each configured prefab under
 * itself and gives each one a sorting layer and a sorting order that climbs from the lower end of
 * a configured range. Instances carrying an OperationObject are registered with
 * OperationObjectController. Their enabled flag is switched on at the end of entering and off at
 * the start of leaving. The sorting layer name is set from outside, and Scene sets it in Awake so
 * it is in place before Start creates the sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal enum LayerType
{
    Background,
    Middleground,
    Foreground,
}

internal class Layer : MonoBehaviour
{
    [SerializeField]
    private LayerType m_type;

    /// <summary>
    /// x is the first sorting order handed out and y is the exclusive upper bound, so (10, 20)
    /// allows orders 10 to 19, which is ten sprites.
    /// </summary>
    [SerializeField]
    private Vector2 m_spriteSortingOrderRange;

    [SerializeField]
    private LayerConfig[] m_spriteConfigs;

    private int m_currentSortingOrder;
    private string m_spriteSortingLayerName;

    private List<GameObject> m_sprites = new List<GameObject>();


    public LayerType Type
    {
        get
        {
            return m_type;
        }
    }

    public List<GameObject> Sprites
    {
        get
        {
            return m_sprites;
        }
    }

    public string SpriteSortingLayerName
    {
        get
        {
            return m_spriteSortingLayerName;
        }
        set
        {
            m_spriteSortingLayerName = value;

            // Only the root SpriteRenderer of each existing sprite is updated here, and child
            // renderers keep their earlier layer name.
            for (int i = 0; i < m_sprites.Count; i++)
            {
                m_sprites[i].GetComponent<SpriteRenderer>().sortingLayerName = m_spriteSortingLayerName;
            }
        }
    }

    public void OnNextTurn()
    {
    }

    public void OnEnterBegin()
    {
    }

    public void OnEnterEnd()
    {
        for (int i = 0; i < m_sprites.Count; ++i)
        {
            var operationObject = m_sprites[i].GetComponent<OperationObject>();

            if (operationObject != null)
            {
                operationObject.Enabled = true;
            }
        }
    }

    public void OnLeaveBegin()
    {
        for (int i = 0; i < m_sprites.Count; ++i)
        {
            var operationObject = m_sprites[i].GetComponent<OperationObject>();

            if (operationObject != null)
            {
                operationObject.Enabled = false;
            }
        }
    }

    public void OnLeaveEnd()
    {
    }

    void Start()
    {
        m_currentSortingOrder = (int)m_spriteSortingOrderRange.x;

        for (int i = 0; i < m_spriteConfigs.Length; i++)
		{
            CreateSprite(m_spriteConfigs[i].Prefab, m_spriteConfigs[i].Position);
		}
	}

    public GameObject CreateSprite(GameObject prefab, Vector3 position)
    {
        // Fails once the range is used up, for example on the eleventh sprite with a range of (10,
        // 20).
        AssertUtil.Assert(m_currentSortingOrder < (int)m_spriteSortingOrderRange.y);


        var instance = Instantiate(prefab) as GameObject;
        instance.transform.parent = gameObject.transform;
        instance.transform.localPosition = position;

        var spriteRenderer = instance.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = SpriteSortingLayerName;
            spriteRenderer.sortingOrder = m_currentSortingOrder;
        }
        var operationObject = instance.GetComponent<OperationObject>();

        if (operationObject != null)
        {
            OperationObjectController.Singleton.AddOperationObject(operationObject);

            

            // The true argument includes inactive children, so every renderer in the object shares
            // the parent's layer and order.
            var childrenSpriteRenderers = instance.GetComponentsInChildren<SpriteRenderer>(true);

            for (int i = 0; i < childrenSpriteRenderers.Length; ++i)
            {
                childrenSpriteRenderers[i].sortingLayerName = SpriteSortingLayerName;
                childrenSpriteRenderers[i].sortingOrder = m_currentSortingOrder;
            }
        }

        // The order advances for every created instance, whether or not it has a renderer.
        ++m_currentSortingOrder;
        m_sprites.Add(instance);

        return instance;
    }


}
