/*
 * Plays the story-ordering scene through clicks: pool cards are put on numbered slots, Check
 * judges the order and Reset clears it. Helpers read which child of an object is shown, find the
 * pool card for a story position, and fill empty slots at a chosen shift from the right order. The
 * tests check winning, lives lost on wrong orders, and when the Check and Reset buttons appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OrderStoryTests
{
    // The shown child of an active card, number or slot, past its highlight marker.
    static string Shown(string name) =>
        Scene.Find(name).transform.Cast<Transform>().First(t => t.gameObject.activeSelf && t.name != "Marker").name;

    // The pool card that shows card n of the story.
    static string Card(int n) => "Card" + Enumerable.Range(0, 4).First(c => Scene.Find("Card" + c) != null && Shown("Card" + c).EndsWith("_" + n));

    // Puts on each empty slot i the pool card that belongs shift places after number i (0: the right order).
    static void Fill(int shift)
    {
        for (int i = 0; i < 4; i++)
        {
            // Slots that already exist are skipped, so Fill can top up after one card has been
            // taken back.
            if (Scene.Find("Slot" + i) == null)
            {
                // The number's shown child name carries its position after '_'. With shift 1 and
                // position 4, (4 + 1 - 1) % 4 + 1 = 1, so positions wrap within 1..4.
                int n = (int.Parse(Shown("Number" + i).Split('_')[1]) + shift - 1) % 4 + 1;
                // Card first, then number, places the card; the test further down also shows
                // number first, then card.
                Scene.Click(Card(n));
                Scene.Click("Number" + i);
            }
        }
    }

    /// <summary>
    /// True only while both buttons exist.
    /// </summary>
    static bool Buttons => Scene.Find("Check") != null && Scene.Find("Reset") != null;

    [Fact]
    public void PlayerWinsTheWholeGame()
    {
        using (GameLog log = new GameLog())
        {
            OrderStoryScene.Build();
            EngineHost.Frame();
            for (int story = 0; story < 2; story++)
            {
                Assert.False(log.Won);
                Fill(0);
                Scene.Click("Check");
                // Three seconds let the next story come up before the loop checks again.
                EngineHost.Advance(3);
            }
            Assert.True(log.Won);
        }
    }

    [Fact]
    public void WrongOrdersCostALifeOnceUntilACardIsTakenBack()
    {
        using (GameLog log = new GameLog())
        {
            OrderStoryScene.Build();
            EngineHost.Frame();
            // Shift 1 puts every card one place off, so the order is wrong.
            Fill(1);
            Scene.Click("Check");
            Assert.Equal(2, log.Lives);
            // Checking the same wrong order again costs nothing.
            Scene.Click("Check");
            Assert.Equal(2, log.Lives);
            // Selecting Number0 and then clicking ResetSpace takes its card back. Refilling makes
            // the order count as new, so it costs another life.
            Scene.Click("Number0");
            Scene.Click("ResetSpace");
            Fill(1);
            Scene.Click("Check");
            Assert.Equal(1, log.Lives);
            Assert.False(log.Lost);
            // Reset clears every slot, and shift 3 is wrong too, taking the last life.
            Scene.Click("Reset");
            Fill(3);
            Scene.Click("Check");
            Assert.Equal(0, log.Lives);
            Assert.True(log.Lost);
        }
    }

    [Fact]
    public void CheckAndResetShowOnlyWhenAllSlotsAreFilled()
    {
        using (GameLog log = new GameLog())
        {
            OrderStoryScene.Build();
            EngineHost.Frame();
            string card = Card(4), shown = Shown(card);
            // A number first, then a card, fills the number's slot.
            Scene.Click("Number3");
            Assert.Equal(2, GameLog.Active("Number3"));
            Scene.Click(card);
            Assert.Equal(shown, Shown("Slot3"));
            // The placed card leaves the pool.
            Assert.Null(Scene.Find(card));
            Assert.False(Buttons);
            Fill(0);
            Assert.True(Buttons);
            Scene.Click("Number3");
            Scene.Click("ResetSpace");
            Assert.Null(Scene.Find("Slot3"));
            Assert.Equal(shown, Shown(card));
            Assert.False(Buttons);
            Fill(0);
            Assert.True(Buttons);
            Scene.Click("Reset");
            Assert.False(Buttons);
            // After Reset, all four pool cards are back and no slot remains.
            Assert.Equal(4, Enumerable.Range(0, 4).Count(i => Scene.Find("Card" + i) != null && Scene.Find("Slot" + i) == null));
        }
    }
}
