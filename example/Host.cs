// The host: does Unity's part for the game. Starts the engine stand-in on the boot scene, runs frames,
// turns command lines into taps, keys, typing and waits, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    public const float FrameTime = 0.02f;

    /// <summary>A fresh engine on the boot scene, with PlayerPrefs read from (and saved to) the file given, and what
    /// Play Games holds from the cloud file beside it (prefs.txt: prefs.cloud.txt).</summary>
    public static void Start(string prefsPath)
    {
        Engine.Reset();
        PhotonServer.Reset();
        CrossPlatformInputManager.Reset();
        PlayerPrefs.Load(prefsPath);
        GooglePlayGames.PlayGamesService.Load(System.IO.Path.ChangeExtension(prefsPath, ".cloud.txt"));
        Text.textChanged -= TextChanged;
        Text.textChanged += TextChanged;
        Engine.FrameEnded -= PrintTexts;
        Engine.FrameEnded += PrintTexts;
        changedTexts.Clear();
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Boot);
        Engine.Step(FrameTime);
    }

    static readonly List<Text> changedTexts = new List<Text>();

    static void TextChanged(Text t)
    {
        if (!changedTexts.Contains(t)) changedTexts.Add(t);
    }

    /// <summary>At the end of each frame, the texts changed in it, as the frame shows them.</summary>
    static void PrintTexts()
    {
        foreach (Text t in changedTexts)
            if (t) Debug.Log(t.name + ": " + t.text);
        changedTexts.Clear();
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    public static void Wait(float seconds) => Engine.Run(seconds, FrameTime);

    /// <summary>Carries out one command line; false for a line it does not know.</summary>
    public static bool Command(string line)
    {
        string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return true;
        switch (p[0])
        {
            case "wait":
                Wait(p.Length > 1 ? Float(p[1]) : 1f);
                return true;
            case "click":
                Click(string.Join(" ", p.Skip(1)));
                return true;
            case "type":
                Type(p[1], string.Join(" ", p.Skip(2)));
                return true;
            case "press":
            case "release":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true), p[0] == "press");
                Engine.Step(FrameTime);
                return true;
            case "slide":
                Slide(p[1], Float(p[2]));
                return true;
            case "axis":
                CrossPlatformInputManager.SetAxis(p[1], Float(p[2]));
                return true;
            case "button":
                if (p.Length > 2 && p[2] == "up") CrossPlatformInputManager.SetButtonUp(p[1]); else CrossPlatformInputManager.SetButtonDown(p[1]);
                Engine.Step(FrameTime);
                return true;
            case "drag":
                Drag(p[1], new Vector2(Float(p[2]), Float(p[3])), new Vector2(Float(p[4]), Float(p[5])));
                return true;
            case "tap":
                Input.mousePosition = new Vector3(Float(p[1]), Float(p[2]), 0);
                Input.SetKey(KeyCode.Mouse0, true);
                Engine.Step(FrameTime);
                Input.SetKey(KeyCode.Mouse0, false);
                Engine.Step(FrameTime);
                return true;
            case "show":
                Show(p[1]);
                return true;
            case "room":
                Room(p[1], p.Length < 3 || p[2] != "closed");
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A room of that name on the in-process server, as if another player had made it and were playing the first
    /// map's deathmatch there ("curScn" is where PUN keeps the master's scene for automaticallySyncScene).
    /// </summary>
    public static void Room(string name, bool open)
    {
        PhotonServer.AddRoom(name, new ExitGames.Client.Photon.Hashtable { { "GAMEMODE", 0 }, { "curScn", Scenes.MapNames[0] } }, open, 8);
        Engine.Step(FrameTime);
    }

    /// <summary>The material values and shader globals the effects set (rendering is not rebuilt, so they are shown as values);
    /// the names ending in "Color" are colours, the rest floats.</summary>
    static readonly string[] MaterialValues = { "_Color", "_Mod", "_offSet", "_Displace", "_ColorMult", "_VignetteColor", "_Intensity" };

    /// <summary>
    /// Prints what an object shows: its place, turn, scale and material values (a UI graphic's colour), its children
    /// that are active (a pool's items); or, for a name starting with '_', the shader global of that name.
    /// </summary>
    public static void Show(string name)
    {
        if (name.StartsWith("_"))
        {
            object v = Shader.GetGlobal(name);
            Debug.Log("[show] " + name + " = " + (v is Array a ? string.Join(", ", a.Cast<object>().Take(4)) + ", ..." : v ?? "(unset)"));
            return;
        }
        GameObject go = Find(name);
        if (!go) return;
        Transform t = go.transform;
        string line = "[show] " + name + " at " + t.position + " turned " + t.eulerAngles + " scale " + t.localScale;
        Material m = go.GetComponent<Renderer>()?.sharedMaterial;
        if (m != null)
        {
            foreach (string key in MaterialValues.Where(m.HasProperty))
                line += " " + key + "=" + (key.EndsWith("Color") ? m.GetColor(key).ToString() : m.GetFloat(key).ToString("0.###", CultureInfo.InvariantCulture));
            if (m.HasProperty("_MainTex_Offset")) line += " offset=" + m.mainTextureOffset;
        }
        if (go.GetComponent<Graphic>() is Graphic g) line += " color=" + g.color;
        string[] active = t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
        if (active.Length > 0) line += " children on: " + string.Join(" ", active);
        Debug.Log(line);
    }

    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        if (!go) Debug.Log("[host] no active object named " + name);
        return go;
    }

    /// <summary>A tap on the object of that name: pointer down, up and click on its handlers.</summary>
    public static void Click(string name)
    {
        GameObject go = Find(name);
        if (!go) return;
        var data = new PointerEventData { position = Vector2.zero, pointerPress = go };
        ExecuteEvents.PointerDown(go, data);
        ExecuteEvents.PointerUp(go, data);
        ExecuteEvents.PointerClick(go, data);
        Engine.Step(FrameTime);
    }

    /// <summary>Types a text into the input field of that name and leaves the field.</summary>
    public static void Type(string name, string text)
    {
        GameObject go = Find(name);
        if (!go) return;
        go.GetComponent<InputField>()?.Type(text);
        Engine.Step(FrameTime);
    }

    /// <summary>Moves the slider of that name to the value.</summary>
    public static void Slide(string name, float value)
    {
        GameObject go = Find(name);
        if (!go) return;
        Slider slider = go.GetComponent<Slider>();
        if (slider) slider.value = value;
        Engine.Step(FrameTime);
    }

    /// <summary>A pointer pressed on the object at one point, dragged to another over ten frames, released.</summary>
    public static void Drag(string name, Vector2 from, Vector2 to)
    {
        GameObject go = Find(name);
        if (!go) return;
        var data = new PointerEventData { position = from, pressPosition = from, pointerPress = go };
        ExecuteEvents.PointerDown(go, data);
        Engine.Step(FrameTime);
        for (int i = 1; i <= 10; i++)
        {
            Vector2 next = Vector2.Lerp(from, to, i / 10f);
            data.delta = next - data.position;
            data.position = next;
            ExecuteEvents.Drag(go, data);
            Engine.Step(FrameTime);
        }
        ExecuteEvents.PointerUp(go, data);
        Engine.Step(FrameTime);
    }
}
