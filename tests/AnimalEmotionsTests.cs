/*
 * Plays the animal-emotions scene through GameLog, which resets the scene, seeds Random with 1 and
 * collects the log. Emotions reads the face shown to pick the matching or non-matching buttons.
 * One test answers right for three rounds and expects the win line. The other checks that wrong
 * clicks cost lives and that a repeated click on the same wrong button costs nothing. It also
 * checks that a wrong button's material is swapped and then restored by the next round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimalEmotionsTests
{
    static readonly string[] emotions = { "Happy", "Sad", "Angry" };

    // The emotion button that matches the face shown, or the others.
    static string[] Emotions(bool right)
    {
        string character = GameLog.Shown("Characters(Clone)").name;
        // The shown face is a child named after the character plus the emotion, so cutting the
        // character's name off leaves the emotion: a child "XHappy" under "X" gives "Happy".
        string face = GameLog.Shown("Characters(Clone)/" + character).name.Substring(character.Length);
        return emotions.Where(e => (e == face) == right).ToArray();
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            AnimalEmotionsScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 3; round++)
            {
                Assert.False(log.Won);
                Assert.All(emotions, e => Assert.Equal(1, Scene.Find(e).GetComponent<SpriteRenderer>().color.a));
                Scene.Click(Emotions(true)[0]);
                EngineHost.Advance(4);
            }
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongEmotionsCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            AnimalEmotions game = AnimalEmotionsScene.Build();
            EngineHost.Frame();
            string wrong = Emotions(false)[0];
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Assert.Same(game._matMaterial, Scene.Find(wrong).GetComponent<SpriteRenderer>().material);
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(Emotions(true)[0]);
            EngineHost.Advance(4);
            Assert.Same(game._defaultMaterial, Scene.Find(wrong).GetComponent<SpriteRenderer>().material);
            string[] wrongs = Emotions(false);
            Scene.Click(wrongs[0]);
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            Scene.Click(wrongs[1]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
