using System.Linq;
using UnityEngine;
using Xunit;

public class NumbersClickSixTimesTests
{
    // The number asked: how many circles are lit (their "Off" child hidden) once the beeps are over.
    static int Asked()
    {
        EngineHost.Advance(1.2f);
        return Scene.Find("Circles").GetComponentsInChildren<Transform>(true).Count(t => t.name == "Off" && !t.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            NumbersClickSixTimesScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 6; round++)
            {
                int asked = Asked();
                Scene.Click("Answer" + asked);
                // The stars play, and the next round starts when they are done.
                EngineHost.Advance(1);
                // The slot shows the number.
                Assert.NotNull(Scene.Find("Show/SlotNumber" + round + "/" + asked));
            }
            Assert.True(log.Won);
            Assert.Equal(3, log.Lives);
        }
    }

    [Fact]
    public void WrongAnswersCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            NumbersClickSixTimesScene.Build();
            EngineHost.Frame();
            int asked = Asked();
            int[] wrong = Enumerable.Range(1, 5).Where(n => n != asked).ToArray();
            Scene.Click("Answer" + wrong[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click("Answer" + wrong[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click("Answer" + wrong[1]);
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            Scene.Click("Answer" + wrong[2]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
