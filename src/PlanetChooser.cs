/*
 * Runs a quiz in which a voice clip states a requirement and the player clicks one of two planets.
 * DoAsk starts each question: it picks a set, places the good planet at element 0 or 1, attaches
 * click handlers and plays the set's clip. A right click plays stars. When they finish, the game
 * either stops the ships and wins with die(1) after toAsk questions, or fades the screen. The
 * fade's VISIBLE event stops the ships and calls DoAsk, and its INVISIBLE event reopens clicks.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;
using UnityEngine;

public class PlanetChooser : MainGameScript
{
    #region Inspector
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    /// <summary>
    /// Indexed by set index, like planets, so both need an entry for every child of sets.
    /// </summary>
    public AudioClip[] requirementClips;
    public ParticleSystemCleaner starsFX;
    public LifeHUD lifeHUD;
    public GameObject reListenButton;
    public int toAsk = 6;

    public ObjectSequence sets;
    public MultiDimensionalSpriteArray[] planets;

    #endregion

    #region Private properties
    private int goodPlanetIndex;
    private List<GameObject> badPlanetsClicked;
    private FadeScreen FSCreen;
    private Randomizer rndSet;
    private int currentSetIndex;
    private int asked = 0;
    private bool canClick;

    //Sounds
    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip goodFXSoundclip;
    private EduUtils.Sound.SoundClip badFXSoundclip;
    private List<EduUtils.Sound.SoundClip> requirementClipsList;


    #endregion

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        requirementClipsList = sManager.addSounds(requirementClips, "VOICE");

        //Asked count
        asked = 0;

        rndSet = new Randomizer(sets.children, true);

        reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        DoAsk();
    }

    private void DoAsk()
    {
        // Counts questions started, so with toAsk 6 the right answer to the sixth question ends
        // the game.
        asked++;
        //Empty this array
        badPlanetsClicked = new List<GameObject>();

        //Load sets
        currentSetIndex = rndSet.getRandom();
        sets.setCurrentChildIndex(currentSetIndex);

        //Check which planet to load as GoodPlanet
        goodPlanetIndex = 0;
        // The good planet is element 0 by default. Half the time the two planets swap their shown
        // children, so element 1 now shows the good one; for example, children 3 and 5 become 5
        // and 3.
        if (Random.Range(0f, 1f) > 0.5f)
        {
            goodPlanetIndex = 1;
            uint temp = planets[currentSetIndex][0].CurrentChildIndex;
            planets[currentSetIndex][0].setCurrentChildIndex(planets[currentSetIndex][1].CurrentChildIndex);
            planets[currentSetIndex][1].setCurrentChildIndex(temp);
        }

        //Set listeners to planets
        foreach (ObjectSequence objSeq in planets[currentSetIndex].elements)
            objSeq.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += PlanetClicked;


        sManager.CleanUp();

        sManager.StopAll();
        // StopAll silences anything still playing before this set's clip starts.
        requirementClipsList[currentSetIndex].Play();
        canClick = true;

    }

    private void PlanetClicked(GameObject target, MouseEventType type)
    {
        // badPlanetsClicked holds the wrong planets clicked this question, so each costs one life.
        // DoAsk empties it.
        if (type == MouseEventType.FIRST_DOWN && canClick && !badPlanetsClicked.Contains(target))
        {
            // Handlers sit on each planet's shown child, so the parent's ObjectSequence is looked
            // up in the set's elements, and its position is compared with goodPlanetIndex.
            if (System.Array.IndexOf(planets[currentSetIndex].elements, target.transform.parent.gameObject.GetComponent<ObjectSequence>()) == goodPlanetIndex)
            {
                Debug.Log("Good!");
                goodFXSoundclip.Play();
                canClick = false;
                ParticleSystemCleaner effect = Instantiate(starsFX, target.transform.position, Quaternion.identity);
                effect.ParticleSystemDone += StarsFX_ParticleSystemDone;
            }
            else
            {
                Debug.Log("Bad!");
                badFXSoundclip.Play();
                badPlanetsClicked.Add(target);
                int lifesLeft = lifeHUD.decreaseLifes();
                // At zero lives, clicks close and die(0) ends the game.
                if (lifesLeft <= 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD!");
                    die(0);
                }
            }
        }
    }

    private void StarsFX_ParticleSystemDone(ParticleSystemEvent target)
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            planets[currentSetIndex][0].gameObject.GetComponent<ShipMover>().StopShipMove();
            planets[currentSetIndex][1].gameObject.GetComponent<ShipMover>().StopShipMove();
            die(1);
            return;
        }
        FSCreen.FadeInOut(0.5f, 0.3f);
    }

    private void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        // Replays only while clicks are open and the clip is not already playing, so presses
        // cannot stack the voice.
        if (type == MouseEventType.FIRST_DOWN && canClick && !sManager.IsPlaying(requirementClipsList[currentSetIndex]))
        {
            requirementClipsList[currentSetIndex].Play();
        }
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
        else if (state == FadeState.VISIBLE)
        {
            // While the screen is covered, the current set's ships stop before DoAsk shows the
            // next set.
            planets[currentSetIndex][0].gameObject.GetComponent<ShipMover>().StopShipMove();
            planets[currentSetIndex][1].gameObject.GetComponent<ShipMover>().StopShipMove();
            DoAsk();
        }
    }
}
