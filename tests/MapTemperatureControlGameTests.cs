/*
 * Plays the temperature map scene by clicking the button that matches the thermometer shown. The
 * win test expects three Good! lines. The other test checks that wrong clicks cost lives, that a
 * second wrong click right after costs nothing, and that the third lost life ends the game.
 */
using UnityEngine;
using Xunit;

public class MapTemperatureControlGameTests
{
    // The button that matches the thermometer shown, and the other one.
    static string Right() => Scene.Find("Target/Thermometer/Cold") != null ? "ColdButton" : "HotButton";

    static string Wrong() => Right() == "ColdButton" ? "HotButton" : "ColdButton";

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            MapTemperatureControlGameScene.Build();
            EngineHost.Frame();
            for (int i = 0; i < 3 && !log.Won; i++)
            {
                EngineHost.Advance(1.1f);
                Scene.Click(Right());
                EngineHost.Advance(0.6f);
            }
            Assert.True(log.Won);
            Assert.Equal(3, log.Lines.FindAll(l => l == "Good!").Count);
        }
    }

    [Fact]
    public void WrongAnswersCostLivesUntilTheGameIsLost()
    {
        using (GameLog log = new GameLog())
        {
            MapTemperatureControlGameScene.Build();
            EngineHost.Frame();
            EngineHost.Advance(1.1f);
            Scene.Click(Wrong());
            Assert.Equal(2, log.Lives);
            Scene.Click(Wrong());
            Assert.Equal(2, log.Lives);
            // Each pass answers right, waits 1.7 seconds for the next thermometer and then answers
            // wrong, leaving first one life and then none.
            for (int left = 1; left >= 0; left--)
            {
                Scene.Click(Right());
                EngineHost.Advance(1.7f);
                Scene.Click(Wrong());
                Assert.Equal(left, log.Lives);
            }
            Assert.True(log.Lost);
            Assert.False(log.Won);
        }
    }
}
