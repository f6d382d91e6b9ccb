/*
 * Plays the bedtime story game: a story is shown, and three slots show characters. The right
 * character's name contains the story's name. Each of the two stories asks three questions, and
 * after each right click the test reads the characters placed inside the story picture.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PovestiDeAdormitTests
{
    // The slots that show a character of the story told, or the others.
    static string[] Slots(bool right) =>
        Enumerable.Range(0, 3).Select(i => "Slot" + i).Where(s => GameLog.Shown(s).name.Contains(GameLog.Shown("Story").name) == right).ToArray();

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            PovestiDeAdormitScene.Build();
            EngineHost.Frame();
            for (int story = 0; story < 2; story++)
            {
                string told = GameLog.Shown("Story").name;
                for (int question = 0; question < 3; question++)
                {
                    Assert.False(log.Won);
                    Scene.Click(Slots(true).Single());
                    // At 1.5 s the picked character stands in the picture; the further 2.5 s, 4 s
                    // in all, bring the next question.
                    EngineHost.Advance(1.5f);
                    // The characters picked so far stand in the story picture; the main one is among the three.
                    string[] placed = Scene.Find("Story/" + told).transform.Cast<Transform>().Select(t => GameLog.Shown(t).name).ToArray();
                    // Distinct counts each placed character once, giving question + 1. By the
                    // third question, a name starting with "principal" must be among them.
                    Assert.Equal(question + 1, placed.Distinct().Count(n => n.Contains(told)));
                    Assert.True(question < 2 || placed.Any(n => n.StartsWith("principal")));
                    EngineHost.Advance(2.5f);
                }
            }
            Assert.True(log.Won);
            Assert.Equal(3, log.Lives);
        }
    }

    [Fact]
    public void WrongCharactersCostALifeOnceUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            PovestiDeAdormitScene.Build();
            EngineHost.Frame();
            string[] wrongs = Slots(false);
            Scene.Click(wrongs[0]);
            Assert.Equal(2, log.Lives);
            // The same wrong slot again costs nothing, but a different wrong slot costs a life.
            Scene.Click(wrongs[0]);
            Assert.Equal(2, log.Lives);
            Scene.Click(wrongs[1]);
            Assert.Equal(1, log.Lives);
            // After the right answer, 3.5 s bring the next question, where one wrong slot takes
            // the last life.
            Scene.Click(Slots(true).Single());
            EngineHost.Advance(3.5f);
            Assert.False(log.Lost);
            Scene.Click(Slots(false)[0]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
