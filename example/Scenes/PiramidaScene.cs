// The Piramida scene: a pyramid of three red buttons with hidden red letters A, B, C, a pictured item
// for each letter (Albina, Barca, Casa) with its voice clip, three blue letter buttons, a re-listen
// button, stars and three lives.
using EduUtils.Visual;
using UnityEngine;

public static class PiramidaScene
{
    static readonly string[] letters = { "A", "B", "C" };

    public static Piramida Build()
    {
        Piramida game = Scene.Obj("Piramida").AddComponent<Piramida>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.requirementClips = new[] { Scene.Clip("Albina", 1), Scene.Clip("Barca", 1), Scene.Clip("Casa", 1) };
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.reListenButton = Scene.Button("ReListen", null, 6, 3);
        // The item names are the item sequence's children, in the same order as the clips.
        game.itemSequence = Scene.Seq("Item", null, 5, 0, "Albina", "Barca", "Casa");
        game.itemNames = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            game.itemNames[i] = game.itemSequence.transform.GetChild(i);
        }
        game.redButtonColored = Scene.Blank("RedColored");
        // Red and blue letter sequences share the same child order A, B, C.
        game.redButtons = new SpriteRenderer[3];
        game.redLetters = new ObjectSequence[3];
        game.blueButtons = new GameObject[3];
        game.blueLetters = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            game.redButtons[i] = Scene.Image("Red" + i, null, i == 0 ? -2 : i * 2 - 5, i == 0 ? 3 : 1.5f);
            game.redLetters[i] = Scene.Seq("RedLetter", game.redButtons[i].transform, 0, 0, letters);
            game.redLetters[i].setCurrentChildIndex(i);
            game.redLetters[i].gameObject.SetActive(false);
            game.blueButtons[i] = Scene.Button("Blue" + i, null, i * 2 - 4, -3);
            game.blueLetters[i] = Scene.Seq("BlueLetter", game.blueButtons[i].transform, 0, 0, letters);
        }
        return game;
    }
}
