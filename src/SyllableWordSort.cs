/*
 * Runs rounds of a sorting game. In each round a picture slides in, its word is spoken, and the
 * player clicks the answer box whose index equals the word's category. Categories come from a
 * shuffled list that holds 0, 1 and 2 twice each. A correct click flies a copy of the word text
 * into the box's free word slot. When the star effect finishes, the next round starts, or die(1)
 * is called once none remain. A wrong box costs one life per round, and running out calls die(0).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.GameUtil.Highlighter;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SyllableWordSort : MainGameScript
{

    public LifeHUD _lifeHud;

    public AudioClip _goodFXClip;

    public AudioClip _badFXClip;


    /// <summary>
    /// Voice clips that PlaySound looks up by name in the VOICE layer. Their names must match the
    /// names of the text children.
    /// </summary>
    public AudioClip[] _clips;

    public ParticleSystemCleaner _starEffectFX;


    public GameObject[] _answerBoxes;


    public ObjectSequence _imageSequence;

    public ObjectSequence _imageTextSequence;


    public Transform _imageTransform;

    public GameObject _relistenButton;


    /// <summary>
    /// Indexed by answer box. Each entry holds that box's two word slots, which are filled in
    /// order.
    /// </summary>
    public MultiDimensionalArray<ObjectSequence>[] _boxWordsSequence;

    private Randomizer _sequenceRandom;

    private Randomizer[] _wordSequenceRandomnes;

    private SoundClip _goodFXSoundClip;

    private SoundClip _badFXSoundClip;

    /// <summary>
    /// Each category appears twice. Each box therefore receives two correct words over all rounds,
    /// which matches its two word slots.
    /// </summary>
    private int[] _sequence = {0, 1, 2, 0, 1, 2};

    private bool _canClick = false;

    private string soundToPlay = "";

    /// <summary>
    /// Boxes clicked wrongly this round. The list is recreated in DoAsk, so a wrong box costs a
    /// life only once per round.
    /// </summary>
    private List<GameObject> _clickeBoxes;


    void Start()
    {
        SoundManager.reset();
        _goodFXSoundClip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
        _badFXSoundClip = SoundManager.getInstance().addSound(_badFXClip, "SFX");
        SoundManager.getInstance().addSounds(_clips, "VOICE");
        
        // The category order is shuffled once. The value drawn from _sequenceRandom is then used
        // as an index into _sequence.
        ArrayUtils.randomize<int>(ref _sequence);
        _sequenceRandom = new Randomizer(_sequence, false);

        // One word randomizer per category. Each spans the children of that category's picture
        // group under _imageSequence.
        _wordSequenceRandomnes = new Randomizer[]
        {
            new Randomizer(0, _imageSequence.GetSavedComponentAt<Transform>(0).childCount - 1),
            new Randomizer(0, _imageSequence.GetSavedComponentAt<Transform>(1).childCount - 1),
            new Randomizer(0, _imageSequence.GetSavedComponentAt<Transform>(2).childCount - 1)
        };

        foreach (GameObject box in _answerBoxes)
        {
            box.AddComponent<MouseEventSystem>().MouseEvent += OnAnswerBoxClick;
        }

        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        DoAsk();
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_UP && _canClick)
        {
            PlaySound();
        }
    }

    private void OnAnswerBoxClick(GameObject target, MouseEventType type)
    {
        // Any mouse-up on a box stops and cleans up all sounds, even while clicks are blocked.
        if (type == MouseEventType.MOUSE_UP)
        {
            SoundManager.getInstance().StopAll();
            SoundManager.getInstance().CleanUp();
        }
        if (type == MouseEventType.MOUSE_UP && _canClick)
        {
            int index = Array.IndexOf(_answerBoxes, target);
            // The box index must equal the category of the round last drawn.
            if (index == _sequence[_sequenceRandom.randomRule.getLastBlock()])
            {
                _canClick = false;
                Debug.Log("Good!");
                _goodFXSoundClip.Play();

                var words = _boxWordsSequence[index].elements;
                // Takes the first inactive slot. If the first is already shown, the word goes to
                // the second.
                Transform childToMove = (words[0].gameObject.activeSelf) ? words[1].transform : words[0].transform;

                SpriteRenderer childAlphaSprite = (_imageTextSequence.CurrentChild.GetComponent<ObjectSequence>()
                    .CurrentChild.GetComponent<SpriteRenderer>());

                Transform imageChildToMove = Instantiate(
                    _imageTextSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform,
                    _imageTextSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.transform.position,
                    transform.rotation);

                var boxWordToActivate = (words[0].gameObject.activeSelf) ? words[1] : words[0];
                
                // The source text is hidden at once, so only the flying copy is visible.
                childAlphaSprite.DOFade(0, 0);
                imageChildToMove.DOMove(childToMove.position, 0.5f).SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        boxWordToActivate.gameObject.SetActive(true);
                        // The slot shows the category's text group, then the same word index
                        // inside it, and fades it in from 0.
                        boxWordToActivate.setCurrentChildIndex(_imageTextSequence.CurrentChildIndex);
                        ObjectSequence currentActiveBox =
                            boxWordToActivate.CurrentChild.GetComponent<ObjectSequence>();

                        uint randomIndex = _imageTextSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex;
                        
                        currentActiveBox.setCurrentChildIndex(randomIndex);
                        SpriteRenderer spriteToFade =
                            currentActiveBox.CurrentChild.GetComponent<SpriteRenderer>();


                        spriteToFade.DOFade(1f, 0.5f)
                            .From(0f);

                        ParticleSystemCleaner particle = Instantiate(_starEffectFX, target.transform.position,
                            transform.rotation);
                        // The next round starts from EffectDone, after the star particles finish.
                        particle.ParticleSystemDone += EffectDone;

                        // The picture slides off to the right. DoAsk slides it back in.
                        _imageTransform.DOMoveX(14, 0.5f).SetEase(Ease.InOutBack);
                        Destroy(imageChildToMove.gameObject);
                    });
            }
            else
            {
                // Repeat clicks on the same wrong box this round do nothing.
                if (_clickeBoxes.Contains(target))
                {
                    return;
                }
                _clickeBoxes.Add(target);
                _badFXSoundClip.Play();

                if (_lifeHud.decreaseLifes() <= 0)
                {
                    _canClick = false;
                    Debug.Log("YOU LOSE....CRY!");
                    die(0);
                }

                Debug.Log("Bad!");
            }
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        // Once every entry of _sequence has been drawn, the game is won.
        if (!_sequenceRandom.randomRule.hasNumbersLeft())
        {
            Debug.Log("Game done!");
            die(1);
        }
        else
        {
            DoAsk();
        }
    }


    void DoAsk()
    {
        // The picture slides from x 14 to 5. _canClick is also set directly below, so answers are
        // accepted during the slide.
        _imageTransform.DOMoveX(5, 0.5f).SetEase(Ease.OutBack).From(14).OnComplete(delegate()
        {
            _canClick = true;
        });
        
        // Draws the next category. Both the picture and text sequences switch to that category's
        // group.
        _imageSequence.setCurrentChildIndex(_sequence[_sequenceRandom.getRandom()]);
        _imageTextSequence.setCurrentChildIndex(_sequence[_sequenceRandom.randomRule.getLastBlock()]);
        
        ObjectSequence groupImages = _imageSequence.CurrentChild.GetComponent<ObjectSequence>();
        
        ObjectSequence groupTexts = _imageTextSequence.CurrentChild.GetComponent<ObjectSequence>();
        
        // Picks a random word within the category. The text group uses the same index, so the
        // picture and the word match.
        groupImages.setCurrentChildIndex(_wordSequenceRandomnes[_sequence[_sequenceRandom.randomRule.getLastBlock()]].getRandom());

        groupTexts.setCurrentChildIndex(groupImages.CurrentChildIndex);

        soundToPlay = groupTexts.CurrentChild.name;
        

        _canClick = true;
        _clickeBoxes = new List<GameObject>();

        Debug.Log($"Asking for: {soundToPlay} with {_sequence[_sequenceRandom.randomRule.getLastBlock()]} syllables!");
        
        PlaySound();
    }

    private void PlaySound()
    {
        // Plays the word's voice clip unless it is already playing.
        if (!SoundManager.getInstance().IsPlaying(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(soundToPlay)))
        {
            SoundManager.getInstance().Play(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(soundToPlay));
        }
    }
}
