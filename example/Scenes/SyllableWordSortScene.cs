// The SyllableWordSort scene: a picture (word images and word texts in three syllable groups, two words each,
// with a voice clip per word), three answer boxes with two word slots each, a re-listen button, stars and three lives.
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class SyllableWordSortScene
{
    // Group g holds the words of g + 1 syllables; the text names are the clip names.
    static readonly string[][] words = { new[] { "Pom", "Cal" }, new[] { "Casa", "Masa" }, new[] { "Albina", "Pisica" } };

    public static SyllableWordSort Build()
    {
        SyllableWordSort game = Scene.Obj("SyllableWordSort").AddComponent<SyllableWordSort>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._clips = new AudioClip[6];
        for (int i = 0; i < 6; i++)
        {
            game._clips[i] = Scene.Clip(words[i / 2][i % 2], 1);
        }
        game._starEffectFX = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._relistenButton = Scene.Button("ReListen", null, 7.5f, 3.5f);
        game._imageTransform = Scene.Obj("Picture", null, 5, 0.5f).transform;
        game._imageSequence = Groups("Images", game._imageTransform, 0, 0);
        game._imageTextSequence = Groups("Texts", game._imageTransform, 0, -1.5f);
        // Box i takes the words of group i; its slots mirror the text groups.
        game._answerBoxes = new GameObject[3];
        game._boxWordsSequence = new MultiDimensionalArray<ObjectSequence>[3];
        for (int b = 0; b < 3; b++)
        {
            game._answerBoxes[b] = Scene.Button("Box" + (b + 1), null, b * 3 - 6, -3.5f);
            game._boxWordsSequence[b] = new MultiDimensionalArray<ObjectSequence>(2);
            for (int s = 0; s < 2; s++)
            {
                game._boxWordsSequence[b].elements[s] = Groups("Slot" + s, game._answerBoxes[b].transform, s - 0.5f, 1.2f);
                game._boxWordsSequence[b].elements[s].gameObject.SetActive(false);
            }
        }
        return game;
    }

    // A sequence of the three groups "Syllables1".."Syllables3", each a sequence of its words; the first shows.
    static ObjectSequence Groups(string name, Transform parent, float x, float y)
    {
        GameObject go = Scene.Obj(name, parent, x, y);
        for (int g = 0; g < 3; g++)
        {
            Scene.Seq("Syllables" + (g + 1), go.transform, 0, 0, words[g]).gameObject.SetActive(g == 0);
        }
        return go.AddComponent<ObjectSequence>();
    }
}
