/*
 * Runs a timed dodge game: asteroids spawn at random points and tween left while the player steers
 * the ship up or down with W/S, the arrow keys or a mouse held above or below world y 0. A hit
 * removes the asteroid, blinks the ship and plays an explosion, and the life is only taken once
 * that effect finishes, with input off in the meantime. Lasting gameTime seconds wins with die(1)
 * and losing the last life gives die(0); both stop spawning and freeze the remaining asteroids.
 */
using EduUtils.Common;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using EduUtils.Visual;
using System.Collections;
using EduUtils.GameUtil;
using EduUtils.Data;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Interface;

public class RocketEvadesRocks : MainGameScript
{
    public float asteroidMovePositionX = -11;
    /// <summary>
    /// Used as the tween duration in seconds, not a speed: with 5, an asteroid takes 5 s to reach
    /// asteroidMovePositionX, and with one spawned every 3 s about two are in flight.
    /// </summary>
    public float asteroidMoveSpeed = 5;
    public float spaceshipSpeed = 1;
    public float asteroidSpawnTime = 3;
    public float gameTime = 30;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;

    public ParticleSystemCleaner boomFX;

    public LifeHUD lifeHUD;

    public ObjectSequence asteroidPrefab;
    public Transform[] spawnPoints;
    public Transform spaceshipTransform;
    public GameObject[] buttons;
    public float spaceshipMinY;
    public float spaceshipMaxY;

    public ShipMover shipMover;

    private Randomizer rndSpawnPoint;
    private IEnumerator spawnAsteroid;
    private IEnumerator endGame;
    private IEnumerator blinkSpaceship;
    private float mousePositionY;
    /// <summary>
    /// Asteroids still in flight; DestroyAsteroid removes them so KillAsteroidTweens touches only
    /// live objects.
    /// </summary>
    private List<ObjectSequence> spawnedAsteroids;

    private bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        rndSpawnPoint = new Randomizer(spawnPoints, true);
        spawnedAsteroids = new List<ObjectSequence>();
        DoAsk();
    }

    void DoAsk()
    {
        // DoAsk is called once from Start, so the ship gets one collision listener.
        spaceshipTransform.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += SpaceshipColliderEntered;

        spawnAsteroid = SpawnAsteroid();
        StartCoroutine(spawnAsteroid);

        endGame = EndGame();
        StartCoroutine(endGame);

        sManager.CleanUp();
        sManager.StopAll();
        canClick = true;
    }

    void SpaceshipColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "asteroid")
        {
            canClick = false;
            // The tagged collider sits on a child, so the ObjectSequence is read from its parent;
            // killing its tween first keeps the OnComplete from destroying it again.
            ObjectSequence asteroid = other.transform.parent.gameObject.GetComponent<ObjectSequence>();
            asteroid.transform.DOKill();
            DestroyAsteroid(asteroid);
            Debug.Log("Bad!");
            badFXSoundclip.Play();

            blinkSpaceship = BlinkSpaceship();
            StartCoroutine(blinkSpaceship);

            ParticleSystemCleaner ps = Instantiate(boomFX, spaceshipTransform.position, Quaternion.identity);
            ps.ParticleSystemDone += BoomFX_ParticleSystemDone;
        }
    }

    IEnumerator BlinkSpaceship()
    {
        // Six toggles 0.2 s apart take 1.2 s and, being an even count, leave the ship as active as
        // it started.
        for (int i = 0; i < 6; i++)
        {
            spaceshipTransform.gameObject.SetActive(!spaceshipTransform.gameObject.activeSelf);
            yield return new WaitForSeconds(.2f);
        }
    }

    private void BoomFX_ParticleSystemDone(ParticleSystemEvent target)
    {
        if (lifeHUD.decreaseLifes() <= 0)
        {
            // The win timer is stopped so it can't call die(1) after this loss.
            StopCoroutine(endGame);
            KillAsteroidTweens();
            Debug.Log("END GAME BAD!");
            shipMover.StopShipMove();
            die(0);
        }
        else
        {
            // Input returns only after the explosion has finished.
            canClick = true;
        }
    }

    IEnumerator SpawnAsteroid()
    {

        while (true)
        {
            int rndIndex = rndSpawnPoint.getRandom();
            Vector3 spawnPointPosition = spawnPoints[rndIndex].position;
            ObjectSequence asteroid = Instantiate(asteroidPrefab, spawnPointPosition, Quaternion.identity);
            //remeber, this makes asteroid appear to move towards the left while the "camera moves to the right"
            asteroid.transform.DOMoveX(asteroidMovePositionX, asteroidMoveSpeed).SetEase(Ease.Linear).OnComplete(() => {
                DestroyAsteroid(asteroid);
            });

            spawnedAsteroids.Add(asteroid);

            yield return new WaitForSeconds(asteroidSpawnTime);
        }
    }

    void DestroyAsteroid(ObjectSequence asteroid)
    {
        if (spawnedAsteroids.Contains(asteroid))
            spawnedAsteroids.Remove(asteroid);

        Destroy(asteroid.gameObject);
    }

    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(gameTime);
        canClick = false;
        KillAsteroidTweens();
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    void KillAsteroidTweens()
    {
        // Move tweens are killed without completing, so their OnComplete never runs and the
        // leftover asteroids stay frozen where they are.
        StopCoroutine(spawnAsteroid);
        foreach (ObjectSequence os in spawnedAsteroids)
        {
            os.transform.DOKill();
        }
    }

    private void Update()
    {
        if(canClick)
        {
            // Only the sign of the pointer's world y matters; when the button is up, 0 moves the
            // ship neither way.
            if (Input.GetMouseButton(0))
                mousePositionY = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition).y;
            else
                mousePositionY = 0;
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)|| mousePositionY > 0)
            {
                // Bobbing is stopped before the step and restarted after it, so StartShipMove
                // takes the new y as the base to bob around.
                shipMover.StopShipMove();
                spaceshipTransform.position += Vector3.up * spaceshipSpeed * Time.deltaTime;
                if (spaceshipTransform.position.y > spaceshipMaxY)
                {
                    spaceshipTransform.position = new Vector3(spaceshipTransform.position.x, spaceshipMaxY, spaceshipTransform.position.z);
                }
                shipMover.StartShipMove();
            }

            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow) || mousePositionY < 0)
            {
                shipMover.StopShipMove();
                spaceshipTransform.position += Vector3.down * spaceshipSpeed * Time.deltaTime;
                if (spaceshipTransform.position.y < spaceshipMinY)
                {
                    spaceshipTransform.position = new Vector3(spaceshipTransform.position.x, spaceshipMinY, spaceshipTransform.position.z);
                }
                shipMover.StartShipMove();
            }
        }

    }


}
