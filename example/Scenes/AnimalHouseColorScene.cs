// The AnimalHouseColor scene: two colour shapes to mix (FirstColour, SecondColour), a house that shows
// its mixed colour, five answer shapes (Answer0..4) along the bottom, three lives and stars.
using EduUtils.Visual;
using UnityEngine;

public static class AnimalHouseColorScene
{
    // The mixes fix the colour children: 0 + 4 is mov, 0 + 1 verde, 1 + 4 portocaliu; 2 and 3 never show.
    static readonly string[] colours = { "albastru", "galben", "mov", "verde", "rosu" };

    // The answers draw one child each from as many indices as the colours have, so five answers show
    // every child, and every mix is among them.
    static readonly string[] answers = { "albastru", "galben", "mov", "verde", "portocaliu" };

    public static AnimalHouseColor Build()
    {
        AnimalHouseColor game = Scene.Obj("AnimalHouseColor").AddComponent<AnimalHouseColor>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._starEffectFX = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._firsColorShape = Scene.Seq("FirstColour", null, -5, 2, colours);
        game._secondColorShape = Scene.Seq("SecondColour", null, -2, 2, colours);
        // Child 0 is the house before it is coloured; the others are named after the mixes.
        game._house = Scene.Seq("House", null, 4, 2, "alba", "mov", "verde", "portocaliu");
        game._answerColorShapes = new ObjectSequence[5];
        for (int i = 0; i < 5; i++)
        {
            game._answerColorShapes[i] = Scene.Seq("Answer" + i, null, i * 3 - 6, -3, answers);
            game._answerColorShapes[i].gameObject.AddComponent<BoxCollider2D>();
        }
        return game;
    }
}
