// Stand-in for the ShareSDK share service, which can't be had here: an authorisation is granted, and
// a share writes the post (its text and image path) as one line to persistentDataPath/shared_posts.txt
// and answers success, or failure when the image file does not exist. Answers come on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
    }

    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }

    public delegate void AuthResultEvent(ResponseState state, PlatformType type, Hashtable error);

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void setCallbackObjectName(string name) { }

        public static void open(string appKey) { }

        public static void setPlatformConfig(PlatformType type, Hashtable config) { }

        public static void authorize(PlatformType type, AuthResultEvent callback)
        {
            NextFrame.Run(() => callback(ResponseState.Success, type, null));
        }

        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent callback)
        {
            string image = (string)content["image"];
            bool ok = image != null && File.Exists(image);
            if (ok)
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "shared_posts.txt"),
                    type + "\t" + content["content"] + "\t" + image + Environment.NewLine);
            }
            Hashtable error = ok ? null : new Hashtable { { "error_msg", "image not found: " + image } };
            NextFrame.Run(() => callback(ok ? ResponseState.Success : ResponseState.Fail, type, content, error, true));
        }
    }

    /// <summary>Runs the queued answers in the next frame's Update.</summary>
    class NextFrame : MonoBehaviour
    {
        readonly List<Action> m_actions = new List<Action>();
        static NextFrame s_instance;

        public static void Run(Action action)
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("ShareSDK");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<NextFrame>();
            }
            s_instance.m_actions.Add(action);
        }

        void Update()
        {
            Action[] actions = m_actions.ToArray();
            m_actions.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
