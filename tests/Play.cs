// Test helpers: a fresh game per test (the start's builders) and the bricks and tips a test adds to a level.
// The tests drive the game with keys, mouse, clicks and the physics messages they deliver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GameBuilder;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder but shares the static game state (Game.Instance, EngineHost),
/// so the assembly runs tests one at a time.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A fresh folder per test instance keeps one test's saves and level files out of every other
    /// test. "N" gives the GUID as 32 hex digits with no hyphens.
    /// </summary>
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "squarecircle-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        // LevelData exists before the game starts because tests write level files into it.
        Directory.CreateDirectory(Path.Combine(Dir, "LevelData"));
        Restart();
    }

    /// <summary>Starts the game again on the same data folder, as a new process would.</summary>
    protected void Restart()
    {
        GameBuilder.Start(Dir);
    }

    public void Dispose()
    {
        // A folder that cannot be deleted is left in the temp path instead of failing the test.
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static void Frames(int n = 1) { for (int i = 0; i < n; i++) EngineHost.Frame(); }
    protected static void Press(KeyCode key) => EngineHost.Press(key);
    protected static void Click(Button b) => EngineHost.Click(b);
    protected static void Run(float seconds) => EngineHost.Run(seconds);
    protected static bool Until(Func<bool> condition, float seconds = 10f) => EngineHost.RunUntil(condition, seconds);

    /// <summary>Waits for the splash to reach Home through the loading screen.</summary>
    protected static void ToHome() => Loaded("Home");

    /// <summary>Saves a level reached (and the intro as seen) and starts the game again on that save.</summary>
    protected void Saved(int levelReached, bool introSeen)
    {
        // One frame runs before Game.Instance is used, as in every test here.
        Frames(1);
        Game.Instance.SetLevel(levelReached);
        Game.Instance.SetPlotState("L0_First", introSeen);
        Restart();
        Frames(1);
    }

    /// <summary>From a fresh start with the intro seen: Home, then Enter to the level panel.</summary>
    protected void ToPanel(int levelReached = 1)
    {
        Saved(levelReached, true);
        // With this cleared, Home skips the first-load intro that StoryTests plays on a fresh
        // start.
        Game.Instance.FirstLoadGame = false;
        ToHome();
        Press(KeyCode.Return);
        Loaded("LevelPanel");
    }

    /// <summary>From the level panel, Enter on the chosen level; extra adds to the level's scene.</summary>
    protected void PlayLevel(int level, int reached, Action<Scenes.LevelScene> extra = null)
    {
        ToPanel(reached);
        var build = EngineHost.Scenes["Level_" + level];
        // The original builder is captured first, so extra runs after the level is built, on every
        // later load of this level within the test.
        if (extra != null) EngineHost.Scenes["Level_" + level] = () => { build(); extra(Scenes.Level); };
        // Chooses the level directly instead of scrolling the panel to it.
        Scenes.Panel.ChangeNowLevel(level);
        Press(KeyCode.Return);
        Loaded("Level_" + level);
    }

    protected static void Loaded(string scene)
    {
        // The scene name changes while the loading screen is still up, so the wait also needs the
        // loading screen hidden.
        if (!Until(() => Scene == scene && !LoadingUI.Instance.gameObject.activeSelf)) throw new Exception("scene not loaded: " + scene + ", at " + Scene);
        // Two more frames run before the test looks at the new scene.
        Frames(2);
    }

    /// <summary>Delivers a trigger contact, as the physics engine would.</summary>
    protected static void Touch(Component target, GameObject other) =>
        target.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    protected static void Put(GameObject go, float x, float y) => go.transform.position = new Vector3(x, y, 0);

    /// <summary>A brick of the given kind, with its sprite child (bricks sit on layer 0, tagged Brick).</summary>
    protected static T Brick<T>(float x, float y, Transform parent = null) where T : Brick
    {
        var go = Node(typeof(T).Name, parent);
        go.tag = "Brick";
        go.transform.position = new Vector3(x, y, 0);
        var sprite = Add<SpriteRenderer>("Sprite", go.transform).gameObject;
        var b = go.AddComponent<T>();
        b._Sprite = sprite;
        return b;
    }

    protected static GameTip Tip(Scenes.LevelScene l, string who, float x, float y)
    {
        var tip = Node("GameTip", null).AddComponent<GameTip>();
        tip.transform.position = new Vector3(x, y, 0);
        tip.TipObjName = who;
        tip.TipImg = Add<SpriteRenderer>("TipImg", tip.transform).gameObject;
        tip._Sprite0 = Add<SpriteRenderer>("Sprite0", tip.transform).gameObject;
        tip._Sprite1 = Add<SpriteRenderer>("Sprite1", tip.transform).gameObject;
        // Only tips in GameTipList are shown and numbered by the H key.
        l.Tips.GameTipList.Add(tip);
        return tip;
    }

    /// <summary>
    /// The save file read by the progress tests.
    /// </summary>
    protected static string SaveFile => Path.Combine(Application.persistentDataPath, "SquareCircle.json");
}

