using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The device and the player: registers the scene builders, starts a scene and runs the host's
/// commands (click, tap, swipe, drag, type, slide, gui, wait, look, quit), running the game for a
/// short settle time after each.
/// </summary>
class Player
{
    /// <summary>One frame of game time.</summary>
    public const float FrameTime = 0.05f;

    /// <summary>Game time run after each command.</summary>
    public const float SettleTime = 1.0f;

    readonly List<string> m_overrides = new List<string>();
    readonly TextWriter m_out;

    public Player(TextWriter output, IEnumerable<string> overrides = null)
    {
        m_out = output;
        if (overrides != null)
        {
            m_overrides.AddRange(overrides);
        }
        Engine.Reset();
        PlayerPrefs.Reload();
        Debug.Logged -= Print;
        Debug.Logged += Print;
        Engine.LevelLoaded -= OnLevelLoaded;
        Engine.LevelLoaded += OnLevelLoaded;
        Engine.BeforeSceneWakes = scene =>
        {
            foreach (string assignment in m_overrides)
            {
                Inspector.Override(assignment);
            }
        };
        Scenes.Register();
    }

    void Print(string line)
    {
        m_out.WriteLine(line);
    }

    void OnLevelLoaded(string scene)
    {
        m_out.WriteLine("[scene " + scene + "]");
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    public void Start(string scene)
    {
        Engine.LoadLevelNow(scene);
        Run(SettleTime);
    }

    public void Run(float seconds)
    {
        Engine.Run(seconds, FrameTime);
    }

    /// <summary>Runs one command line; false for an unknown command.</summary>
    public bool Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        string arg = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        switch (words[0])
        {
            case "click":
                Click(arg);
                break;
            case "tap":
                Tap(arg);
                break;
            case "swipe":
                Swipe(arg);
                break;
            case "drag":
                Drag(words[1], Float(words[2]), Float(words[3]));
                break;
            case "type":
                Type(words[1], words.Length > 2 ? arg.Substring(words[1].Length).Trim() : "");
                break;
            case "slide":
                Slide(words[1], Float(words[2]));
                break;
            case "gui":
                GUILayout.Press(arg);
                break;
            case "wait":
                Run(Float(arg));
                return true;
            case "look":
                m_out.Write(Look());
                return true;
            case "quit":
                Application.Quit();
                return true;
            default:
                m_out.WriteLine("unknown command: " + words[0]);
                return false;
        }
        Run(SettleTime);
        return true;
    }

