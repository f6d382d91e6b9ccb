// The SeasonMatchGame scene: a prompt and three answer slots, each a sequence of the four seasons in
// year order, a prompt and an answer clip per season, an arrow, a re-listen button and three lives.
using EduUtils.Visual;
using UnityEngine;

public static class SeasonMatchGameScene
{
    static readonly string[] seasons = { "Spring", "Summer", "Autumn", "Winter" };

    public static SeasonMatchGame Build()
    {
        SeasonMatchGame game = Scene.Obj("SeasonMatchGame").AddComponent<SeasonMatchGame>();
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._seasonsClips = new AudioClip[4];
        game._seasonAnswerClips = new AudioClip[4];
        // Child names are x_y_season: the game logs the third part; the next season is the next child.
        string[] children = new string[4];
        for (int i = 0; i < 4; i++)
        {
            game._seasonsClips[i] = Scene.Clip(seasons[i], 1);
            game._seasonAnswerClips[i] = Scene.Clip(seasons[i] + "Answer");
            children[i] = "Season_" + i + "_" + seasons[i];
        }
        // Sequence 0 is the prompt; the answer slots start small at the bottom and move in each round.
        game._seasons = new ObjectSequence[4];
        game._seasons[0] = Scene.Seq("Prompt", null, -4.62f, 0.26f, children);
        for (int b = 1; b < 4; b++)
        {
            ObjectSequence slot = Scene.Seq("Answer" + b, null, b * 2.5f - 2.5f, -4, children);
            slot.transform.localScale = new Vector3(.8f, .8f, 1);
            slot.gameObject.AddComponent<BoxCollider2D>();
            slot.gameObject.AddComponent<ObjectResetter>();
            game._seasons[b] = slot;
        }
        game._arrowTransform = Scene.Image("Arrow").transform;
        game._relistenButton = Scene.Button("ReListen", null, -7, -3.5f);
        game._lifeHud = Scene.Lives(3);
        return game;
    }
}
