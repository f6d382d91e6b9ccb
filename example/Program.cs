// The host's part of Unity: builds the scene of the game NAME in code (the class NAME + "Scene"),
// starts it and plays it frame by frame on commands read from standard input, one a line.
using System;
using UnityEngine;

Type scene = args.Length == 1 ? Type.GetType(args[0] + "Scene") : null;
if (scene == null)
{
    Console.WriteLine("Usage: dotnet run --project example -- NAME (a mini-game class name, Book or Effects)");
    return 1;
}
EngineHost.ResetScene();
scene.GetMethod("Build").Invoke(null, null);
bool started = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "seed" && words.Length == 2)
    {
        UnityEngine.Random.InitState(int.Parse(words[1]));
        continue;
    }
    if (!started)
    {
        // The scene starts on its first frame, after any seed given before it.
        started = true;
        EngineHost.Frame();
    }
    GameObject target = words.Length > 1 ? Scene.Find(words[1]) : null;
    if (words.Length > 1 && words[0] != "wait" && words[0] != "key" && target == null)
    {
        Console.WriteLine("No active object " + words[1]);
        continue;
    }
    switch (words[0])
    {
        case "show":
            Scene.Show();
            break;
        case "click":
            EngineHost.Click(target);
            break;
        case "hover":
            EngineHost.SetMouse(target);
            EngineHost.Frame();
            break;
        case "hold" when words.Length == 3:
            EngineHost.SetMouse(target);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Advance(float.Parse(words[2]));
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
            break;
        case "key" when words.Length == 3:
            KeyCode key = Enum.Parse<KeyCode>(words[1], true);
            EngineHost.SetKey(key, true);
            EngineHost.Advance(float.Parse(words[2]));
            EngineHost.SetKey(key, false);
            break;
        case "wait" when words.Length == 2:
            EngineHost.Advance(float.Parse(words[1]));
            break;
        default:
            Console.WriteLine("Commands: show, click OBJECT, hover OBJECT, hold OBJECT SECONDS, key KEY SECONDS, wait SECONDS, seed N");
            break;
    }
}
return 0;
