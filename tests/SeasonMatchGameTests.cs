/*
 * Plays the season order game: a prompt shows a season, and three answers show seasons, the right
 * one being the season after the prompt's. Answers finds it by sibling position among the prompt's
 * siblings, wrapping around four.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SeasonMatchGameTests
{
    // The answer slots that show the season after the prompt's, or the others.
    static string[] Answers(bool right)
    {
        Transform prompt = GameLog.Shown("Prompt");
        // A prompt at index 3 gives (3 + 1) % 4 = 0, the first sibling.
        string next = prompt.parent.GetChild((prompt.GetSiblingIndex() + 1) % 4).name;
        return new[] { "Answer1", "Answer2", "Answer3" }.Where(a => (GameLog.Shown(a).name == next) == right).ToArray();
    }

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            SeasonMatchGameScene.Build();
            EngineHost.Frame();
            // 1.2 s pass before the first click.
            EngineHost.Advance(1.2f);
            for (int round = 0; round < 4; round++)
            {
                Assert.False(log.Won);
                // Hovering an answer says its season once, whatever the round.
                EngineHost.SetMouse(Vector3.zero);
                EngineHost.Frame();
                // Moving to the origin first and then onto the answer makes a fresh hover, so
                // exactly one playing audio source has a clip ending in "Answer".
                EngineHost.SetMouse(Scene.Find(Answers(true).Single()));
                EngineHost.Frame();
                Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name.EndsWith("Answer"));
                Scene.Click(Answers(true).Single());
                // 4.5 s bring the next round.
                EngineHost.Advance(4.5f);
            }
            Assert.Equal(4, log.Lines.Count(l => l == "Good!"));
            Assert.Equal(3, log.Lives);
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongSeasonsCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            SeasonMatchGameScene.Build();
            EngineHost.Frame();
            EngineHost.Advance(1.2f);
            string wrong = Answers(false)[0];
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            // The same wrong answer again costs nothing.
            Scene.Click(wrong);
            Assert.Equal(2, log.Lives);
            Scene.Click(Answers(true).Single());
            EngineHost.Advance(4.5f);
            // Wrong answers are read again for the new round; two different ones take the last two
            // lives.
            string[] wrongs = Answers(false);
            Scene.Click(wrongs[0]);
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            Scene.Click(wrongs[1]);
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }
}