    static float Float(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The active object whose name, or path ending, is name.</summary>
    GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            m_out.WriteLine("no active object named " + name);
        }
        return go;
    }

    /// <summary>NGUI's click: the OnClick message, sent only to an object whose collider is enabled.</summary>
    void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled)
        {
            m_out.WriteLine(name + " is not enabled");
            return;
        }
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A touch: the pointer goes down over the object, stays a frame and comes up, for
    /// TouchManager to take as a press. NAME#N is the N-th active object of that name, in the order they
    /// were made (the map's tiles share one name).</summary>
    void Tap(string name)
    {
        Vector3 screen;
        if (!PointerTarget(name, out screen))
        {
            return;
        }
        Input.SetPointer(screen, true);
        Engine.Step(FrameTime);
        Input.SetPointer(screen, false);
    }

    /// <summary>A finger drawn across half the screen, through its middle, in that direction over
    /// several frames: a drag for TouchManager.</summary>
    void Swipe(string direction)
    {
        Vector3 move;
        switch (direction)
        {
            case "up": move = Vector3.up; break;
            case "down": move = Vector3.down; break;
            case "left": move = Vector3.left; break;
            case "right": move = Vector3.right; break;
            default:
                m_out.WriteLine("swipe: up, down, left or right");
                return;
        }
        const int frames = 5;
        move *= Screen.height / 2f;
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) - move / 2f;
        Input.SetPointer(start, true);
        Engine.Step(FrameTime);
        for (int i = 1; i <= frames; i++)
        {
            Input.SetPointer(start + move * i / frames, true);
            Engine.Step(FrameTime);
        }
        Input.SetPointer(start + move, false);
    }

    /// <summary>Where the named object is on the screen: through the main camera, or the ngui camera
    /// for an object on the NGUI layer. False, with a line said, when there is none or it is off screen.</summary>
    bool PointerTarget(string name, out Vector3 screen)
    {
        screen = Vector3.zero;
        string path = name;
        int n = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
        {
            path = name.Substring(0, hash);
        }
        GameObject go = Engine.SceneObjects()
            .Where(o => o.activeInHierarchy && ("/" + PathOf(o.transform)).EndsWith("/" + path.Trim('/')))
            .Skip(n - 1).FirstOrDefault();
        if (go == null)
        {
            m_out.WriteLine("no active object named " + name);
            return false;
        }
        GameObject nguiCamera = GameObject.Find("ngui_camera");
        Camera camera = go.layer == LayerMask.NameToLayer("NGUI") && nguiCamera != null ? nguiCamera.GetComponent<Camera>() : Camera.main;
        if (camera == null)
        {
            m_out.WriteLine("no camera sees " + name);
            return false;
        }
        screen = camera.WorldToScreenPoint(go.transform.position);
        screen.z = 0f;
        if (screen.x < 0f || screen.x > Screen.width || screen.y < 0f || screen.y > Screen.height)
        {
            m_out.WriteLine(name + " is off screen");
            return false;
        }
        return true;
    }

    /// <summary>NGUI's drag messages: OnDragStart, OnDrag with the delta, OnDragEnd.</summary>
    void Drag(string name, float dx, float dy)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        go.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
    }

    void Type(string name, string text)
    {
        GameObject go = Find(name);
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null)
        {
            m_out.WriteLine("no input field named " + name);
            return;
        }
        input.value = text;
        input.Submit();
    }

    void Slide(string name, float value)
    {
        GameObject go = Find(name);
        UIProgressBar bar = go == null ? null : go.GetComponent<UIProgressBar>();
        if (bar == null)
        {
            m_out.WriteLine("no slider named " + name);
            return;
        }
        bar.SlideTo(value);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The screen: every active label with its text, button (enabled or not), sprite, bar
    /// and playing sound.</summary>
    public string Look()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("== " + Application.loadedLevelName);
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            string path = PathOf(go.transform);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is UIWidget && ((UIWidget)c).alpha <= 0f)
                {
                    continue;
                }
                if (c is UILabel)
                {
                    sb.AppendLine("label  " + path + ": " + ((UILabel)c).text);
                }
                else if (c is TextMesh)
                {
                    sb.AppendLine("label  " + path + ": " + ((TextMesh)c).text);
                }
                else if (c is UIButton)
                {
                    sb.AppendLine("button " + path + (((UIButton)c).isEnabled ? "" : " (disabled)"));
                }
                else if (c is UISprite)
                {
                    sb.AppendLine("sprite " + path + ": " + ((UISprite)c).spriteName);
                }
                else if (c is SpriteRenderer && ((SpriteRenderer)c).enabled && ((SpriteRenderer)c).sprite != null)
                {
                    SpriteRenderer sr = (SpriteRenderer)c;
                    sb.AppendLine("sprite " + path + ": " + sr.sprite.name + (sr.color.a < 1f ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", sr.color.a) : ""));
                }
                else if (c is UIProgressBar)
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "bar    {0}: {1:0.00}", path, ((UIProgressBar)c).value));
                }
                else if (c is AudioSource && ((AudioSource)c).isPlaying)
                {
                    AudioSource source = (AudioSource)c;
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound  {0}: {1} (volume {2:0.00})", path, source.clip.name, source.volume));
                }
            }
        }
        foreach (string label in GUILayout.Labels)
        {
            sb.AppendLine("gui    " + label);
        }
        return sb.ToString();
    }
}
