// Replacement for NGUI widgets: the drawn widgets (UIWidget, UILabel, UISprite), the sprite atlas
// and the panel. Art is not rebuilt and nothing is drawn: each widget simply holds what it is given
// (text, sprite name, size, depth, colour), for the game and the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A rectangle of the UI with a size in pixels, a draw depth and a colour.</summary>
public class UIWidget : MonoBehaviour
{
    [SerializeField]
    int m_depth;
    [SerializeField]
    int m_width = 100;
    [SerializeField]
    int m_height = 100;
    [SerializeField]
    Color m_color = Color.white;

    public int depth { get { return m_depth; } set { m_depth = value; } }

    public int width { get { return m_width; } set { m_width = Mathf.Max(0, value); } }

    public int height { get { return m_height; } set { m_height = Mathf.Max(0, value); } }

    public Color color { get { return m_color; } set { m_color = value; } }

    public float alpha
    {
        get { return m_color.a; }
        set { m_color.a = Mathf.Clamp01(value); }
    }
}

public class UILabel : UIWidget
{
    [SerializeField]
    string m_text = "";
    [SerializeField]
    bool m_supportEncoding = true;

    public string text { get { return m_text; } set { m_text = value ?? ""; } }

    /// <summary>Whether [RRGGBB] colour codes in the text are read as colours (kept, not applied).</summary>
    public bool supportEncoding { get { return m_supportEncoding; } set { m_supportEncoding = value; } }
}

/// <summary>The size of one sprite of an atlas.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "";
    public int width;
    public int height;
}

/// <summary>A sprite sheet: the names and sizes of the sprites it holds.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField]
    List<UISpriteData> m_sprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList { get { return m_sprites; } set { m_sprites = value ?? new List<UISpriteData>(); } }

    /// <summary>The sprite of that name, or null when the atlas has none.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sprite in m_sprites)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    [SerializeField]
    UIAtlas m_atlas;
    [SerializeField]
    string m_spriteName = "";
    [SerializeField]
    float m_fillAmount = 1f;

    public UIAtlas atlas { get { return m_atlas; } set { m_atlas = value; } }

    public string spriteName { get { return m_spriteName; } set { m_spriteName = value ?? ""; } }

    /// <summary>The filled part of the sprite, 0..1.</summary>
    public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }

    /// <summary>The atlas entry of the sprite. Without atlas data (no atlas, or an atlas listing no
    /// sprites), a sprite that has a name is taken to exist at the widget's size; otherwise null when
    /// the atlas lacks the name.</summary>
    public UISpriteData GetAtlasSprite()
    {
        if (string.IsNullOrEmpty(m_spriteName))
        {
            return null;
        }
        if (m_atlas == null || m_atlas.spriteList.Count == 0)
        {
            UISpriteData data = new UISpriteData();
            data.name = m_spriteName;
            data.width = width;
            data.height = height;
            return data;
        }
        return m_atlas.GetSprite(m_spriteName);
    }
}

/// <summary>Holds a transparency for everything under it.</summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField]
    float m_alpha = 1f;

    public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
}
