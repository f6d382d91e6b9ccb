using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Records the log lines of a test, from the scene reset on.
/// </summary>
public sealed class GameLog : IDisposable
{
    public readonly List<string> Lines = new List<string>();

    public GameLog(int seed = 1)
    {
        EngineHost.ResetScene();
        UnityEngine.Random.InitState(seed);
        Application.logMessageReceived += Add;
    }

    void Add(string condition, string stackTrace, LogType type) => Lines.Add(condition);

    public bool Won => Lines.Contains("Game over: won");

    public bool Lost => Lines.Contains("Game over: lost");

    /// <summary>
    /// How many children of a scene object are active.
    /// </summary>
    public static int Active(string name) => Scene.Find(name).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>
    /// The first active child of an object: what a sequence shows.
    /// </summary>
    public static Transform Shown(Transform t) => t.Cast<Transform>().First(c => c.gameObject.activeSelf);

    public static Transform Shown(string path) => Shown(Scene.Find(path).transform);

    /// <summary>
    /// The lives the scene's LifeHUD still shows.
    /// </summary>
    public int Lives => Active("Lives");

    public void Dispose() => Application.logMessageReceived -= Add;
}
