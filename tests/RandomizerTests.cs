/*
 * Checks Randomizer, which draws integers from an inclusive range with no repeat until a round is
 * used up. Each test seeds Unity's Random first, and Draw takes count values in a row through
 * getRandom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

public class RandomizerTests
{
    static int[] Draw(Randomizer r, int count) => Enumerable.Range(0, count).Select(i => r.getRandom()).ToArray();

    [Fact]
    public void NoRepeatInARound()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        Randomizer r = new Randomizer(3, 7);
        // The range 3..7 holds five numbers, so five draws, once sorted, give each of them once.
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Draw(r, 5).OrderBy(n => n));
        Assert.False(r.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void AutoResetRefillsOtherwiseExhaustionThrows()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        // With true as the third argument the pool refills: five draws from the two numbers 0..1
        // stay in range. Without it, the third draw throws.
        Randomizer auto = new Randomizer(0, 1, true);
        Assert.All(Draw(auto, 5), n => Assert.InRange(n, 0, 1));
        Randomizer once = new Randomizer(0, 1);
        Draw(once, 2);
        Assert.Throws<InvalidOperationException>(() => once.getRandom());
    }

    [Fact]
    public void AddBlockIsSkippedAndLastBlockFollowsDrawsAndBlocks()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        Randomizer r = new Randomizer(0, 2);
        // A blocked 1 is never drawn from 0..2, and the last block follows each draw afterward, so
        // after two draws it equals the second one.
        r.randomRule.addBlock(1);
        Assert.Equal(1, r.randomRule.getLastBlock());
        int[] drawn = Draw(r, 2);
        Assert.Equal(new[] { 0, 2 }, drawn.OrderBy(n => n));
        Assert.Equal(drawn[1], r.randomRule.getLastBlock());
        // Reset makes numbers available again.
        r.randomRule.Reset();
        Assert.True(r.randomRule.hasNumbersLeft());
    }

    [Fact]
    public void CollectionGivesItsIndexes()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        // A three-item list gives its indexes 0..2.
        Assert.Equal(new[] { 0, 1, 2 }, Draw(new Randomizer(new List<string> { "a", "b", "c" }), 3).OrderBy(n => n));
    }
}
