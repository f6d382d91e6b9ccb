// The PlanetChooser scene: six sets (one a requirement clip, as many as the rounds asked), each of two
// bobbing planet sequences showing the asked planet and another, a re-listen button, stars and three lives.
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

public static class PlanetChooserScene
{
    static readonly string[] names = { "Mercur", "Venus", "Pamant", "Marte", "Jupiter", "Saturn", "Uranus" };

    public static PlanetChooser Build()
    {
        PlanetChooser game = Scene.Obj("PlanetChooser").AddComponent<PlanetChooser>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.starsFX = Scene.Stars();
        game.lifeHUD = Scene.Lives(3);
        game.reListenButton = Scene.Button("ReListen", null, 0, 3);
        // A set swaps its planets on a coin flip and is not swapped back, so each set is asked once:
        // six sets for the six rounds. Set i asks for names[i], the first child of both its sequences.
        Transform sets = Scene.Obj("Sets").transform;
        game.requirementClips = new AudioClip[6];
        game.planets = new MultiDimensionalSpriteArray[6];
        for (int i = 0; i < 6; i++)
        {
            game.requirementClips[i] = Scene.Clip(names[i], 1);
            Transform set = Scene.Obj("Ask" + names[i], sets).transform;
            set.gameObject.SetActive(i == 0);
            game.planets[i] = new MultiDimensionalSpriteArray(2);
            for (int j = 0; j < 2; j++)
            {
                ObjectSequence planet = Scene.Seq(j == 0 ? "Left" : "Right", set, j * 6 - 3, 0, names[i], names[i + 1]);
                planet.setCurrentChildIndex(j);
                foreach (GameObject child in planet.children)
                {
                    child.AddComponent<BoxCollider2D>();
                }
                planet.gameObject.AddComponent<ShipMover>().shipTransform = planet.transform;
                game.planets[i].elements[j] = planet;
            }
        }
        game.sets = sets.gameObject.AddComponent<ObjectSequence>();
        return game;
    }
}
