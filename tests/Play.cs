// Starts the game as the example does, on a save folder of the test's own, and plays it with the example's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveDir);
        Program.Launch(false);
    }

    public void Dispose()
    {
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }

    protected static Manager mg { get { return Manager.mg; } }
    protected static UiManager ui { get { return UiManager.uiMg; } }

    // A player's command, as the example takes it (see the README); several separated by ';'.
    protected static void Do(string commands)
    {
        foreach (var c in commands.Split(';')) Program.Command(c.Trim());
    }

    // Any object of the scene by name, shown or hidden.
    protected static GameObject Obj(string name)
    {
        return Scene.Find(name);
    }

    protected static string Txt(string name) { return Obj(name).GetComponent<Text>().text; }
    protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }
    protected static float Fill(string name) { return Obj(name).GetComponent<Image>().fillAmount; }

    // A part of body 0 (uniform) or 1 (swimsuit), e.g. Part(1, "Hair_0"), and its materials as the scene shows them.
    protected static GameObject Part(int body, string name) { return GetAllChildren.GetAll(Obj("Body_" + body)).First(o => o.name == name); }
    protected static string Look(int body, string name)
    {
        return string.Join(", ", Part(body, name).GetComponent<Renderer>().materials.Select(m => m.name + " " + m.color));
    }

    // The effects spawned under a parent, by name.
    protected static GameObject[] Under(string parent, string name)
    {
        return GetAllChildren.GetAll(Obj(parent)).Where(o => o.name == name).ToArray();
    }

    // The clip an object's (first) audio source is playing, or null.
    protected static string Clip(string name)
    {
        var a = Obj(name).GetComponent<AudioSource>();
        return a.isPlaying ? a.clip.name : null;
    }

    // The first run: Start goes through the loading gauge to the play area.
    protected static void FirstRunToPlayArea() { Do("click StartBtn; wait 3"); }

    // The first run, then back to the menu.
    protected static void ToMenu() { FirstRunToPlayArea(); Do("Manager FadeStart 10; wait 2"); }
}
