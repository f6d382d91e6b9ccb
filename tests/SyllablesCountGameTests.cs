using System.Linq;
using UnityEngine;
using Xunit;

public class SyllablesCountGameTests
{
    // The syllables of the shown word, from its index in the word sequence: 0-6 one, 7-22 two, 23-39 three, later four.
    static int Syllables()
    {
        int i = GameLog.Shown("Words(Clone)").GetSiblingIndex();
        return i <= 6 ? 1 : i <= 22 ? 2 : i <= 39 ? 3 : 4;
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            SyllablesCountGameScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 3; round++)
            {
                Assert.False(log.Won);
                int count = Syllables();
                Scene.Click("Answer" + count);
                // The lines of the count fade in, then the stars play and the next word is asked.
                EngineHost.Advance(.4f);
                Assert.Equal(1, Scene.Find("SyllableLines/Lines" + count).GetComponent<SpriteRenderer>().color.a, 2);
                EngineHost.Advance(.6f);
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
            SyllablesCountGameScene.Build();
            EngineHost.Frame();
            int[] wrong = Enumerable.Range(1, 4).Where(n => n != Syllables()).ToArray();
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
