// The AsteroidShipDefendGame scene: a ship, nine spawn points (Spawn0..8), a look target on each side of
// x = 0, an asteroid prefab (its line to the ship, two variants with their destroyed sprites), the
// calculation below the view (first and second term, hidden result, blinker), eight answer buttons
// (Answer1..8) left of the view, explosion, X icon and stars prefabs, and three lives.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static class AsteroidShipDefendGameScene
{
    static readonly float[,] spawns = { { -7, 3.5f }, { -4.5f, 3.5f }, { -2, 3.5f }, { 2, 3.5f }, { 4.5f, 3.5f }, { 7, 3.5f }, { -6, 1.5f }, { -3, 1.5f }, { 3, 1.5f } };

    public static AsteroidShipDefendGame Build()
    {
        AsteroidShipDefendGame game = Scene.Obj("AsteroidShipDefendGame").AddComponent<AsteroidShipDefendGame>();
        game._goodFX = Scene.Clip("good");
        game._badFX = Scene.Clip("bad");
        game._lifeHud = Scene.Lives(3);
        game._starEffectFX = Scene.Stars();
        game.__explosiveFX = EngineHost.MarkPrefab(Scene.Image("Explosion").gameObject);
        game._xIcon = EngineHost.MarkPrefab(Scene.Image("X").gameObject);
        game._ship = Scene.Image("Ship").transform;
        game._lookTargets = new[] { Scene.Obj("LookLeft", null, -9, 5).transform, Scene.Obj("LookRight", null, 9, 5).transform };
        game._spawnPoints = Enumerable.Range(0, 9).Select(i => Scene.Obj("Spawn" + i, null, spawns[i, 0], spawns[i, 1]).transform).ToArray();

        // The destroyed sprites follow the variants' child order. The asteroid's own sprite is its line
        // toward the ship, empty until the asteroid is aimed.
        GameObject asteroid = Scene.Seq("Asteroid", null, 0, 0, "Rock0", "Rock1").gameObject;
        asteroid.AddComponent<BoxCollider2D>();
        game._asteroidPrefab = asteroid.AddComponent<Asteroid>();
        game._asteroidPrefab._line = asteroid.AddComponent<SpriteRenderer>();
        game._asteroidPrefab._line.sprite = Scene.Blank("Line");
        game._asteroidPrefab._line.size = new Vector2(0, .1f);
        EngineHost.MarkPrefab(asteroid);
        game._asteroidDestroydSprites = new[] { Scene.Blank("Rock0Destroyed"), Scene.Blank("Rock1Destroyed") };

        // Counts run 3..9 without repeat, seven rounds at most; results run 1..8.
        game._toAsk = 5;
        game._calcContainer = Scene.Obj("Calc", null, 0, -7).transform;
        game._firstTerm = Numbers("First", game._calcContainer, -2, 9);
        game._secondTerm = Numbers("Second", game._calcContainer, 0, 2);
        game._resultTerm = Numbers("Result", game._calcContainer, 2, 9);
        game._blinker = Scene.Image("Blinker", game._calcContainer, 2, 0).gameObject;
        game._answersContainer = Scene.Obj("Answers", null, -18, -2.5f).transform;
        for (int i = 0; i < 8; i++)
        {
            ObjectSequence answer = Numbers("Answer" + (i + 1), game._answersContainer, i * 1.2f, 8);
            answer.setCurrentChildIndex(i);
            answer.gameObject.AddComponent<BoxCollider2D>();
        }
        return game;
    }

    /// <summary>
    /// A number sequence: child n - 1 shows n.
    /// </summary>
    static ObjectSequence Numbers(string name, Transform parent, float x, int count) =>
        Scene.Seq(name, parent, x, 0, Enumerable.Range(1, count).Select(n => n.ToString()).ToArray());
}
