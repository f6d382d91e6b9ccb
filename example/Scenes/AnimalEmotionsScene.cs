// The AnimalEmotions scene: a prefab of two characters (Cat, Dog), each a sequence of its three emotion
// faces, three emotion buttons (Happy, Sad, Angry) under it, the spot they move to, three lives and stars.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class AnimalEmotionsScene
{
    static readonly string[] emotions = { "Happy", "Sad", "Angry" };

    public static AnimalEmotions Build()
    {
        AnimalEmotions game = Scene.Obj("AnimalEmotions").AddComponent<AnimalEmotions>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._starsFX = Scene.Stars();
        // The stars outlast the 1.5 s fade-out of the answer, so it is back in its slot before the next question.
        game._starsFX.GetComponent<ParticleSystem>().duration = 2;
        game._lifeHud = Scene.Lives(3);
        game._matMaterial = new Material { name = "Grayscale" };
        game._defaultMaterial = new Material { name = "Default" };
        // Two characters with three emotions each give six questions: three fit.
        game._toAsk = 3;

        // Each character's faces are in the order of the emotion buttons.
        GameObject characters = Scene.Obj("Characters", null, 0, 1);
        foreach (string character in new[] { "Cat", "Dog" })
        {
            Scene.Seq(character, characters.transform, 0, 0, emotions.Select(e => character + e).ToArray())
                .gameObject.SetActive(characters.transform.childCount == 1);
        }
        game._characters = characters.AddComponent<ObjectSequence>();
        EngineHost.MarkPrefab(characters);

        game._emotionCenteredTransform = Scene.Obj("EmotionCenter", null, 2.5f, 1).transform;
        game._emotions = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game._emotions[i] = Scene.Button(emotions[i], null, i * 3 - 3, -3);
        }
        return game;
    }
}
