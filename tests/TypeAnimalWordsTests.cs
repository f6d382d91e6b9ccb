/*
 * Spells the current animal word by clicking one key per letter, reading the word from the Animal
 * ObjectSequence's current child. It checks a three-word win with nine "Good!" lines, and that
 * wrong letters cost lives, one per distinct letter, until the game is lost.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class TypeAnimalWordsTests
{
    /// <summary>
    /// The word is the name of the sequence's current child; its letters are uppercased to form the
    /// key names.
    /// </summary>
    static string Word() => Scene.Find("Animal").GetComponent<ObjectSequence>().CurrentChild.name;

    [Fact]
    public void PlayerSpellsEveryAnimalAndWins()
    {
        using (GameLog log = new GameLog())
        {
            TypeAnimalWordsScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 3; round++)
            {
                Assert.False(log.Won);
                foreach (char letter in Word())
                {
                    Scene.Click("Key" + char.ToUpper(letter));
                }
                // 2 s lets the next animal be shown before Word is read again.
                EngineHost.Advance(2);
            }
            Assert.Equal(9, log.Lines.Count(l => l == "Good!"));
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongLetterCostsALifeOnceAndTheLastLifeLosesTheGame()
    {
        using (GameLog log = new GameLog())
        {
            TypeAnimalWordsScene.Build();
            EngineHost.Frame();
            // Except drops the word's letters and any duplicates, leaving the distinct pool
            // letters absent from the word, in pool order; at least three are needed.
            char[] wrong = "urslpca".Except(Word()).ToArray();
            Scene.Click("Key" + char.ToUpper(wrong[0]));
            Assert.Equal(2, log.Lives);
            // Clicking the same wrong key again costs no further life.
            Scene.Click("Key" + char.ToUpper(wrong[0]));
            Assert.Equal(2, log.Lives);
            Scene.Click("Key" + char.ToUpper(wrong[1]));
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            Scene.Click("Key" + char.ToUpper(wrong[2]));
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
