/*
 * Drives the syllable sorting scene by clicking boxes. In the win path, each asked word goes to
 * the box matching its syllable count and must land in that box's next free slot. In the lose
 * path, wrong boxes cost lives.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SyllableWordSortTests
{
    // The syllable count of the asked word: its text group is "Syllables" + count, and box "Box" + count takes it.
    static int Count() => int.Parse(GameLog.Shown("Picture/Texts").name.Substring(9));

    /// <summary>
    /// Gives the two box names other than the right one, from Box1 to Box3 in order; a count of 2
    /// gives Box1 and Box3.
    /// </summary>
    static string[] Wrong() => Enumerable.Range(1, 3).Where(n => n != Count()).Select(n => "Box" + n).ToArray();

    [Fact]
    public void PlayerSortsEveryWordAndWins()
    {
        using (GameLog log = new GameLog())
        {
            SyllableWordSortScene.Build();
            EngineHost.Frame();
            // Indexed by box number 1 to 3, with index 0 unused; it counts the filled slots of
            // each box, so a box takes Slot0 first, then Slot1.
            int[] filled = new int[4];
            for (int round = 0; round < 6; round++)
            {
                Assert.False(log.Won);
                int n = Count();
                string word = GameLog.Shown("Picture/Texts/Syllables" + n).name;
                // The text group and the image group for the same count must show the same word.
                Assert.Equal(word, GameLog.Shown("Picture/Images/Syllables" + n).name);
                Scene.Click("Box" + n);
                // 1.5 s lets the word settle into its slot and the next word be asked before Count
                // is read again.
                EngineHost.Advance(1.5f);
                Assert.NotNull(Scene.Find($"Box{n}/Slot{filled[n]++}/Syllables{n}/{word}"));
            }
            // Six rounds put two words into each of the three boxes.
            Assert.Equal(new[] { 0, 2, 2, 2 }, filled);
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongBoxCostsALifeOnceAndTheLastLifeLosesTheGame()
    {
        using (GameLog log = new GameLog())
        {
            SyllableWordSortScene.Build();
            EngineHost.Frame();
            string[] wrong = Wrong();
            Scene.Click(wrong[0]);
            Assert.Equal(2, log.Lives);
            // Clicking the same wrong box again costs no further life.
            Scene.Click(wrong[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrong[1]);
            Assert.Equal(1, log.Lives);
            // A right answer in between neither restores lives nor ends the game; Wrong is then
            // recomputed because the asked word has changed.
            Scene.Click("Box" + Count());
            EngineHost.Advance(1.5f);
            Assert.False(log.Lost);
            Scene.Click(Wrong()[0]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
