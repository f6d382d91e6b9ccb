/*
 * Runs a counting round: a count is drawn, played as that many circle sounds while circles light
 * up one by one, and the player presses the click button showing that number. DoAsk picks the
 * count and starts DoSoundCircles, which allows clicks only when the sounds are done.
 * ClickButtonClicked judges each press, and a wrong button costs at most one life per round. A
 * right answer reveals the number in the next show slot, clears the circles and spawns a star
 * effect. When that effect ends, the game either asks again or ends with die(1) once every show
 * slot is filled; running out of lives ends it with die(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class NumbersClickSixTimes : MainGameScript
{
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip circleSound;

    public ParticleSystemCleaner starsFX;
    public LifeHUD lifeHUD;
    public GameObject reListenButton;

    public ObjectSequence[] soundCircles;
    public ObjectSequence[] showButtons;
    public ObjectSequence[] showNumbers;
    public ObjectSequence[] clickButtons;
    public ObjectSequence[] clickNumbers;

    Randomizer rndNumbers;
    int currentNumber;
    int currentShowNumberIndex;
    public float soundCircleIntervalTime = 0.2f;
    IEnumerator doSoundCircles;
    IEnumerator clickButtonEffect;
    List<ObjectSequence> badButtonsClicked;

    bool canClick;
    bool reListenSoundsInProgress;

    SoundManager sManager;
    SoundClip goodFXSoundclip;
    SoundClip badFXSoundclip;
    SoundClip circleSoundclip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        circleSoundclip = sManager.addSound(circleSound, "SFX");

        rndNumbers = new Randomizer(soundCircles, true);

        reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

        foreach (ObjectSequence s in clickButtons)
        {
            // Every click button reports to the same handler, which identifies the button by its
            // position in clickButtons.
            s.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += ClickButtonClicked;
        }

        currentShowNumberIndex = 0;

        DoAsk();
    }

    void DoAsk()
    {
        // A fresh list each round, so buttons pressed wrongly in an earlier round can be pressed
        // again.
        badButtonsClicked = new List<ObjectSequence>();

        // Index plus one gives the count: index 2 asks for 3 sounds, so DoSoundCircles uses
        // circles 0 to 2.
        currentNumber = rndNumbers.getRandom(false) + 1;

        Debug.Log("Asking for: " + currentNumber.ToString());

        // Keeps the re-listen button inactive until the sounds have finished.
        reListenSoundsInProgress = true;

        doSoundCircles = DoSoundCircles(true);
        StartCoroutine(doSoundCircles);
    }

    /// <summary>
    /// Plays circleSound currentNumber times, soundCircleIntervalTime apart. When colorizeCircles
    /// is true, circle i shows child i + 1, so circle 0 shows child 1. Clicks are allowed only at
    /// the end, so no answer can be given mid-count.
    /// </summary>
    IEnumerator DoSoundCircles(bool colorizeCircles)
    {
        for (int i = 0; i < currentNumber; i++)
        {
            if (colorizeCircles)
            {
                soundCircles[i].setCurrentChildIndex(i + 1);
            }

            circleSoundclip.Play();

            yield return new WaitForSeconds(soundCircleIntervalTime);
        }

        reListenSoundsInProgress = false;
        canClick = true;
    }

    private void ClickButtonClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.PRESS)
        {
            if (canClick)
            {
                if (!badButtonsClicked.Contains(target))
                {
                    clickButtonEffect = ClickButtonEffect(target);
                    StartCoroutine(clickButtonEffect);

                    // The button's position selects the paired entry in clickNumbers; the two
                    // arrays match by index.
                    int targetIndex = System.Array.IndexOf(clickButtons, target);

                    // The number shown is the child index plus one, the same offset as
                    // currentNumber: child 3 means the number 4.
                    if (clickNumbers[targetIndex].CurrentChildIndex + 1 == currentNumber)
                    {
                        // Clicking stays off until the next DoAsk has finished its sounds.
                        canClick = false;
                        Debug.Log("Good!");

                        goodFXSoundclip.Play();

                        // Fills the current show slot with the pressed number's child index, then
                        // advances to the next slot.
                        showButtons[currentShowNumberIndex].setCurrentChildIndex(1);
                        showNumbers[currentShowNumberIndex].setCurrentChildIndex(clickNumbers[targetIndex].CurrentChildIndex);
                        showNumbers[currentShowNumberIndex].gameObject.SetActive(true);
                        currentShowNumberIndex++;

                        foreach (ObjectSequence s in soundCircles)
                        {
                            if (s.CurrentChildIndex != 0)
                            {
                                s.setCurrentChildIndex(0);
                            }
                        }

                        // The next round, or the end of the game, waits for this effect to report
                        // that it is done.
                        ParticleSystemCleaner starsInstance = Instantiate(starsFX, target.transform.position, Quaternion.identity);
                        starsInstance.ParticleSystemDone += StarsFX_ParticleSystemDone;
                    }
                    else
                    {
                        Debug.Log("Bad!");

                        badFXSoundclip.Play();

                        badButtonsClicked.Add(target);

                        // The wrong button is already in badButtonsClicked, so pressing it again
                        // is ignored and costs no further life.
                        if (lifeHUD.decreaseLifes() <= 0)
                        {
                            canClick = false;
                            Debug.Log("END GAME BAD!");

                            die(0);
                        }

                    }
                }
            }
        }
    }

    private void StarsFX_ParticleSystemDone(ParticleSystemEvent target)
    {
        // Each right answer fills one show slot, so the game is won after showButtons.Length
        // correct answers.
        if (currentShowNumberIndex >= showButtons.Length)
        {
            Debug.Log("END GAME GOOD!");

            die(1);
        }
        else
        {
            DoAsk();
        }
    }

    IEnumerator ClickButtonEffect(ObjectSequence target)
    {
        target.setCurrentChildIndex(1);

        yield return new WaitForSeconds(0.2f);

        target.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Replays the count without lighting the circles. It works only after the first playback has
    /// ended and while an answer is still open, and never starts a second playback over a running
    /// one.
    /// </summary>
    void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESS)
        {
            if (canClick)
            {
                if (!reListenSoundsInProgress)
                {
                    reListenSoundsInProgress = true;

                    doSoundCircles = DoSoundCircles(false);
                    StartCoroutine(doSoundCircles);
                }
            }
        }
    }
}
