/*
 * Plays the letter game: each round pictures an item, and three blue buttons show letters. Blue
 * picks the buttons that do or do not show the item's first letter, by comparing the first
 * character of the shown item's name with each button's shown letter child.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PiramidaTests
{
    // The blue buttons that show the first letter of the pictured item, or the others.
    static string[] Blue(bool right)
    {
        string letter = GameLog.Shown("Item").name.Substring(0, 1);
        // For an item named "apple", the letter is "a", and every button whose shown letter is
        // named "a" counts as right.
        return Enumerable.Range(0, 3).Where(i => (GameLog.Shown("Blue" + i + "/BlueLetter").name == letter) == right).Select(i => "Blue" + i).ToArray();
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            PiramidaScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 3; round++)
            {
                Assert.False(log.Won);
                Scene.Click(Blue(true)[0]);
                // One second lets the next round come up before the next click.
                EngineHost.Advance(1);
            }
            Assert.Equal(3, Enumerable.Range(0, 3).Count(i => GameLog.Active("Red" + i) == 1));
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongLettersCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            PiramidaScene.Build();
            EngineHost.Frame();
            string wrong = Blue(false)[0];
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            // The same wrong button again costs nothing.
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(Blue(true)[0]);
            EngineHost.Advance(1);
            // Wrong buttons are read again for the new round; two different ones take the last two
            // lives.
            string[] wrongs = Blue(false);
            Scene.Click(wrongs[0]);
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            Scene.Click(wrongs[1]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
