/*
 * Runs a spelling game: a random animal is shown and its voice clip played, and the player presses
 * letter buttons to spell its name slot by slot while a blinking cursor marks the next slot.
 * Finishing a word plays a star effect. After toAsk words it wins with die(1); otherwise a fade
 * screen covers the scene, DoAsk sets up the next animal while it is hidden, and clicks return
 * once the screen clears. Each wrong letter costs a life and losing the last ends with die(0).
 */
using UnityEngine;
using EduUtils.Visual;
using System.Collections;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Data;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Interface;

public class TypeAnimalWords : MainGameScript
{
    public float blinkingCursorTimer=0.4f;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip[] requirementClips;
    public int toAsk=6;
    public ParticleSystemCleaner starsFX;

    public LifeHUD lifeHUD;
    public GameObject reListenButton;

    public ObjectSequence animalSequence;
    public ObjectSequence[] lettersToPress;
    public MultiDimensionalSpriteArray[] lettersWritten;
    public Transform blinkingCursor;


    private FadeScreen FSCreen;
    private Randomizer rndAnimal;
    private int goodAnimalIndex;
    private int currentLetterWrittenIndex;
    /// <summary>
    /// Letters already pressed wrong at the current slot; they are ignored until the slot advances
    /// or a new word starts.
    /// </summary>
    private List<ObjectSequence> badLetterClicked;
    private IEnumerator blinkingCursorEffect;
    private int asked = 0;
    private bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXSoundclip;
    private SoundClip badFXSoundclip;
    private List<SoundClip> requirementClipsList;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        requirementClipsList = sManager.addSounds(requirementClips, "VOICE");

        asked = 0;
        rndAnimal = new Randomizer(animalSequence.children, true);
        MouseEventSystem mouseSystem = reListenButton.AddComponent<MouseEventSystem>();
        mouseSystem.MouseEvent += ReListenButtonClicked;

        foreach (ObjectSequence os in lettersToPress)
        {
            os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += LetterPressed;
        }

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        DoAsk();
    }

    void DoAsk()
    {
        asked++;
        badLetterClicked = new List<ObjectSequence>();
        // One index picks the animal child, its row of letter slots in lettersWritten and its clip
        // in requirementClipsList, so all three must be in the same order.
        goodAnimalIndex = rndAnimal.getRandom();
        animalSequence.setCurrentChildIndex(goodAnimalIndex);

        currentLetterWrittenIndex = 0;
        blinkingCursor.position = new Vector3(lettersWritten[goodAnimalIndex][0].transform.position.x, blinkingCursor.position.y, blinkingCursor.position.z);

        // The cursor is narrowed to half width over a slot whose letter is named "i".
        if (lettersWritten[goodAnimalIndex][0].CurrentChild.name == "i")
        {
            blinkingCursor.localScale = new Vector3(.5f, 1, 1);
        }
        else
        {
 
            blinkingCursor.localScale = Vector3.one;
        }

        blinkingCursorEffect = BlinkingCursorEffect();
        // A cursor hidden at the end of the previous word reappears on this coroutine's first
        // toggle.
        StartCoroutine(blinkingCursorEffect);

        sManager.CleanUp();
        sManager.StopAll();
        requirementClipsList[goodAnimalIndex].Play();
        canClick = true;
    }

    int GetLetterIndex(ObjectSequence letterWritten,string animalCurrentLetter)
    {
        for(int i=0;i<letterWritten.children.Length;i++)
        {
            if(letterWritten.children[i].name.ToLower()==animalCurrentLetter)
            {
                return i;
            }
        }
        return 0;
    }

    void LetterPressed(ObjectSequence target, MouseEventType type)
    {
        if(type==MouseEventType.MOUSE_DOWN && canClick && !badLetterClicked.Contains(target))
        {
            // Letters are compared by lower-cased child names, so case differences between buttons
            // and slots don't matter.
            if(target.CurrentChild.name.ToLower()==lettersWritten[goodAnimalIndex][currentLetterWrittenIndex].CurrentChild.name.ToLower())
            {
                Debug.Log("Good!");
                goodFXSoundclip.Play();
                LetterScript ls = lettersWritten[goodAnimalIndex][currentLetterWrittenIndex].CurrentChild.GetComponent<LetterScript>();
                ls.spriteRenderer.sprite = ls.blueLetter;
                currentLetterWrittenIndex++;
                // The word length is the animal child's name length: a four-letter name finishes
                // when the index reaches 4 after the fourth correct press.
                if(currentLetterWrittenIndex>= animalSequence.CurrentChild.name.Length)
                {
                    canClick = false;
                    // Clicks stay off through the effect; StarsFX_ParticleSystemDone picks the
                    // next step once it ends.
                    ParticleSystemCleaner ps = Instantiate(starsFX, animalSequence.transform.position, Quaternion.identity);
                    ps.ParticleSystemDone += StarsFX_ParticleSystemDone;
                    StopCoroutine(blinkingCursorEffect);
                    blinkingCursor.gameObject.SetActive(false);
                }
                else
                {
                    // A new slot starts, so letters rejected at the previous one may be pressed
                    // again.
                    badLetterClicked = new List<ObjectSequence>();
                    Instantiate(starsFX, target.transform.position, Quaternion.identity);
                    blinkingCursor.position = new Vector3(lettersWritten[goodAnimalIndex][currentLetterWrittenIndex].transform.position.x, blinkingCursor.position.y, blinkingCursor.position.z);
                    if (lettersWritten[goodAnimalIndex][currentLetterWrittenIndex].CurrentChild.name == "i")
                    {
                        blinkingCursor.localScale = new Vector3(.5f, 1, 1);
                    }
                    else
                    {

                        blinkingCursor.localScale = Vector3.one;
                    }
                }

                
            }
            else
            {
                Debug.Log("Bad!");
                badFXSoundclip.Play();
                badLetterClicked.Add(target);
                if(lifeHUD.decreaseLifes()<=0)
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
        // asked is raised at the start of each DoAsk, so it counts the word just finished: with
        // toAsk 6, the sixth completed word wins.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            StopCoroutine(blinkingCursorEffect);
            die(1);
        }
        else
        {
            FSCreen.FadeInOut(.5f,.3f);
        }
    }

    void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // The clip restarts only when it is not already playing, so repeated taps don't stack
            // voices.
            if(!sManager.IsPlaying(requirementClipsList[goodAnimalIndex]))
                requirementClipsList[goodAnimalIndex].Play();
        }
    }

    IEnumerator BlinkingCursorEffect()
    {
        while(true)
        {
            yield return new WaitForSeconds(blinkingCursorTimer);
            // Toggles after each wait, so the cursor stays on and then off for blinkingCursorTimer
            // seconds each.
            blinkingCursor.gameObject.SetActive(!blinkingCursor.gameObject.activeSelf);
        }
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if(state==FadeState.INVISIBLE)
        {
            canClick = true;
        }
        else if(state==FadeState.VISIBLE)
        {
            DoAsk();
            // DoAsk turns clicks on, so they are switched off again here until the fade clears and
            // the INVISIBLE event enables them.
            canClick = false;
        }
    }
}
