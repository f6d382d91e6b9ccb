/*
 * Plays the addition game: the two fish counts are summed, and three answers show numbers made of
 * tens and units digits. Shown reads 10 when a Tens child exists, plus the Units sequence's
 * current index; for example, Tens present with index 0 reads 10, and no Tens with index 7 reads
 * 7.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SealMathTests
{
    // The number a pair of digits shows: tens appear only for 10.
    static int Shown(string name) => (Scene.Find(name + "/Tens") != null ? 10 : 0)
        + (int)Scene.Find(name + "/Units").GetComponent<ObjectSequence>().CurrentChildIndex;

    static int Sum => GameLog.Active("LeftFish") + GameLog.Active("RightFish");

    /// <summary>
    /// Single throws unless exactly one answer equals the sum.
    /// </summary>
    static string Right() => "Answer" + Enumerable.Range(0, 3).Single(i => Shown("Answer" + i) == Sum);

    /// <summary>
    /// ElementAt(k) picks the k-th wrong answer in index order.
    /// </summary>
    static string Wrong(int k) => "Answer" + Enumerable.Range(0, 3).Where(i => Shown("Answer" + i) != Sum).ElementAt(k);

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            SealMathScene.Build();
            EngineHost.Frame();
            for (int round = 0; round < 5; round++)
            {
                // The sum is read before the click, because the next round shows new fish. Two
                // seconds later, slot Up + round shows it.
                int sum = Sum;
                Assert.False(log.Won);
                Scene.Click(Right());
                EngineHost.Advance(2);
                Assert.Equal(sum, Shown("Up" + round));
            }
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongAnswersCostOneLifeEachAndTheLastLifeEndsTheGame()
    {
        using (GameLog log = new GameLog())
        {
            SealMathScene.Build();
            EngineHost.Frame();
            Scene.Click(Wrong(0));
            Assert.Equal(2, log.Lives);
            // The same wrong answer again costs nothing; the other wrong one costs a life.
            Scene.Click(Wrong(0));
            Assert.Equal(2, log.Lives);
            Scene.Click(Wrong(1));
            Assert.Equal(1, log.Lives);
            Scene.Click(Right());
            EngineHost.Advance(2);
            Assert.False(log.Lost);
            Scene.Click(Wrong(0));
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
