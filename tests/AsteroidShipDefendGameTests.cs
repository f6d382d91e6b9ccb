/*
 * Plays the asteroid defence scene: each round the asteroids drawing a line to the ship are
 * clicked away, then the answer button showing first term minus second term is clicked. The win
 * test needs five such rounds with all three lives left. The other test checks that a wrong
 * asteroid and each new wrong answer cost one life, and that repeated clicks on the same one cost
 * nothing. It also checks that the third loss ends the game.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class AsteroidShipDefendGameTests
{
    // The asteroids that show a line to the ship, or the others.
    static GameObject[] Asteroids(bool aimed) => Object.FindObjectsOfType<Asteroid>()
        .Where(a => (a.GetComponent<SpriteRenderer>().size.x > 0) == aimed).Select(a => a.gameObject).ToArray();

    /// <summary>
    /// Reads the number a sequence shows from the name of its current child, so a child named "7"
    /// gives 7.
    /// </summary>
    static int Shown(Transform t) => int.Parse(t.GetComponent<ObjectSequence>().CurrentChild.name);

    // The answer buttons that show first term - second term, or the others.
    static GameObject[] Answers(bool right)
    {
        int result = Shown(Scene.Find("Calc/First").transform) - Shown(Scene.Find("Calc/Second").transform);
        return Scene.Find("Answers").transform.Cast<Transform>().Where(t => (Shown(t) == result) == right).Select(t => t.gameObject).ToArray();
    }

    static void DestroyTargets()
    {
        // Asteroids is evaluated once into an array, so objects destroyed during the loop are not
        // looked up again; each one gets a second to go.
        foreach (GameObject asteroid in Asteroids(true))
        {
            EngineHost.Click(asteroid);
            EngineHost.Advance(1);
        }
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            AsteroidShipDefendGameScene.Build();
            EngineHost.Frame(2);
            for (int round = 0; round < 5; round++)
            {
                Assert.False(log.Won);
                DestroyTargets();
                EngineHost.Click(Answers(true)[0]);
                EngineHost.Advance(4);
            }
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongAsteroidsAndAnswersCostOneLifeEachAndTheLastLifeEndsTheGame()
    {
        using (GameLog log = new GameLog())
        {
            AsteroidShipDefendGameScene.Build();
            EngineHost.Frame(2);
            GameObject wrong = Asteroids(false)[0];
            EngineHost.Click(wrong);
            Assert.Equal(2, log.Lives);
            EngineHost.Click(wrong);
            Assert.Equal(2, log.Lives);
            DestroyTargets();
            GameObject[] wrongs = Answers(false);
            EngineHost.Click(wrongs[0]);
            Assert.Equal(1, log.Lives);
            EngineHost.Click(wrongs[0]);
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            EngineHost.Click(wrongs[1]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
