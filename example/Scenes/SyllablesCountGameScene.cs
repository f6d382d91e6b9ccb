// The SyllablesCountGame scene: a word prefab (41 pictured words, with a voice clip each), four answer
// buttons for 1 to 4 syllables, the syllable lines for each count, a re-listen button, stars and three lives.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class SyllablesCountGameScene
{
    // The count comes from the word's index: 0-6 have 1 syllable, 7-22 have 2, 23-39 have 3, later 4, so
    // 41 words are the fewest that ask every count. The word names are the clip names.
    static readonly string[] words = ("Pom Cal Urs Lup Nor Pat Cort "
        + "Casa Masa Vaca Barca Floare Soare Luna Peste Carte Minge Capra Banca Roata Nuca Para Lampa "
        + "Albina Pisica Masina Banana Papusa Lingura Furnica Ciuperca Cartofi Pantofi Girafa Camila Umbrela "
        + "Elefant Fereastra Ursulet Cireasa Veverita").Split(' ');

    public static SyllablesCountGame Build()
    {
        SyllablesCountGame game = Scene.Obj("SyllablesCountGame").AddComponent<SyllablesCountGame>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._imageClips = words.Select(w => Scene.Clip(w, 1)).ToArray();
        game._effect = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._relistenButton = Scene.Button("ReListen", null, 7, 3);
        game._toAsk = 3;
        // Each round shows a copy of the word prefab.
        game._wordSequence = Scene.Seq("Words", null, 0, 2, words);
        EngineHost.MarkPrefab(game._wordSequence.gameObject);
        // Child n - 1 holds the lines of n syllables.
        game._syllableLines = Scene.Seq("SyllableLines", null, 0, 0.5f, "Lines1", "Lines2", "Lines3", "Lines4");
        // Button i answers i + 1 syllables.
        game._syllableNumbers = new ObjectSequence[4];
        for (int i = 0; i < 4; i++)
        {
            game._syllableNumbers[i] = Scene.Seq("Answer" + (i + 1), null, 2 * i - 3, -3, (i + 1).ToString());
            game._syllableNumbers[i].gameObject.AddComponent<BoxCollider2D>();
        }
        return game;
    }
}
