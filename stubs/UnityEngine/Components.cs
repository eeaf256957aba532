// Stand-in for the engine's built-in components and devices: renderers, sprites and text meshes hold
// their data and draw nothing; an AudioSource keeps time while it plays and plays no sound; colliders
// are boxes for the raycasts; Input is set by the host; GUILayout buttons are pressed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        int m_SortingOrder;
        [SerializeField]
        string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Art is not rebuilt: a sprite is a blank placeholder with a name and a size in pixels.</summary>
    public class Sprite : Object
    {
        public Rect rect;
        public float pixelsPerUnit = 100f;

        public Sprite() { }

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
        }

        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite m_Sprite;
        [SerializeField]
        Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class TextMesh : Component
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    /// <summary>Sound is not rebuilt: a clip is a blank placeholder of a length.</summary>
    public class AudioClip : Object
    {
        readonly float m_length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            m_length = length;
        }

        public float length { get { return m_length; } }
    }

    /// <summary>Keeps the play position of its clip in game time and stops at the clip's end unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        bool m_Loop;
        float m_time;
        bool m_playing;
        float m_lastFrameTime = -1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public bool isPlaying
        {
            get
            {
                Catch();
                return m_playing;
            }
        }

        public float time
        {
            get
            {
                Catch();
                return m_time;
            }
            set
            {
                Catch();
                m_time = value;
            }
        }

        public void Play()
        {
            m_time = 0f;
            m_playing = m_Clip != null;
            m_lastFrameTime = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
            m_time = 0f;
        }

        public void Pause() { Catch(); m_playing = false; }

        /// <summary>Brings the play position up to the current game time.</summary>
        void Catch()
        {
            if (!m_playing || m_Clip == null)
            {
                return;
            }
            m_time += Time.time - m_lastFrameTime;
            m_lastFrameTime = Time.time;
            if (m_time >= m_Clip.length)
            {
                if (m_Loop && m_Clip.length > 0f)
                {
                    m_time %= m_Clip.length;
                }
                else
                {
                    m_time = 0f;
                    m_playing = false;
                }
            }
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 center;
    }

    /// <summary>The pointer, set by the host: a press, its position and its release, one frame each.</summary>
    public static class Input
    {
        static bool s_down;
        static bool s_pressedThisFrame;
        static bool s_releasedThisFrame;

        public static Vector3 mousePosition { get; set; }

        /// <summary>On unless a script turns it off, as in the engine.</summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButton(int button) { return button == 0 && s_down; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressedThisFrame; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_releasedThisFrame; }

        /// <summary>The host moves the pointer and presses or releases it; it takes effect in the next frame.</summary>
        public static void SetPointer(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down && !s_down)
            {
                s_pressedThisFrame = true;
            }
            if (!down && s_down)
            {
                s_releasedThisFrame = true;
            }
            s_down = down;
        }

        internal static void EndFrame()
        {
            s_pressedThisFrame = false;
            s_releasedThisFrame = false;
        }

        internal static void Reset()
        {
            s_down = false;
            EndFrame();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    /// <summary>Immediate-mode buttons: the host presses one by its label, and it answers true once.</summary>
    public static class GUILayout
    {
        static string s_pressed;
        static string s_pressing;
        static readonly List<string> s_labels = new List<string>();

        /// <summary>The labels of the buttons shown in the last frame.</summary>
        public static readonly List<string> Labels = new List<string>();

        public static void Press(string label) { s_pressed = label; }

        public static void BeginArea(Rect screenRect) { }

        public static void EndArea() { }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            s_labels.Add(text);
            if (s_pressing == text)
            {
                s_pressing = null;
                return true;
            }
            return false;
        }

        internal static void BeginFrame()
        {
            s_labels.Clear();
            s_pressing = s_pressed;
            s_pressed = null;
        }

        internal static void EndFrame()
        {
            Labels.Clear();
            Labels.AddRange(s_labels);
        }

        internal static void Reset()
        {
            s_pressed = null;
            s_pressing = null;
            s_labels.Clear();
            Labels.Clear();
        }
    }

    public sealed class GUILayoutOption
    {
    }
}
