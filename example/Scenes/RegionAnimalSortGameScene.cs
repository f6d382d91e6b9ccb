// The RegionAnimalSortGame scene: three regions, each a pair of an animal (with its voice clip) and a
// shape template, a frame where the animal shows, two sequences of other shapes, a re-listen button,
// stars for a right and a wrong shape and three lives.
using EduUtils.Visual;
using UnityEngine;

public static class RegionAnimalSortGameScene
{
    static readonly string[] animals = { "urs", "camila", "delfin" };
    // Square and rectangle names are matched up to "(Clone)", other shapes up to the first '_'.
    static readonly string[] shapes = { "patrat", "dreptunghi", "cerc_mare" };

    public static RegionAnimalSortGame Build()
    {
        RegionAnimalSortGame game = Scene.Obj("RegionAnimalSortGame").AddComponent<RegionAnimalSortGame>();
        game._goodFX = Scene.Clip("good");
        game._badFX = Scene.Clip("bad");
        game._clips = new AudioClip[3];
        game._starEffectFX = Scene.Stars();
        game._badTargetClickFX = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._framePosition = Scene.Obj("Frame", null, -6, 0).transform;
        game._relistenButton = Scene.Button("ReListen", null, 7.5f, -4);
        // Speed 10 units a second for the animal's move onto its shape.
        game._distance = 10;
        game._time = 1;
        // Pairs 0 and 1 exclude each other, so three pairs make two rounds. The templates are inactive;
        // the animal names are the clip names.
        for (int i = 0; i < 3; i++)
        {
            game._clips[i] = Scene.Clip(animals[i], 1);
            PairDefinition pair = new PairDefinition();
            pair._animals = new[] { Template(Scene.Button(animals[i])) };
            pair._shapes = new[] { Template(Scene.Button(shapes[i])) };
            pair._position = Scene.Obj("Region" + i, null, i * 3.5f - 2, 2.5f).transform;
            game._pairs.Add(pair);
        }
        // Every sequence has a child of each shape kind; the one of the asked shape is never shown.
        game._otherShapes = new ObjectSequence[2];
        for (int i = 0; i < 2; i++)
        {
            ObjectSequence other = Scene.Seq("Other" + i, null, i * 4 - 2, -2.5f, "patrat", "dreptunghi", "cerc_mic");
            foreach (Transform child in other.transform)
            {
                child.gameObject.AddComponent<BoxCollider2D>();
            }
            game._otherShapes[i] = other;
        }
        return game;
    }

    static GameObject Template(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
