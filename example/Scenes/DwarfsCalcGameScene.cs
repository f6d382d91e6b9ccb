// The DwarfsCalcGame scene: three sums from three stories, each with a picture and a voice clip, a CalcBox
// prefab (first term, operator, second term, answer), two box slots (LeftBox, RightBox), a re-listen
// button, three lives and stars.
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

public static class DwarfsCalcGameScene
{
    static readonly string[] stories = { "AlbaCaZapada", "ScufitaRosie", "TreiPurcelusi" };

    public static DwarfsCalcGame Build()
    {
        DwarfsCalcGame game = Scene.Obj("DwarfsCalcGame").AddComponent<DwarfsCalcGame>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._starsFX = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._relistenButton = Scene.Button("ReListen", null, 7, 3);
        game._grayScaleMat = new Material { name = "Grayscale" };

        // A new pick is unused and, where it can be, of another story than the last: one definition a story, all asked.
        game.toAsk = 3;
        game._dwarfsCalcDefinitions = new List<DwarfsCalcDefinition>
        {
            Definition(0, Line(3, OperationType.PLUS, 4, 7), Line(3, OperationType.PLUS, 4, 8)),
            Definition(1, Line(9, OperationType.MINUS, 5, 4), Line(9, OperationType.MINUS, 5, 3)),
            Definition(2, Line(6, OperationType.PLUS, 7, 13), Line(6, OperationType.MINUS, 2, 8)),
        };
        // Picture child i and clip i belong to definition i.
        game._clips = new AudioClip[3];
        for (int i = 0; i < 3; i++)
        {
            game._clips[i] = Scene.Clip(stories[i], 1);
        }
        game._imageSequence = Scene.Seq("Picture", null, 0, 1, stories);
        EngineHost.MarkPrefab(game._imageSequence.gameObject);

        // Boxes slide up to y -3.77 at the slots' x: clicking a slot clicks the box on it.
        game._boxPositions = new[] { Scene.Obj("LeftBox", null, -4, -3.77f).transform, Scene.Obj("RightBox", null, 4, -3.77f).transform };

        GameObject box = Scene.Button("CalcBox");
        CalcBox calc = box.AddComponent<CalcBox>();
        calc._firstTerm = Scene.Digits("First", box.transform, -1.5f);
        calc._operator = Scene.Seq("Operator", box.transform, -.75f, 0, "Plus", "Minus");
        calc._secondTerm = Scene.Digits("Second", box.transform);
        calc._answerTerm = Scene.Obj("Answer", box.transform, 1).AddComponent<ObjectSequenceNumberDisplay>();
        calc._answerTerm.numbers = new[] { Scene.Digits("Tens", calc._answerTerm.transform), Scene.Digits("Units", calc._answerTerm.transform, .45f) };
        EngineHost.MarkPrefab(box);
        game._calcBoxPrefab = calc;
        return game;
    }

    static Calc Line(int first, OperationType operation, int second, int answer) =>
        new Calc { firstTerm = first, operationType = operation, secondTerm = second, answerTerm = answer };

    static DwarfsCalcDefinition Definition(int story, Calc good, Calc bad) =>
        new DwarfsCalcDefinition { storyID = stories[story], goodCalc = good, badCalc = bad };
}
