/*
 * Maps each touchable object type to a sprite from an inspector list; as a singleton it logs
 * duplicate types on Awake.
 */
using UnityEngine;

class TouchableObjectDisplayData: MonoBehaviour
{
    public static TouchableObjectDisplayData Singleton { get; private set; }

    [SerializeField]
    SpriteConfig[] m_spriteConfigs = null;

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
        CheckData();
    }

    /// <summary>
    /// Pairwise check that logs each duplicated pair and keeps all entries.
    /// </summary>
    void CheckData()
    {
        for (int i = 0; i < m_spriteConfigs.Length - 1; ++i)
        {
            for (int j = i + 1; j < m_spriteConfigs.Length; ++j)
            {
                if (m_spriteConfigs[i].type == m_spriteConfigs[j].type)
                {
                    Debug.LogError("Multi-define touchable object sprite : " + m_spriteConfigs[i].type);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first match's sprite, or null if the type is not listed.
    /// </summary>
    public Sprite GetSprite(TouchableObjectType type)
    {
        for (int i = 0; i < m_spriteConfigs.Length; ++i)
        {
            if (m_spriteConfigs[i].type == type)
            {
                return m_spriteConfigs[i].sprite;
            }
        }
        return null;
    }

    [System.Serializable]
    class SpriteConfig
    {
        public TouchableObjectType type;
        public Sprite sprite;
    }
}
