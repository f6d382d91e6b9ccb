// The RocketEvadesRocks scene: a ship (trigger collider, ShipMover) on the left that steers between y -2 and
// 2, three spawn points right of the view in its lanes (SpawnTop, SpawnMiddle, SpawnBottom), an asteroid
// prefab whose spinning child collider is tagged "asteroid", an explosion prefab and three lives.
using EduUtils.Visual;
using UnityEngine;

public static class RocketEvadesRocksScene
{
    public static RocketEvadesRocks Build()
    {
        RocketEvadesRocks game = Scene.Obj("RocketEvadesRocks").AddComponent<RocketEvadesRocks>();
        game.goodFXClip = Scene.Clip("good");
        game.badFXClip = Scene.Clip("bad");
        game.lifeHUD = Scene.Lives(3);

        GameObject boom = Scene.Image("Boom").gameObject;
        boom.AddComponent<ParticleSystem>();
        game.boomFX = boom.AddComponent<ParticleSystemCleaner>();
        EngineHost.MarkPrefab(boom);

        // The lanes are 2 units apart, so a ship in one lane clears a spinning asteroid in the next.
        SpriteRenderer ship = Scene.Image("Ship", null, -6, 0);
        ship.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        game.spaceshipTransform = ship.transform;
        game.spaceshipMinY = -2;
        game.spaceshipMaxY = 2;
        game.shipMover = ship.gameObject.AddComponent<ShipMover>();
        game.shipMover.shipTransform = ship.transform;
        game.spawnPoints = new[]
        {
            Scene.Obj("SpawnTop", null, 10, 2).transform,
            Scene.Obj("SpawnMiddle", null, 10, 0).transform,
            Scene.Obj("SpawnBottom", null, 10, -2).transform,
        };

        ObjectSequence asteroid = Scene.Seq("Asteroid", null, 0, 0, "Rock");
        GameObject rock = asteroid.transform.GetChild(0).gameObject;
        rock.tag = "asteroid";
        rock.AddComponent<BoxCollider2D>();
        rock.AddComponent<AsteroidScript>().thisTransform = rock.transform;
        game.asteroidPrefab = asteroid;
        EngineHost.MarkPrefab(asteroid.gameObject);
        return game;
    }
}
