// Starts the game on the engine stand-in: the splash goes to Home; each line of standard input is a key name
// (as Unity's KeyCode: Return, Escape, Space, LeftArrow, Tab, H, ...) pressed for one frame. After each key the
// game runs until it waits for the player, and the start prints what has just shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

EngineHost.Echo = true;
GameBuilder.Start(AppContext.BaseDirectory);
float since = 0;     // game time since a scene loaded or something showed
SceneManager.sceneLoaded += (scene, mode) => { Console.WriteLine("[scene] " + scene.name); since = 0; };
Console.WriteLine("[scene] " + SceneManager.GetActiveScene().name);
var shown = new List<string>();
Settle("Home");
string line;
while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    if (!Enum.TryParse(line.Trim(), true, out KeyCode key)) { Console.WriteLine("[input] unknown key " + line.Trim()); continue; }
    Console.WriteLine("[input] " + key);
    EngineHost.Press(key);
    Report();
    Settle(null);
}
if (!EngineHost.QuitRequested) Settle(null);
Console.WriteLine(EngineHost.QuitRequested ? "[quit]" : "[end of input]");

// Runs frames, at most 15 s, until the key, or what loaded or showed last, has stood 0.6 s and the game waits for
// the player.
void Settle(string scene)
{
    since = 0;
    for (float t = 0; t < 15f && !EngineHost.QuitRequested; t += EngineHost.FrameTime, since += EngineHost.FrameTime)
    {
        EngineHost.Frame();
        Report();
        var d = DialogUI.Instance;
        bool waiting = !LoadingUI.Instance.gameObject.activeSelf
            && (!Game.LoadState || d._DialogContainer.activeInHierarchy || d._Confirm.activeInHierarchy);
        if (since >= 0.6f && waiting && (scene == null || SceneManager.GetActiveScene().name == scene)) return;
    }
}

// Prints the alert, confirm, dialog line or pass/fail page that has shown since the last frame.
void Report()
{
    var d = DialogUI.Instance;
    var now = new List<string>();
    if (d._Alert.activeInHierarchy) now.Add("[alert] " + d._AlertText.text);
    if (d._Confirm.activeInHierarchy) now.Add("[confirm] " + d._ConfirmText.text + " (" + d._ConfirmBtnText.text + " / " + d._CancelBtnText.text + ")");
    if (d._DialogContainer.activeInHierarchy) now.Add("[dialog] " + d.DialogText.text);
    var o = OverPage.Instance;
    if (o.gameObject.activeSelf) now.Add((o.PassPage.activeSelf ? "[pass] " : "[fail] ") + o.TimeText.text);
    foreach (var s in now) if (!shown.Contains(s)) { Console.WriteLine(s); since = 0; }
    shown = now;
}
