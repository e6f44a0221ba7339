// Starts the game on the engine stand-in: the splash goes to Home; each line of standard input is a key name
// (as Unity's KeyCode: Return, Escape, Space, LeftArrow, Tab, H, ...) pressed for one frame.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

EngineHost.Echo = true;
GameBuilder.Start(AppContext.BaseDirectory);
SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name);
Console.WriteLine("[scene] " + SceneManager.GetActiveScene().name);
EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "Home" && !Game.LoadState);
string line;
while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    if (!Enum.TryParse(line.Trim(), true, out KeyCode key)) { Console.WriteLine("[input] unknown key " + line.Trim()); continue; }
    Console.WriteLine("[input] " + key);
    EngineHost.Press(key);
    EngineHost.Run(0.5f);
}
if (!EngineHost.QuitRequested) EngineHost.Run(1f);
Console.WriteLine(EngineHost.QuitRequested ? "[quit]" : "[end of input]");
