/*
 * Holds serialized per-level city configs and uses them to set the four sprite renderers and to
 * look up a name or description for a given level. Awake registers the instance as the static
 * Singleton, asserting none exists yet, then logs an error for each pair of configs that share a
 * level. Every lookup scans the array in order and takes the first config whose level matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class City : MonoBehaviour
{
    [Serializable]
    class Config
    {
        public int level;
        public string name;
        public string desc;

        public Sprite leftSprite;
        public Sprite middleSprite;
        public Sprite rightSprite;
        public Sprite extraSprite;
    }
    [SerializeField]
    Config[] m_configs;

    [SerializeField]
    SpriteRenderer m_left;
    [SerializeField]
    SpriteRenderer m_middle;
    [SerializeField]
    SpriteRenderer m_right;
    [SerializeField]
    SpriteRenderer m_extra;

    public static City Singleton
    {
        get;
        private set;
    }

    public bool Enable
    {
        get
        {
            // Enable reads and writes the enabled flag of the BoxCollider2D on this same object.
            return GetComponent<BoxCollider2D>().enabled;
        }
        set
        {
            GetComponent<BoxCollider2D>().enabled = value;
        }
    }

    public int Level
    {
        set
        {
            // When no config has this level, GetSprites returns null, and indexing it then throws;
            // the list order left, middle, right, extra matches the four assignments below.
            List<Sprite> sprites = GetSprites(value);
            m_left.sprite = sprites[0];
            m_middle.sprite = sprites[1];
            m_right.sprite = sprites[2];
            m_extra.sprite = sprites[3];
        }
    }

    public string GetName(int level)
    {
        for (int i = 0; i < m_configs.Length; i++)
        {
            if (m_configs[i].level == level)
            {
                return m_configs[i].name;
            }
        }
        // Falls back to "Unknown" when no config has this level; GetDesc does the same.
        return "Unknown";
    }

    List<Sprite> GetSprites(int level)
    {
        for (int i = 0; i < m_configs.Length; i++)
        {
            if (m_configs[i].level == level)
            {
                List<Sprite> sprites = new List<Sprite>();
                sprites.Add(m_configs[i].leftSprite);
                sprites.Add(m_configs[i].middleSprite);
                sprites.Add(m_configs[i].rightSprite);
                sprites.Add(m_configs[i].extraSprite);

                return sprites;
            }
        }

        return null;
    }

    public string GetDesc(int level)
    {
        for (int i = 0; i < m_configs.Length; i++)
        {
            if (m_configs[i].level == level)
            {
                return m_configs[i].desc;
            }
        }
        return "Unknown";
    }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;

        CheckData();
    }

    void CheckData()
    {
        // Compares each unordered pair once: with one level repeated in three configs, the pairs
        // (0,1), (0,2) and (1,2) all match, so three errors are logged.
        for (int i = 0; i < m_configs.Length - 1; i++)
        {
            for (int j = i + 1; j < m_configs.Length; j++)
            {
                if (m_configs[i].level == m_configs[j].level)
                {
                    UnityEngine.Debug.LogError("Multi-define city config : " + m_configs[i].level);
                }
            }
        }
    }
}
