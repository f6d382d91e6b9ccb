using System;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class PipeGameMainTests
{
    // A tile's turn in whole degrees; the scene lays every tile out solved at 0.
    static int Angle(string tile) => (int)Math.Round(Scene.Find(tile).transform.eulerAngles.z) % 360;

    // Builds the scene and waits until the first level has started (scrambled its tiles).
    static void Start()
    {
        PipeGameMainScene.Build();
        EngineHost.Frame(3);
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            Start();
            for (int level = 0; level < 2; level++)
            {
                Assert.False(log.Won);
                // Turn the good route's tiles until its line is drawn (a straight is solved at 180 too).
                foreach (string tile in new[] { "Good0", "Good1" })
                {
                    while (Angle(tile) != 0 && Scene.Find("Line1") == null)
                    {
                        Scene.Click(tile);
                    }
                }
                // The line takes its drawer's sorting layer.
                Assert.Equal("foreground4", Scene.Find("Line1").GetComponent<LineRenderer>().sortingLayerName);
                EngineHost.Advance(5);
            }
            Assert.Equal("BrightCity", Scene.Find("City").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void ConnectingTheBadRouteCostsLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            Start();
            while (log.Lives == 3)
            {
                Scene.Click(Angle("Bad0") != 0 ? "Bad0" : "Bad1");
            }
            Assert.Equal(2, log.Lives);
            // Another tile turned checks the routes again: the bad one, still connected, costs nothing more.
            Scene.Click("Good0");
            Assert.Equal(2, log.Lives);
            // A whole turn of the bad end tile breaks the bad route and connects it again.
            for (int i = 0; i < 4; i++)
            {
                Scene.Click("Bad1");
            }
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            // So do two quarter turns of its first tile.
            Scene.Click("Bad0");
            Scene.Click("Bad0");
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }

    [Fact]
    public void ARouteThatEndsInAWallIsIncomplete()
    {
        using (GameLog log = new GameLog())
        {
            Start();
            PipeGameLevel good = Scene.Find("Good").GetComponent<PipeGameLevel>();
            Scene.Find("Good0").transform.set2DRotation(0);
            Scene.Find("Good1").transform.set2DRotation(0);
            good.CheckPath();
            Assert.True(good.pathIsComplete);
            // A pair of openings ahead of the one the start station touches, as on a cross piece.
            Pipe pipe = Scene.Find("Good0").GetComponent<PipeElement>().activePipe;
            BoxCollider2D middle = pipe.gameObject.AddComponent<BoxCollider2D>();
            middle.size = new Vector2(.1f, .1f);
            pipe.colliders = new[] { new Pipe.ColliderPair { col1 = middle, col2 = middle }, pipe.colliders[0] };
            good.CheckPath();
            Assert.True(good.pathIsComplete);
            // Good0 now points into the side of Good1, which has no opening there.
            Scene.Find("Good1").transform.set2DRotation(90);
            good.CheckPath();
            Assert.False(good.pathIsComplete);
            Assert.Equal("Path terminates wrong:Good0", log.Lines[^1]);
        }
    }
}
