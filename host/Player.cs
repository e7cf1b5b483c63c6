using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part: makes the start object with the game's entry component, runs frames, and takes
/// the player's commands (send, click, input, wait, show, quit). Holds no game logic.
/// </summary>
public class Player
{
    public const float FRAME_TIME = 0.05f;
    public const float MAX_SETTLE_TIME = 10f;

    public TextWriter Output = Console.Out;
    private GameObject m_start;
    private long m_start_time;

    public void Start()
    {
        EngineLoop.Reset();
        m_start_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        m_start = new GameObject("GameMain");
        m_start.AddComponent<GameMain>();
        Settle();
    }

    public void Stop()
    {
        if (Manager.GetManagerObj() != null)
        {
            Manager.ManagerUnInit();
        }
        EngineLoop.Reset();
    }

    /// <summary>
    /// The game's clock in unix seconds: the wall clock at Start, then the frames' time, which wait runs
    /// faster than the wall clock. The host hands it to the server stand-in for its replies' ret_time.
    /// </summary>
    public long Clock()
    {
        return m_start_time + (long)Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Runs frames until no coroutine or request is pending (at most MAX_SETTLE_TIME of game time).
    /// </summary>
    public void Settle()
    {
        float end = Time.time + MAX_SETTLE_TIME;
        do
        {
            EngineLoop.Frame(FRAME_TIME);
        }
        while (EngineLoop.Busy && Time.time < end);
    }

    public void Wait(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            EngineLoop.Frame(FRAME_TIME);
        }
    }

    /// <summary>
    /// Runs one command line; false for quit.
    /// </summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "send":
                Send(words[1], ParseParam(words, 2));
                break;
            case "click":
                Click(words[1]);
                break;
            case "input":
                Input(words[1], line.Trim().Substring(line.Trim().IndexOf(words[1]) + words[1].Length).Trim());
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Output.Write(Show(words.Length > 1 ? words[1] : null));
                break;
            case "quit":
                return false;
            default:
                Output.WriteLine("unknown command: " + words[0]);
                break;
        }
        Settle();
        return true;
    }

    public static Hashtable ParseParam(string[] words, int start)
    {
        Hashtable param = new Hashtable();
        for (int i = start; i < words.Length; i++)
        {
            int pos = words[i].IndexOf('=');
            if (pos <= 0)
            {
                continue;
            }
            string value = words[i].Substring(pos + 1);
            int number;
            long long_number;
            if (value.EndsWith("L") && long.TryParse(value.Substring(0, value.Length - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out long_number))
            {
                param[words[i].Substring(0, pos)] = long_number;
            }
            else if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                param[words[i].Substring(0, pos)] = number;
            }
            else
            {
                param[words[i].Substring(0, pos)] = value;
            }
        }
        return param;
    }

    public void Send(string msg, Hashtable param)
    {
        MsgManager.Broadcast(msg, param);
    }

    public void Click(string path)
    {
        GameObject obj = Find(path);
        if (obj == null)
        {
            // Else an OnGUI button of that caption, pressed in the next frame.
            GUI.s_pressed = path;
            EngineLoop.Frame(FRAME_TIME);
            if (GUI.s_pressed != null)
            {
                GUI.s_pressed = null;
                Output.WriteLine("not found: " + path);
            }
            return;
        }
        UICamera.Notify(obj, "OnClick", null);
    }

    public void Input(string path, string text)
    {
        GameObject obj = Find(path);
        UIInput input = obj == null ? null : obj.GetComponent<UIInput>();
        if (input == null)
        {
            Output.WriteLine("no input: " + path);
            return;
        }
        input.value = text;
        input.Submit();
    }

    /// <summary>
    /// The first part names an object anywhere; each further part is a child, or else the nearest
    /// descendant of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform cur = null;
        foreach (GameObject root in EngineLoop.Roots)
        {
            cur = root.name == parts[0] ? root.transform : Search(root.transform, parts[0]);
            if (cur != null)
            {
                break;
            }
        }
        for (int i = 1; i < parts.Length && cur != null; i++)
        {
            Transform child = Search(cur, parts[i]);
            cur = child != null ? child : cur.Find(parts[i]);
        }
        return cur == null ? null : cur.gameObject;
    }

    private static Transform Search(Transform root, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        Transform found = null;
        while (queue.Count > 0)
        {
            Transform cur = queue.Dequeue();
            foreach (Transform child in cur)
            {
                if (child.name == name)
                {
                    if (child.gameObject.activeInHierarchy)
                    {
                        return child;
                    }
                    found = found ?? child;
                }
                queue.Enqueue(child);
            }
        }
        return found;
    }

    /// <summary>
    /// The widget trees of the open windows and scenes, or of the one named.
    /// </summary>
    public string Show(string name = null)
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (Transform trans in root.GetComponentsInChildren<Transform>(true))
            {
                bool is_plugin = trans.name.EndsWith(WindowManager.WINDOW_END) || trans.name.EndsWith(SceneManager.SCENE_END);
                if (is_plugin && (name == null ? trans.gameObject.activeSelf : trans.name == name || trans.name == name + WindowManager.WINDOW_END))
                {
                    Print(sb, trans, 0);
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Looks without adding: on a placeholder, GetComponent would add the widget.
    /// </summary>
    private static T Get<T>(Transform trans)
    {
        T[] list = trans.GetComponents<T>();
        return list.Length > 0 ? list[0] : default(T);
    }

    private static void Print(StringBuilder sb, Transform trans, int depth)
    {
        // A hidden, empty row template of placeholder art draws nothing.
        if (trans.name == "child0" && !trans.gameObject.activeSelf && trans.GetComponentsInChildren<Transform>(true).Length == 1)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(trans.name);
        if (!trans.gameObject.activeSelf)
        {
            sb.Append(" (off)");
        }
        UILabel label = Get<UILabel>(trans);
        if (label != null)
        {
            sb.Append(" text=\"").Append(label.text).Append('"');
        }
        UISprite sprite = Get<UISprite>(trans);
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            sb.Append(" sprite=").Append(sprite.spriteName);
        }
        UIProgressBar bar = Get<UIProgressBar>(trans);
        if (bar != null)
        {
            sb.Append(" value=").Append(bar.value.ToString(CultureInfo.InvariantCulture));
        }
        UIInput input = Get<UIInput>(trans);
        if (input != null)
        {
            sb.Append(" input=\"").Append(input.value).Append('"');
        }
        sb.Append('\n');
        if (trans.gameObject.activeSelf)
        {
            foreach (Transform child in trans)
            {
                Print(sb, child, depth + 1);
            }
        }
    }
}
