/*
 * Shows one shadow sprite chosen by type from a configurable list, and lets the owner set its
 * sorting layer and order. OperationObject places it at order -1, below the main sprite's stack.
 * Awake only reports duplicate types. It removes none, and lookups use the first match.
 */
using UnityEngine;

internal class OperationObjectShadow : MonoBehaviour
{
    [SerializeField] SpriteRenderer m_spriteRender;
    [SerializeField] Config[] m_configs;

    /// <summary>
    /// Scans None through Sea, ignoring case. Unknown strings return None, which cannot be told
    /// apart from a literal "None".
    /// </summary>
    public static ShadowType TryParseShadowType(string typeString)
    {
        for (int i = (int)ShadowType.None; i <= (int)ShadowType.Sea; i++)
        {
            if (string.Compare(typeString, ((ShadowType)i).ToString(), true) == 0)
            {
                return (ShadowType)i;
            }
        }
        return ShadowType.None;
    }

    void Awake()
    {
        CheckData();
    }

    /// <summary>
    /// Compares every pair and logs one error per duplicate pair. For example, three configs
    /// sharing a type log three errors.
    /// </summary>
    void CheckData()
    {
        for (int i = 0; i < m_configs.Length - 1; i++)
        {
            for (int j = i + 1; j < m_configs.Length; j++)
            {
                if (m_configs[i].type == m_configs[j].type)
                {
                    Debug.LogError("Multi-shadow type define : " + m_configs[i].type.ToString());
                }
            }
        }
    }

    public void SetOrder(string layerName, int sortingOrder)
    {
        this.m_spriteRender.sortingLayerName = layerName;
        this.m_spriteRender.sortingOrder = sortingOrder;
    }

    public void SetType(ShadowType type)
    {
        m_spriteRender.sprite = GetSprite(type);
    }

    /// <summary>
    /// Returns the first matching sprite, or null when no config has the type, which clears the
    /// renderer's sprite.
    /// </summary>
    Sprite GetSprite(ShadowType type)
    {
        for (int i = 0; i < m_configs.Length; i++)
        {
            if (m_configs[i].type == type)
            {
                return m_configs[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Serializable so entries can be edited in the Unity inspector.
    /// </summary>
    [System.Serializable]
    class Config
    {
        public ShadowType type;
        public Sprite sprite;
    }

    public enum ShadowType
    {
        None,
        Land,
        Sea,
    }
}
