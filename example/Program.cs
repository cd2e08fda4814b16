// The example start: the host's part of Unity and no more. It builds the scene, runs the frames and takes a
// player's commands from standard input, one a line (see README); each is echoed, then the game runs a few frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const int FramesAfterCommand = 5;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly MethodInfo GetComponentOf = typeof(GameObject).GetMethods()
        .First(m => m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

    public static void Main()
    {
        Launch(false);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message); }
        }
        Host.Quit();
    }

    // One player's command, then the frames after it.
    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try { Run(line, w); }
        finally { if (w[0] != "show" && w[0] != "wait") Host.Frames(FramesAfterCommand); }
    }

    static void Run(string line, string[] w)
    {
        string A(int i) => i < w.Length ? w[i] : throw new Exception("missing argument for " + w[0]);
        float F(int i) => float.Parse(A(i), Inv);
        switch (w[0])
        {
            case "click": Click(Find(A(1), true)); break;
            case "slide": Get<Slider>(A(1)).value = F(2); break;
            case "type":
                var field = Get<InputField>(A(1));
                if (!field.enabled) throw new Exception(A(1) + " does not take input now");
                field.text = w.Length > 2 ? Rest(line, 2) : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "wait": Host.Wait(F(1)); break;
            case "tap": Host.Press(F(1), F(2)); Host.Frame(); Host.Release(); break;
            case "drag": Drag(F(1), F(2), F(3), F(4)); break;
            case "pinch": Pinch(F(1), F(2)); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "net": Application.internetReachability = Choose(A(1), "on", "off") ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
            case "platform": Application.platform = Choose(A(1), "android", "desktop") ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer; break;
            case "turn": Turn(Choose(A(1), "landscape", "portrait")); break;
            case "show": Console.WriteLine(Host.Describe()); break;
            // The player leaves the app (it goes to the background, as before any close) and starts it again.
            case "restart": Host.Pause(true); Host.Quit(); Launch(true); break;
            default: Call(Find(w[0], false), w.Length > 1 ? A(1) : null, w.Length > 2 ? Rest(line, 2) : null); break;
        }
    }

    // Starts the game with the save on disk, held upright; a relaunch keeps the device's platform and network.
    public static void Launch(bool keepDevice)
    {
        var (platform, net) = (Application.platform, Application.internetReachability);
        Host.Reset();
        if (keepDevice) (Application.platform, Application.internetReachability) = (platform, net);
        Turn(false);
        Scene.Build();
        Host.Frames(3);
        Console.WriteLine(Host.Describe());
    }

    static bool Choose(string word, string yes, string no)
    {
        if (word != yes && word != no) throw new Exception("expected " + yes + " or " + no);
        return word == yes;
    }

    // The text after the first n words.
    static string Rest(string line, int n) { return line.Split(' ', n + 1, StringSplitOptions.RemoveEmptyEntries)[n].Trim(); }

    // An object by name: the active ones first, as GameObject.Find does, then the hidden ones of the scene (not for
    // what a player touches on screen).
    static GameObject Find(string name, bool onScreen)
    {
        var go = GameObject.Find(name);
        if (go == null && !onScreen) go = Scene.Find(name);
        return go ?? throw new Exception("no " + (onScreen ? "object on screen" : "object") + " named " + name);
    }

    static T Get<T>(string name) where T : Component
    {
        return Find(name, true).GetComponent<T>() ?? throw new Exception(name + " has no " + typeof(T).Name);
    }

    static void Click(GameObject go)
    {
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else (go.GetComponent<Button>() ?? throw new Exception(go.name + " is not a button or toggle")).onClick.Invoke();
    }

    // What a button or event trigger on the object calls: a public method of one of the game's behaviours on it,
    // with no argument or one (int, float or string).
    static void Call(GameObject go, string method, string arg)
    {
        if (method == null) throw new Exception("which method of " + go.name + "?");
        foreach (var type in typeof(Manager).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
        {
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            object component = m == null ? null : GetComponentOf.MakeGenericMethod(type).Invoke(go, null);
            if (component == null) continue;
            var p = m.GetParameters();
            m.Invoke(component, p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, Inv) });
            return;
        }
        throw new Exception(go.name + " has no method " + method + (arg == null ? "()" : "(arg)"));
    }

    static void Drag(float x1, float y1, float x2, float y2)
    {
        Host.Press(x1, y1);
        Host.Frame();
        for (int i = 1; i <= 10; i++) { Host.MoveTo(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10); Host.Frame(); }
        Host.Release();
    }

    // Two fingers around the screen's centre, from one distance apart to another.
    static void Pinch(float from, float to)
    {
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        void Fingers(float dist, TouchPhase phase)
        {
            var half = new Vector2(dist / 2, 0);
            Host.SetTouches(new Touch { fingerId = 0, phase = phase, position = centre - half }, new Touch { fingerId = 1, phase = phase, position = centre + half });
            Host.Frame();
        }
        Fingers(from, TouchPhase.Began);
        for (int i = 1; i <= 10; i++) Fingers(from + (to - from) * i / 10, TouchPhase.Moved);
        Fingers(to, TouchPhase.Ended);
        Host.SetTouches();
    }

    static void Turn(bool landscape)
    {
        Input.deviceOrientation = landscape ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
        Screen.width = landscape ? 1920 : 1080;
        Screen.height = landscape ? 1080 : 1920;
    }
}
