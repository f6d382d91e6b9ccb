using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAnimalsFromExtinctionTests
{
    // The place whose shown animal has a name starting so: an endangered one or a common one.
    static string Place(string kind) => Object.FindObjectsOfType<Transform>().First(t => t.name.StartsWith(kind)).parent.name;

    [Fact]
    public void PlayerSavesAnEndangeredAnimalEachRoundAndWins()
    {
        using (GameLog log = new GameLog())
        {
            SaveAnimalsFromExtinctionScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 6; round++)
            {
                Assert.False(log.Won);
                Scene.Click(Place("Endangered"));
                // Stars, then the fade in, hold and out that brings the next round.
                EngineHost.Advance(2.5f);
            }
            Assert.Equal(6, log.Lines.Count(l => l == "Good!"));
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void CommonAnimalCostsOneLifeOnceARoundAndTheLastEndsTheGame()
    {
        using (GameLog log = new GameLog())
        {
            SaveAnimalsFromExtinctionScene.Build();
            EngineHost.Frame();
            for (int lives = 2; lives >= 0; lives--)
            {
                string common = Place("Common");
                Scene.Click(common);
                Assert.Equal(lives, log.Lives);
                if (lives > 0)
                {
                    // The same common animal again costs nothing; the good one moves on to the next round.
                    Scene.Click(common);
                    Assert.Equal(lives, log.Lives);
                    Scene.Click(Place("Endangered"));
                    EngineHost.Advance(2.5f);
                }
            }
            Assert.True(log.Lost);
        }
    }
}
