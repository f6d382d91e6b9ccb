/*
 * Plays the house-colour scene: two colours are shown, and their mix is worked out from which
 * primary colour is missing. The answer among five buttons that shows that mix is clicked. The win
 * test runs six rounds for two seeds and expects all three lives kept. The other test checks that
 * each new wrong answer costs one life, a repeated one costs nothing, and the last life ends the
 * game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalHouseColorTests
{
    /// <summary>
    /// Single fails the test unless exactly one child of the object is active.
    /// </summary>
    static string Shown(string name) =>
        Scene.Find(name).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;

    // The mix of the two colours shown: the primary colour left out names it.
    static string Mix()
    {
        string[] mixed = { Shown("FirstColour"), Shown("SecondColour") };
        // For example, rosu and galben shown gives portocaliu; without rosu the mix is verde, and
        // without galben it is mov.
        return !mixed.Contains("rosu") ? "verde" : !mixed.Contains("galben") ? "mov" : "portocaliu";
    }

    static string Right() => "Answer" + Enumerable.Range(0, 5).Single(i => Shown("Answer" + i) == Mix());

    static string Wrong(int k) => "Answer" + Enumerable.Range(0, 5).Where(i => Shown("Answer" + i) != Mix()).ElementAt(k);

    // Seed 19 leaves only the two entries of one colour for the last two rounds.
    [Theory]
    [InlineData(1)]
    [InlineData(19)]
    public void PlayerWinsTheWholeGame(int seed)
    {
        using (GameLog log = new GameLog(seed))
        {
            AnimalHouseColorScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 6; round++)
            {
                string mix = Mix();
                Assert.False(log.Won);
                EngineHost.Advance(.6f);
                Scene.Click(Right());
                EngineHost.Advance(1.2f);
                Assert.Equal(mix, Shown("House"));
                EngineHost.Advance(.5f);
            }
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongAnswersCostOneLifeEachAndTheLastLifeEndsTheGame()
    {
        using (GameLog log = new GameLog())
        {
            AnimalHouseColorScene.Build();
            EngineHost.Frame();
            EngineHost.Advance(.6f);
            string wrong = Wrong(0);
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(Wrong(1));
            Assert.Equal(1, log.Lives);
            Scene.Click(Right());
            EngineHost.Advance(2.2f);
            Assert.False(log.Lost);
            Scene.Click(Wrong(0));
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
