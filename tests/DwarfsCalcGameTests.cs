/*
 * Plays the dwarfs sum scene, reading each CalcBox's digits and operator to tell whether its sum
 * holds. It then clicks the box that holds or the one that does not. One test wins three rounds
 * with three different pictures. One plays four rounds with seed 2 and checks the order of the
 * first three pictures. One spends the three lives on wrong boxes, where a repeated click on the
 * same box costs nothing.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class DwarfsCalcGameTests
{
    /// <summary>
    /// A digit sequence's current child index is the digit it shows.
    /// </summary>
    static int Digit(ObjectSequence s) => (int)s.CurrentChildIndex;

    // Whether a box's sum holds, read from its digits and operator (tens show only from 10).
    static bool Holds(CalcBox b)
    {
        ObjectSequence[] n = b._answerTerm.numbers;
        int answer = (n[0].gameObject.activeSelf ? 10 * Digit(n[0]) : 0) + Digit(n[1]);
        // Operator index 0 means addition, anything else subtraction: first 3, second 4, operator
        // 0, and an inactive tens digit with units 7 give 3 + 4 = 7, so the box holds.
        return (Digit(b._operator) == 0 ? Digit(b._firstTerm) + Digit(b._secondTerm) : Digit(b._firstTerm) - Digit(b._secondTerm)) == answer;
    }

    /// <summary>
    /// Single fails the test unless exactly one box matches, so the scene must have exactly one box
    /// that holds and, for Box(false), exactly one that does not.
    /// </summary>
    static GameObject Box(bool right) => Object.FindObjectsOfType<CalcBox>().Single(b => Holds(b) == right).gameObject;

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            DwarfsCalcGameScene.Build();
            EngineHost.Frame();
            HashSet<string> pictures = new HashSet<string>();
            for (int round = 0; round < 3; round++)
            {
                // The answers wait for the question's voice.
                EngineHost.Advance(2);
                Assert.False(log.Won);
                pictures.Add(Scene.Find("Picture(Clone)").GetComponent<ObjectSequence>().CurrentChild.name);
                EngineHost.Click(Box(true));
            }
            EngineHost.Advance(1);
            Assert.Equal(3, pictures.Count);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void AStoryRepeatsOnlyWhenNoOtherIsLeftAndAllAreAskedAgainOnceUsed()
    {
        using (GameLog log = new GameLog(2))
        {
            // Two definitions of one story, one of another, and a round more than definitions.
            DwarfsCalcGame game = DwarfsCalcGameScene.Build();
            game._dwarfsCalcDefinitions[1].storyID = game._dwarfsCalcDefinitions[0].storyID;
            game.toAsk = 4;
            EngineHost.Frame();
            List<string> pictures = new List<string>();
            for (int round = 0; round < 4; round++)
            {
                EngineHost.Advance(2);
                pictures.Add(Scene.Find("Picture(Clone)").GetComponent<ObjectSequence>().CurrentChild.name);
                EngineHost.Click(Box(true));
            }
            EngineHost.Advance(1);
            Assert.Equal(new[] { "TreiPurcelusi", "AlbaCaZapada", "ScufitaRosie" }, pictures.Take(3));
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongSumsCostOneLifeEachAndTheLastLifeEndsTheGame()
    {
        using (GameLog log = new GameLog())
        {
            DwarfsCalcGameScene.Build();
            EngineHost.Frame();
            for (int lives = 2; lives >= 0; lives--)
            {
                EngineHost.Advance(2);
                Assert.False(log.Lost);
                // The wrong box is found before clicking, so the second click hits the same box.
                GameObject wrong = Box(false);
                EngineHost.Click(wrong);
                Assert.Equal(lives, log.Lives);
                EngineHost.Click(wrong);
                Assert.Equal(lives, log.Lives);
                EngineHost.Click(Box(true));
            }
            Assert.True(log.Lost);
            Assert.False(log.Won);
        }
    }
}
