using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RocketEvadesRocksTests
{
    static float ShipY => Scene.Find("Ship").transform.position.y;

    // Holds a key (or the mouse at a world point) for some seconds, as a player does.
    static void Hold(KeyCode key, float seconds, Vector3? mouse = null)
    {
        if (mouse.HasValue)
        {
            EngineHost.SetMouse(mouse.Value);
        }
        EngineHost.SetMouseButton(0, mouse.HasValue);
        EngineHost.SetKey(key, true);
        EngineHost.Advance(seconds);
        EngineHost.SetKey(key, false);
        EngineHost.SetMouseButton(0, false);
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            RocketEvadesRocksScene.Build();
            EngineHost.Frame();
            float lane = 0;
            while (!log.Won && !log.Lost)
            {
                // The next rock coming at the ship; if it is in the ship's lane, steer to the nearest other one.
                Transform rock = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Rock" && t.position.x > -7.5f)
                    .OrderBy(t => t.position.x).FirstOrDefault();
                if (rock != null && rock.position.x < 4 && Math.Abs(rock.position.y - lane) < 1)
                {
                    lane = new[] { -2f, 0, 2 }.Where(y => Math.Abs(y - rock.position.y) > 1).OrderBy(y => Math.Abs(y - ShipY)).First();
                }
                Hold(ShipY < lane - .15f ? KeyCode.UpArrow : ShipY > lane + .15f ? KeyCode.DownArrow : KeyCode.None, EngineHost.FrameTime);
            }
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void HitsCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            // The ship stays in the middle lane; the rocks spawned there at 6, 9 and 24 s (seed 1) hit it
            // 3.7 s later, and a life goes when the explosion ends, 1 s after a hit.
            RocketEvadesRocksScene.Build();
            EngineHost.Advance(14);
            Assert.Equal(2, log.Lines.Count(l => l == "Bad!"));
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            EngineHost.Advance(16);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
            EngineHost.Advance(5);
            Assert.False(log.Won);
        }
    }

    [Fact]
    public void UpKeyOrMouseAboveZeroMovesTheShipUpToItsMaximum()
    {
        using (GameLog log = new GameLog())
        {
            RocketEvadesRocksScene.Build();
            EngineHost.Frame();
            Hold(KeyCode.UpArrow, 1);
            Assert.Equal(1, ShipY, 1);
            Hold(KeyCode.None, .5f, new Vector3(0, .5f, 0));
            Assert.Equal(1.5f, ShipY, 1);
            Hold(KeyCode.None, 1, new Vector3(0, 3, 0));
            Assert.Equal(2, ShipY);
        }
    }
}
