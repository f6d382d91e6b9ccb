/*
 * Plays the planet choice game: the shown set names the asked planet as "Ask" plus its name, and
 * its Left and Right sides show a planet each. Planet returns the side matching the set's name, or
 * the one that does not, and Single throws unless exactly one side fits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlanetChooserTests
{
    // The asked planet is named by the shown set; the other is the planet the set shows beside it.
    static string Planet(bool right)
    {
        string set = GameLog.Shown("Sets").name;
        // With set "AskMars", the side showing "Mars" is right and the other side is wrong.
        return new[] { "Left", "Right" }.Select(s => GameLog.Shown("Sets/" + set + "/" + s).name).Single(p => (set == "Ask" + p) == right);
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            PlanetChooserScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 6; round++)
            {
                Assert.False(log.Won);
                Scene.Click(Planet(true));
                EngineHost.Advance(2);
            }
            // Each right answer logs "Good!" once.
            Assert.Equal(6, log.Lines.Count(l => l == "Good!"));
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongPlanetsCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            PlanetChooserScene.Build();
            EngineHost.Frame();
            string wrong = Planet(false);
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            // Each pass answers the round right and then picks wrong once, so lives go from 2 to 1
            // and then to 0, ending the game.
            for (int lives = 1; lives >= 0; lives--)
            {
                Scene.Click(Planet(true));
                EngineHost.Advance(2);
                Assert.False(log.Lost);
                Scene.Click(Planet(false));
                Assert.Equal(lives, log.Lives);
            }
            Assert.True(log.Lost);
        }
    }
}
