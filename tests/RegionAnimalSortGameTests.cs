using System.Linq;
using UnityEngine;
using Xunit;

public class RegionAnimalSortGameTests
{
    // The shape that holds the animal still sitting in the frame.
    static GameObject Right() => Object.FindObjectsOfType<SpriteRenderer>()
        .First(s => s.transform.parent != null && s.transform.position == Scene.Find("Frame").transform.position).transform.parent.gameObject;

    // The shape the other shape sequence i shows.
    static GameObject Wrong(int i) => GameLog.Shown("Other" + i).gameObject;

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            RegionAnimalSortGameScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 2; round++)
            {
                Assert.False(log.Won);
                // Shapes can be clicked once the animal's name has been said.
                EngineHost.Advance(1.1f);
                GameObject shape = Right();
                Assert.DoesNotContain(shape.name.Split('(', '_')[0], new[] { Wrong(0), Wrong(1) }.Select(w => w.name.Split('_')[0]));
                EngineHost.Click(shape);
                EngineHost.Advance(2);
                Assert.Equal(Vector3.zero, shape.transform.GetChild(0).localPosition);
            }
            Assert.True(log.Won);
            Assert.Equal(3, log.Lives);
        }
    }

    [Fact]
    public void WrongShapesCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            RegionAnimalSortGameScene.Build();
            EngineHost.Frame();
            EngineHost.Advance(1.1f);
            GameObject wrong = Wrong(0);
            EngineHost.Click(wrong);
            Assert.Equal(2, log.Lives);
            EngineHost.Click(wrong);
            Assert.Equal(2, log.Lives);
            // A re-listen that ends after the right shape is clicked lets no click in before the next round.
            Scene.Click("ReListen");
            EngineHost.Advance(.5f);
            EngineHost.Click(Right());
            EngineHost.Advance(.6f);
            EngineHost.Click(Wrong(1));
            Assert.Equal(2, log.Lives);
            EngineHost.Advance(2.5f);
            EngineHost.Click(Wrong(0));
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            EngineHost.Click(Wrong(1));
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
