// The SealMath scene: 9 left and 2 right fish with their digits, the hidden result digits, three
// answer buttons (Answer0..2) stacked on the right, five up slots to fill, three lives and stars.
using EduUtils.GameUtil;
using UnityEngine;

public static class SealMathScene
{
    public static SealMath Build()
    {
        SealMath game = Scene.Obj("SealMath").AddComponent<SealMath>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);

        // Sums run 2..10, nine distinct ones: five rounds fit.
        game.upButtons = new SpriteRenderer[5];
        game.upNumbers = new MultiDimensionalSpriteArray[5];
        for (int i = 0; i < 5; i++)
        {
            game.upButtons[i] = Scene.Image("Up" + i, null, i * 2 - 3, 4);
            game.upNumbers[i] = Pair(game.upButtons[i].transform);
            game.upNumbers[i][0].gameObject.SetActive(false);
            game.upNumbers[i][1].gameObject.SetActive(false);
        }

        Transform left = Scene.Obj("LeftFish").transform;
        game.leftFish = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            game.leftFish[i] = Scene.Image("Fish" + i, left, i % 3 - 7, 1 - i / 3).gameObject;
        }
        game.leftNumberSequence = Scene.Digits("LeftNumber", null, -6, -3);

        Transform right = Scene.Obj("RightFish").transform;
        game.rightFish = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            game.rightFish[i] = Scene.Image("Fish" + i, right, -2, .5f - i).gameObject;
        }
        game.rightNumberSequence = Scene.Digits("RightNumber", null, -2, -3);

        game.resultNumberSequences = Pair(Scene.Obj("Result", null, 2, -3).transform).elements;

        game.chooseResultNumberButtons = new GameObject[3];
        game.chooseResultNumbers = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            game.chooseResultNumberButtons[i] = Scene.Button("Answer" + i, null, 6, 2 - i * 2);
            game.chooseResultNumbers[i] = Pair(game.chooseResultNumberButtons[i].transform);
        }
        return game;
    }

    /// <summary>
    /// Tens and units digits; units sit at the game's secondNumberXPosition, as for a two-digit number.
    /// </summary>
    static MultiDimensionalSpriteArray Pair(Transform parent)
    {
        MultiDimensionalSpriteArray pair = new MultiDimensionalSpriteArray(2);
        pair.elements[0] = Scene.Digits("Tens", parent);
        pair.elements[1] = Scene.Digits("Units", parent, .45f);
        return pair;
    }
}
