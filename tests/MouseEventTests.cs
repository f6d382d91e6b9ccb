/*
 * Drives mouse input through the engine host against boxes that each carry a 2D collider and a
 * MouseEventSystem, and checks the order of the events every box reports. All handlers append to
 * one shared log, so each assertion compares the whole sequence across objects. Each test resets
 * the scene and seeds Random first.
 */
using System.Collections.Generic;
using EduUtils.Events;
using UnityEngine;
using Xunit;

public class MouseEventTests
{
    readonly List<string> _log = new List<string>();

    /// <summary>
    /// Places a named box at x. A sprite renderer with the given sorting layer and order is added
    /// only when a layer is given, so a box with no layer has no renderer.
    /// </summary>
    GameObject Box(string name, float x, string layer = null, int order = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, 0, 0);
        if (layer != null)
        {
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = layer;
            sr.sortingOrder = order;
        }
        g.AddComponent<BoxCollider2D>();
        // Each event logs the target's name and the event type, for example "a CLICK".
        g.AddComponent<MouseEventSystem>().MouseEvent += (t, type) => _log.Add(t.name + " " + type);
        return g;
    }

    /// <summary>
    /// Sets mouse button 0 and then runs one frame, so that frame's update sees the press or
    /// release.
    /// </summary>
    static void Button(bool down)
    {
        EngineHost.SetMouseButton(0, down);
        EngineHost.Frame();
    }

    [Fact]
    public void PressAndReleaseSendsDownEventsThenClickOnlyOnTheSameObject()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        GameObject a = Box("a", 0), b = Box("b", 3);
        EngineHost.SetMouse(a);
        Button(true);
        Button(false);
        Assert.Equal(new[] { "a FIRST_DOWN", "a MOUSE_DOWN", "a PRESS", "a MOUSE_UP", "a CLICK" }, _log);

        // Press on a, move to b and release there: b gets only MOUSE_UP, and no CLICK is logged
        // because press and release hit different objects.
        _log.Clear();
        Button(true);
        EngineHost.SetMouse(b);
        Button(false);
        Assert.Equal(new[] { "a FIRST_DOWN", "a MOUSE_DOWN", "a PRESS", "b MOUSE_UP" }, _log);
    }

    [Fact]
    public void TopmostObjectGetsTheEvents()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        // Four boxes overlap at x = 0. Only fg9 (layer foreground9, order 0) should get events,
        // ahead of its order -1 sibling, the layer5 box and the box with no renderer.
        Box("plain", 0);
        Box("layer5", 0, "layer5", 10);
        GameObject top = Box("fg9", 0, "foreground9", 0);
        Box("fg9low", 0, "foreground9", -1);
        EngineHost.Click(top);
        Assert.Equal(new[] { "fg9 FIRST_DOWN", "fg9 MOUSE_DOWN", "fg9 PRESS", "fg9 MOUSE_UP", "fg9 CLICK" }, _log);
    }

    [Fact]
    public void EnterOverAndExitOnlyWhileMoveEventsAreCaptured()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        GameObject a = Box("a", 0);
        // Hovering over the box and then leaving it logs nothing while move capture is off.
        EngineHost.SetMouse(a);
        EngineHost.Frame();
        EngineHost.SetMouse(new Vector3(3, 0, 0));
        EngineHost.Frame();
        Assert.Empty(_log);

        // With capture on, three frames over a give one ENTER and a single OVER, and moving away
        // gives EXIT.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        EngineHost.SetMouse(a);
        EngineHost.Frame(3);
        EngineHost.SetMouse(new Vector3(3, 0, 0));
        EngineHost.Frame();
        Assert.Equal(new[] { "a ENTER", "a OVER", "a EXIT" }, _log);
    }
}
