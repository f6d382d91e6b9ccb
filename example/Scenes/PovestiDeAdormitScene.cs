// The PovestiDeAdormit scene: two stories (Story), each with its voice clip and three characters, one
// of them "principal"; three character slots (Slot0..2) and a prefab copy that flies to one of three
// places (Place0..2) in the story picture; a re-listen button, stars and three lives.
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class PovestiDeAdormitScene
{
    // A character belongs to the stories whose name it contains; each story's two others are the
    // wrong choices of the other. No name holds "print" or "lup", which would bar more wrong names.
    static readonly string[] characters =
    {
        "principal-scufita-rosie", "bunica-scufita-rosie", "vanator-scufita-rosie",
        "principal-cei-3-purcelusi", "nif-nif-cei-3-purcelusi", "naf-naf-cei-3-purcelusi"
    };

    public static PovestiDeAdormit Build()
    {
        PovestiDeAdormit game = Scene.Obj("PovestiDeAdormit").AddComponent<PovestiDeAdormit>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.requirementClips = new[] { Scene.Clip("scufita-rosie", 2), Scene.Clip("cei-3-purcelusi", 2) };
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.reListenButton = Scene.Button("ReListen", null, 7, 3);
        game.storySequence = Scene.Seq("Story", null, 0, 2.5f, "scufita-rosie", "cei-3-purcelusi");
        // Both stories put their characters on the same three places.
        MultiDimensionalGameObjectArray places = new MultiDimensionalGameObjectArray(3);
        game.charactersSequences = new ObjectSequence[3];
        for (int i = 0; i < 3; i++)
        {
            places.elements[i] = Scene.Obj("Place" + i, null, i * 2 - 2, 1.5f);
            game.charactersSequences[i] = Scene.Seq("Slot" + i, null, i * 4 - 4, -3, characters);
            game.charactersSequences[i].gameObject.AddComponent<BoxCollider2D>();
        }
        game.storyCharacterPositions = new[] { places, places };
        game.charToInstantiate = Scene.Seq("Character", null, 0, 0, characters);
        Sprite happy = Scene.Blank("Happy");
        foreach (GameObject child in game.charToInstantiate.children)
        {
            child.AddComponent<HappyFace>().happyFaceSprite = happy;
        }
        EngineHost.MarkPrefab(game.charToInstantiate.gameObject);
        return game;
    }
}
