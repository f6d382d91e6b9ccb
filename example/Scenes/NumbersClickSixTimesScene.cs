// The NumbersClickSixTimes scene: five sound circles that light with the beeps, six show slots with a
// hidden number each, five answer buttons with the numbers 1 to 5, a replay button, three lives, stars.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class NumbersClickSixTimesScene
{
    public static NumbersClickSixTimes Build()
    {
        NumbersClickSixTimes game = Scene.Obj("Game").AddComponent<NumbersClickSixTimes>();
        game.goodFXClip = Scene.Clip("Good");
        game.badFXClip = Scene.Clip("Bad");
        game.circleSound = Scene.Clip("Beep", .2f);
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.reListenButton = Scene.Button("ReListen", null, 7, 3);

        // The asked numbers run from 1 to the number of circles; the answers must cover them all.
        Transform circles = Scene.Obj("Circles").transform, answers = Scene.Obj("Answers").transform;
        game.soundCircles = new ObjectSequence[5];
        game.clickButtons = new ObjectSequence[5];
        game.clickNumbers = new ObjectSequence[5];
        for (int i = 0; i < 5; i++)
        {
            // Circle i lights its child i + 1.
            game.soundCircles[i] = Scene.Seq("Circle" + i, circles, 2 * i - 4, 3, Names("Off", "Lit", i + 1));
            game.clickButtons[i] = Scene.Seq("Answer" + (i + 1), answers, 2 * i - 4, -3, "Up", "Down");
            game.clickButtons[i].gameObject.AddComponent<BoxCollider2D>();
            // Child n - 1 shows the number n.
            game.clickNumbers[i] = Scene.Seq("Number" + (i + 1), answers, 2 * i - 4, -3, Names(null, "", i + 1));
            game.clickNumbers[i].setCurrentChildIndex(i);
        }

        // Six slots, one a correct answer; a slot's number shows once it is filled.
        Transform show = Scene.Obj("Show").transform;
        game.showButtons = new ObjectSequence[6];
        game.showNumbers = new ObjectSequence[6];
        for (int i = 0; i < 6; i++)
        {
            game.showButtons[i] = Scene.Seq("Slot" + i, show, 2 * i - 5, 0, "Empty", "Filled");
            game.showNumbers[i] = Scene.Seq("SlotNumber" + i, show, 2 * i - 5, 0, Names(null, "", 5));
            game.showNumbers[i].gameObject.SetActive(false);
        }
        return game;
    }

    static string[] Names(string first, string prefix, int count) =>
        (first == null ? new string[0] : new[] { first }).Concat(Enumerable.Range(1, count).Select(n => prefix + n)).ToArray();
}
