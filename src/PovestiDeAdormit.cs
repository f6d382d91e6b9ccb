/*
 * A spoken story prompt plays, and the player must click the one character slot that shows a
 * character from that story. Each story asks charsToAskPerStory characters in turn. A correct
 * click clones the character and flies it into the story scene while the slots drop; the slots are
 * then refilled and rise again. A wrong click costs a life, and that slot cannot cost another one;
 * running out of lives calls die(0). Between stories a fade screen hides the reset, and once no
 * stories remain die(1) is called. canClick gates input across the tweens, coroutines and fade
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PovestiDeAdormit : MainGameScript
{
    /// <summary>
    /// Number of correct characters per story. It also sizes charsToMove and sets the range of
    /// turns from which the principal turn is drawn.
    /// </summary>
    public int charsToAskPerStory = 3;

    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    
    public ParticleSystemCleaner starsFX;
    public LifeHUD lifeHUD;

    public GameObject reListenButton;
    public AudioClip[] requirementClips;

    public ObjectSequence storySequence;

    /// <summary>
    /// One row per story, in the same order as the storySequence children. It holds the scene
    /// positions where each correct character lands, indexed by turn number.
    /// </summary>
    public MultiDimensionalGameObjectArray[] storyCharacterPositions;

    /// <summary>
    /// The character slots. Exactly one of them, chosen each turn, shows a character from the
    /// current story; the others show distractors.
    /// </summary>
    public ObjectSequence[] charactersSequences;

    public ObjectSequence charToInstantiate;

    public float characterMoveSpeed = 1f;

    public float characterScaleValue = 0.5f;
    public float characterWaitBeforeBlackScreen = 1f;

    public float charactersMoveDownY = -9f;

    public string principalKey = "principal";

    private FadeScreen FSCreen;

    private int currentStoryIndex;
    private int currentGoodCharacterIndex;
    /// <summary>
    /// The slot that holds the correct character this turn. A click counts as correct only if it
    /// lands on this slot.
    /// </summary>
    private int goodPositionIndex;

    private Randomizer rndStory, rndPosition, rndCharacter;

    /// <summary>
    /// Slots already clicked wrongly this turn. Clicks on them are ignored, so one slot can cost at
    /// most one life per turn.
    /// </summary>
    private List<ObjectSequence> badCharacterClicked;
    
    
    private bool canClick = false;

    private HappyFace targetHappyFace;
    
    private Transform targetTransform;
    
    private IEnumerator checkEnd;
    
    private IEnumerator waitForCharactersToReturn;

    private int charIndex;

    /// <summary>
    /// The clones placed into the current story, one per turn, indexed by charIndex.
    /// </summary>
    private ObjectSequence[] charsToMove;

    private Vector3[] charOriginalPositions;

    /// <summary>
    /// Positions within the story's good-name list of the last two good characters chosen. Both
    /// reset for each story. The non-principal picker redraws until it avoids both of them.
    /// </summary>
    private int lastGoodCharacterIndex = -1;
    private int lastGoodCharacterIndex2 = -1;

    /// <summary>
    /// The turn on which a character whose name contains principalKey must appear, unless one has
    /// already appeared.
    /// </summary>
    private int principalCharacterIndex;
    private bool isPrincipalCharAlreadyShown = false;
    private SoundManager sManager;
    private SoundClip goodFXSoundclip, badFXSoundclip;
    private List<SoundClip> requirementClipsList;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        requirementClipsList = sManager.addSounds(requirementClips, "VOICE");

        charIndex = 0;
        // Stories are drawn through rndStory, and its randomRule later reports whether any remain.
        // Random child indexes are drawn from the first slot's children and then applied to every
        // slot.
        rndStory = new Randomizer(storySequence.children, false);
        rndPosition = new Randomizer(charactersSequences, true);
        rndCharacter = new Randomizer(charactersSequences[0].children, true);
        
        reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;
        charOriginalPositions = new Vector3[charactersSequences.Length];

        for (int i = 0; i < charactersSequences.Length; i++)
        {
            charOriginalPositions[i] = charactersSequences[i].transform.position;
            // Every slot shares one click handler, which tells slots apart with Array.IndexOf.
            charactersSequences[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += CharacterClicked;
        }

        // The fade screen starts invisible. Its VISIBLE and INVISIBLE events drive the change from
        // one story to the next.
        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE,"foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;
        DoAsk();
    }

    private void DoAsk()
    {
        // Repeat avoidance and the principal rule apply within one story only, so both are reset
        // whenever a new story is asked.
        lastGoodCharacterIndex = -1;
        lastGoodCharacterIndex2 = -1;
        
        // Random.Range with int bounds excludes the maximum. For example, with 3 turns, a draw of
        // 2 makes the third turn the principal one.
        principalCharacterIndex = UnityEngine.Random.Range(0, charsToAskPerStory);
        isPrincipalCharAlreadyShown = false;
        charsToMove = new ObjectSequence[charsToAskPerStory];
        
        currentStoryIndex = rndStory.getRandom();
        storySequence.setCurrentChildIndex(currentStoryIndex);
        Debug.Log("Story asked: " + storySequence.CurrentChild.name);
        
        SetupCharacters();

        sManager.CleanUp();
        sManager.StopAll();
        // requirementClipsList is indexed by story, so the clips must be in the same order as the
        // storySequence children.
        requirementClipsList[currentStoryIndex].Play();
        CanClick();
    }

    private void SetupCharacters()
    {
        badCharacterClicked = new List<ObjectSequence>();

        // The correct slot is drawn again on every turn, so the correct character moves between
        // slots.
        goodPositionIndex = rndPosition.getRandom();
        
        int randomNumber;
        String randomName, adormitorName;

        List<string> removeNames = new List<string>();

        int i;

        // Finds a child of the correct slot whose name contains the story's name. That child is
        // then shown in the slot.
        currentGoodCharacterIndex = GetGoodCharacterIndex(
            storySequence.CurrentChild.name, charactersSequences[goodPositionIndex].children);

        
        charactersSequences[goodPositionIndex].setCurrentChildIndex(currentGoodCharacterIndex);
        
        adormitorName = charactersSequences[goodPositionIndex]
            .CurrentChild.name.ToLower();
        
        // If the correct character's name contains either of these story names, both listed print
        // copies are excluded from the distractors. The same applies to the two wolf copies for
        // the other pair of stories.
        if (adormitorName.Contains("alba-ca-zapada") || adormitorName.Contains("cenusareasa"))
        {
            removeNames.Add("print-cenusareasa-copy");
            removeNames.Add("print-alba-ca-zapada-copy (1)");
        }
            
        if (adormitorName.Contains("scufita-rosie") || adormitorName.Contains("cei-3-purcelusi"))
        {
            removeNames.Add("lup-scufita-rosie-copy");
            removeNames.Add("lup-cei-3-purcelusi-copy (1)");
        }
            
        for (i = 0; i < charactersSequences.Length; i++)
        {
            if (i != goodPositionIndex)
            {
                // The draw repeats until the name is neither excluded nor a name containing the
                // current story's name. This keeps the distractors wrong and unique across slots.
                do
                {
                    randomNumber = rndCharacter.getRandom();
                    randomName = charactersSequences[i].children[randomNumber].name.ToLower();
                } while (removeNames.Contains(randomName) || 
                         randomName.Contains(storySequence.CurrentChild.name.ToLower()));
                
                removeNames.Add(randomName);
                
                // After one print or lup distractor is chosen, both copies of that kind are
                // excluded. At most one of each kind can then appear.
                if (randomName.Contains("print"))
                {
                    removeNames.Add("print-cenusareasa-copy");
                    removeNames.Add("print-alba-ca-zapada-copy (1)");
                }
                
                if (randomName.Contains("lup"))
                {
                    removeNames.Add("lup-scufita-rosie-copy");
                    removeNames.Add("lup-cei-3-purcelusi-copy (1)");
                }
                
                charactersSequences[i].setCurrentChildIndex(randomNumber);
            }
        }
        
        
    }

    private void CanClick()
    {
        canClick = true;
    }

    private int GetGoodCharacterIndex(string storyToSearch, GameObject[] characterNames)
    {
        List<string> goodNames = new List<string>();
        
        for (var i = 0; i < characterNames.Length; i++)
            if (characterNames[i].name.ToLower().Contains(storyToSearch.ToLower()))
                goodNames.Add(characterNames[i].name.ToLower());

        // Once a principal character has appeared in this story, whether it was forced or drawn by
        // chance, later turns use only the plain random picker.
        if (isPrincipalCharAlreadyShown)
            return GetNotPrincipalGoodCharIndex(goodNames, characterNames);

        if (charIndex == principalCharacterIndex)
            return GetPrincipalCharIndex(goodNames, characterNames);
        else
            return GetNotPrincipalGoodCharIndex(goodNames, characterNames);
    }

    private int GetPrincipalCharIndex(List<String> goodNames, GameObject[] characterNames)
    {
        isPrincipalCharAlreadyShown = true;
        List<string> names = new List<string>();

        for (var i = 0; i < goodNames.Count; i++)
            if ((goodNames[i].Contains(principalKey.ToLower())))
                names.Add(goodNames[i]);
        
        
        // Picks one of the story's good names that contain principalKey.
        int randomIndex = UnityEngine.Random.Range(0, names.Count);
        string principalCharSelected = names[randomIndex];
        
        // Stores the principal's position in goodNames in the repeat history and moves the
        // previous entry into the second slot.
        for (var i = 0; i < goodNames.Count; i++)
        {
            if (principalCharSelected == goodNames[i].ToLower())
            {
                lastGoodCharacterIndex2 = lastGoodCharacterIndex;
                lastGoodCharacterIndex = i;
                break;
            }
        }

        
        
        // Turns the chosen name back into a child index of the slot. If no name matches, the
        // result is 0.
        for (var i = 0; i < characterNames.Length; i++)
            if (principalCharSelected == characterNames[i].name.ToLower())
                return i;
        
        return 0;
    }

    private int GetNotPrincipalGoodCharIndex(List<String> goodNames, GameObject[] characterNames)
    {
        int indexOfRandom;

        // Redraws until the index differs from both of the last two picks. For example, after
        // picks 0 and 2 from four names, only 1 or 3 can come next.
        do
        {
            indexOfRandom = UnityEngine.Random.Range(0, goodNames.Count);
        } while (indexOfRandom == lastGoodCharacterIndex || indexOfRandom == lastGoodCharacterIndex2);

        lastGoodCharacterIndex2 = lastGoodCharacterIndex;
        lastGoodCharacterIndex = indexOfRandom;
        
        string randomCharSelected = goodNames[indexOfRandom];

        // A principal character drawn by chance also counts, so the forced principal turn is
        // skipped later.
        if (randomCharSelected.Contains(principalKey.ToLower()))
        {
            isPrincipalCharAlreadyShown = true;
        }

        for (var i = 0; i < characterNames.Length; i++)
            if (randomCharSelected == characterNames[i].name.ToLower())
                return i;
            
        return 0;
    }


    private void CharacterClicked(ObjectSequence target, MouseEventType type)
    {
        // Only mouse-up events count, and only while clicks are allowed, on slots not already
        // marked wrong this turn.
        if (type == MouseEventType.MOUSE_UP && canClick && !badCharacterClicked.Contains(target))
        {
            if(Array.IndexOf(charactersSequences, target) == goodPositionIndex)
            {
                canClick = false;
                Debug.Log("Good!");
                goodFXSoundclip.Play();
                
                // The clone is what flies into the scene. The clicked slot is hidden and later
                // reactivated for the next turn.
                charsToMove[charIndex] = Instantiate(charToInstantiate, target.transform.position, 
                    target.transform.rotation);
                charsToMove[charIndex].setCurrentChildIndex(target.CurrentChildIndex);
                // The clone is parented under the current story's child, so it belongs to that
                // story's scene.
                charsToMove[charIndex].transform.parent = storySequence.CurrentChild.transform;

                target.gameObject.SetActive(false);
                
                targetHappyFace = charsToMove[charIndex].CurrentChild.GetComponent<HappyFace>();
                targetHappyFace.Refresh();
                targetHappyFace.DoHappyFace();

                // The sorting order equals the turn number, so each later character draws above
                // the earlier ones. For example, the third character gets order 2.
                targetHappyFace.ChangeSortingOrder(charIndex);
                
                
                targetTransform = charsToMove[charIndex].transform;
                
                Instantiate(starsFX, targetTransform.position, Quaternion.identity);

                // All slots drop to charactersMoveDownY while the clone travels.
                // AskAnotherCharacter raises them again.
                for (int i = 0; i < charactersSequences.Length; i++)
                {
                    charactersSequences[i].transform.DOMoveY(charactersMoveDownY, characterMoveSpeed)
                        .SetEase(Ease.Linear);
                }
        
                targetTransform.DOScale(characterScaleValue, characterMoveSpeed).SetEase(Ease.Linear);
        
                // The clone lands at this story's position for the current turn. CheckEnd starts
                // only once it arrives.
                targetTransform.DOMove(storyCharacterPositions[currentStoryIndex][charIndex].transform.position, 
                    characterMoveSpeed)
                    .SetEase(Ease.Linear).OnComplete(
                        () =>
                        {
                            checkEnd = CheckEnd();
                            StartCoroutine(checkEnd);
                        });
            }
            else
            {
                Debug.Log("Bad!");
                badFXSoundclip.Play();

                // Marking the slot means a repeated click on the same wrong slot costs no further
                // life.
                badCharacterClicked.Add(target);
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD!");
                    die(0);
                }

            }
        }
    }


    IEnumerator CheckEnd()
    {
        yield return new WaitForSeconds(characterWaitBeforeBlackScreen);
        // Advancing the turn here means the next correct clone goes into the next charsToMove slot
        // and the next scene position.
        charIndex++;
        if (charIndex >= charsToAskPerStory)
        {
            // When the story randomizer has nothing left, every story has been played and the game
            // is won.
            if (!rndStory.randomRule.hasNumbersLeft())
            {
                Debug.Log("END GAME GOOD!");
                die(1);
            }
            else
            {
                // Its VISIBLE event resets the slots and asks the next story. Its INVISIBLE event
                // turns clicking back on.
                FSCreen.FadeInOut(0.7f, 0.5f);
            }
        }
        else
        {
            AskAnotherCharacter();
        }
    }

    void AskAnotherCharacter()
    {
        // The slots are refilled before they rise, and the slot hidden by the correct click is
        // reactivated.
        SetupCharacters();
        for (int i = 0; i < charactersSequences.Length; i++)
        {
            if (!charactersSequences[i].gameObject.activeSelf) charactersSequences[i].gameObject.SetActive(true);
            charactersSequences[i].transform.DOMoveY(charOriginalPositions[i].y, characterMoveSpeed)
                .SetEase(Ease.Linear);
        }
        
        // Clicking is turned on again only after a wait equal to the rise duration.
        waitForCharactersToReturn = WaitForCharactersToReturn(characterMoveSpeed);
        StartCoroutine(waitForCharactersToReturn);
    }

    IEnumerator WaitForCharactersToReturn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        CanClick();
    }


    private void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        // Replays the prompt only while clicks are allowed and the clip is not already playing, so
        // repeated presses do not restart it.
        if (type == MouseEventType.MOUSE_UP && canClick && !sManager.IsPlaying(requirementClipsList[currentStoryIndex]))
        {
            requirementClipsList[currentStoryIndex].Play();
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
            // While the screen is covered, slots snap back to their saved positions instead of
            // tweening.
            charIndex = 0;

            for (int i = 0; i < charactersSequences.Length; i++)
            {
                charactersSequences[i].transform.position = charOriginalPositions[i];
                if (!charactersSequences[i].gameObject.activeSelf) charactersSequences[i].gameObject.SetActive(true);
            }
            // DoAsk turns clicking on, so canClick is cleared right after. Input returns only once
            // the fade is invisible again.
            DoAsk();
            canClick = false;
        }
    }

}
