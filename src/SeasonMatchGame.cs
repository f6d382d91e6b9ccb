/*
 * Runs a season-order round: the main sequence _seasons[0] shows a random season, and the player
 * presses the answer sequence showing the season that follows it, wrapping around. DoAsk picks the
 * season and its successor, then fills the answer slots in shuffled order with the successor and
 * two draws from a second randomizer. MoveIn slides everything into place, plays the season's
 * voice and enables clicks. A right press fades the other answers and moves the chosen one beside
 * the main season. DispatchSeasonPairComplete then ends the game with die(1), or starts a fade
 * whose VISIBLE state asks again and whose INVISIBLE state moves the pieces in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Common;
using EduUtils.Interface;

public class SeasonMatchGame : MainGameScript
{

    public AudioClip[] _seasonsClips;
    public AudioClip[] _seasonAnswerClips;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;

    public ObjectSequence[] _seasons;

    public LifeHUD _lifeHud;
    public Transform _arrowTransform;

    public GameObject _relistenButton;

    SoundClip _goodFXSoundClip;
    SoundClip _badFXSoundClip;
    List<SoundClip> _seasonsSoundClipsList;
    List<SoundClip> _seasonsAnswerSoundClipsList;

    Randomizer _seasonRandom;
    int _currentSeasonIndex;
    int _nextSeasonIndex;

    public float _moveInDuration = 0.5f;
    public Ease _moveInEase = Ease.OutBack;
    /// <summary>
    /// The spot beside the main season where a correct answer is moved.
    /// </summary>
    readonly Vector3 _seasonCorrectPosition = new Vector3(4.62f, 0.26f, 0);
    ObjectSequence _mainSeason;
    bool _canClick;
    List<ObjectSequence> _clickedSeasons;
    FadeScreen _fsScreen;

    public void Start()
    {
        SoundManager.reset();

        _goodFXSoundClip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
        _badFXSoundClip = SoundManager.getInstance().addSound(_badFXClip, "SFX");
        _seasonsSoundClipsList = SoundManager.getInstance().addSounds(_seasonsClips, "VOICE");
        _seasonsAnswerSoundClipsList = SoundManager.getInstance().addSounds(_seasonAnswerClips, "VOICE");

        _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        // Slot 0 is the question; the later slots hold the answers.
        _mainSeason = _seasons[0];
        if (_mainSeason == null)
        {
            Debug.LogError("Season at position 0 not found!");
            return;
        }


        _fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground99");
        _fsScreen.FadeEvent += Fade;

        // Draws from the main sequence's children, so a season index is a child index; the answer
        // slots, the clip lists and the click check all use the same numbering.
        _seasonRandom = new Randomizer(_seasons[0].children, false);

        // DoAsk lays out the answers before MoveIn brings them on screen and enables clicks.
        DoAsk();

        StartCoroutine(MoveIn());

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESS)
        {
            if (_canClick)
            {
                SoundManager.getInstance().CleanUp();
                // Replays the current season's voice only if it is not already playing, so
                // repeated presses do not stack it.
                if (!SoundManager.getInstance().IsPlaying(_seasonsSoundClipsList[_seasonRandom.randomRule.getLastBlock()]))
                {
                    _seasonsSoundClipsList[_seasonRandom.randomRule.getLastBlock()].Play();
                }
            }
        }
    }

    /// <summary>
    /// While the screen is covered, the next question is laid out unseen; once the screen is clear
    /// again, the pieces move in.
    /// </summary>
    void Fade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            DoAsk();
        }
        else if (state == FadeState.INVISIBLE)
        {
            StartCoroutine(MoveIn());
        }
    }

    void DoAsk()
    {
        int seasonCount = _seasons.Length;

        _currentSeasonIndex = _seasonRandom.getRandom(false);
        // Seasons wrap around: with a _seasons.Length of 4, current index 3 is followed by 0.
        _nextSeasonIndex = _currentSeasonIndex + 1;

        if (_nextSeasonIndex >= seasonCount)
        {
            _nextSeasonIndex = 0;
        }

        // Reset all Children
        foreach (ObjectResetter or in FindObjectsOfType<ObjectResetter>())
        {
            or.DoReset();
        }

        // Blocks the next and current indexes in a separate randomizer before the two distractors
        // are drawn from it.
        Randomizer distractorRandom = new Randomizer(_seasons, false);
        distractorRandom.randomRule.addBlock(_nextSeasonIndex);
        distractorRandom.randomRule.addBlock(_currentSeasonIndex);

        int[] answerIndexes = new int[]{ _nextSeasonIndex, distractorRandom.getRandom(false), distractorRandom.getRandom(false)};

        _mainSeason.setCurrentChildIndex(_currentSeasonIndex);

        // The shuffle lets the right answer land in any of the three slots.
        ArrayUtils.randomize(ref answerIndexes);

        // Slot b takes answerIndexes[b - 1]. Since it has three entries, exactly four sequences are
        // expected.
        for (int b = 1; b < seasonCount; b++)
        {
            _seasons[b].setCurrentChildIndex(answerIndexes[b - 1]);
            // DoAsk runs every round, but each slot gets the click handler only once.
            if (_seasons[b].GetComponent<SequenceMouseEvent>() == null)
                _seasons[b].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnSeasonClick;
        }

        // The arrow returns to its rest spot; MoveIn slides it out later.
        _arrowTransform.localPosition = new Vector3(0, 0.2f, 0);

        // Each child name must have at least three underscore-separated parts, since the third
        // part is logged.
        string current = _seasons[0].children[_currentSeasonIndex].name.Split('_')[2];
        string next = _seasons[0].children[_nextSeasonIndex].name.Split('_')[2];
        Debug.Log("Selected: " + current + " , Next: " + next);
    }

    private void OnSeasonClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.PRESS)
        {
            if (_canClick)
            {
                // The press is correct when the pressed answer shows the successor index.
                if (target.CurrentChildIndex == _nextSeasonIndex)
                {
                    SoundManager.getInstance().StopAll();
                    Debug.Log("Good!");
                    SoundManager.getInstance().CleanUp();

                    _goodFXSoundClip.Play();

                    _canClick = false;

                    // Fades every answer except the pressed one, the main season, and any already
                    // faded by wrong presses.
                    foreach (ObjectSequence s in _seasons)
                    {
                        if (s != target && s != _mainSeason)
                            if (!_clickedSeasons.Contains(s))
                                foreach (SpriteRenderer c in s.GetComponentsInChildren<SpriteRenderer>())
                                    c.DOFade(0, 0.5f);
                    }

                    target.transform.DOScale(1, 0.5f).SetDelay(0.5f);
                    // Both tweens wait for the fades to finish, and the end of the move completes
                    // the pair.
                    target.transform.DOMove(_seasonCorrectPosition, 0.5f).SetEase(_moveInEase).SetDelay(0.5f).OnComplete(DispatchSeasonPairComplete);                  

                }
                else
                {
                    // A second press on an already faded wrong answer is ignored and costs no
                    // life.
                    if (_clickedSeasons.Contains(target))
                    {
                        return;
                    }
                    _clickedSeasons.Add(target);

                    Debug.Log("Bad!");
                    SoundManager.getInstance().StopAll();
                    _badFXSoundClip.Play();

                    foreach (SpriteRenderer c in target.GetComponentsInChildren<SpriteRenderer>())
                        c.DOFade(0, 0.5f);

                    if (_lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("YOU LOSE! CRY");
                        die(0);
                    }
                }
            }
        }

        // Hovering an answer plays that season's answer clip, chosen by its shown child index; the
        // main season stays silent.
        if (type == MouseEventType.ENTER)
        {
            if (_canClick)
            {
                if (target == _mainSeason)
                {
                    return;
                }

                SoundManager.getInstance().CleanUp();
                _seasonsAnswerSoundClipsList[(int)target.CurrentChildIndex].Play();
            }
        }
        else if (type == MouseEventType.EXIT)
        {
            if (_canClick)
            {
                SoundManager.getInstance().CleanUp();
                SoundManager.getInstance().StopAll();
            }               
        }
    }

    void DispatchSeasonPairComplete()
    {
        // The game ends when the season randomizer has no numbers left; otherwise the fade leads
        // to the next question through Fade.
        if (!_seasonRandom.randomRule.hasNumbersLeft())
        {
            Debug.Log("GAME DONE....YOU ARE THE BEST!");
            die(1);
        }
        else
        {
            _fsScreen.FadeInOut(0.7f, 0.5f);
        }
    }

    /// <summary>
    /// Restores the colours faded in the last round and moves each sequence to its fixed spot. It
    /// then plays the current season's voice and waits for the clip's length before allowing
    /// clicks.
    /// </summary>
    IEnumerator MoveIn()
    {
        // Holds one position per slot, in _seasons order with the main season first, so there are
        // four entries.
        Vector3[] positions = new Vector3[]
        {
            new Vector3(-4.62f, 0.26f, 0f),
            new Vector3(2.9990997f, 2.3203f , 0f),
            new Vector3(6.5776997f, 2.3203f , 0f),
            new Vector3(4.83f, -1.56f , 0f)
        };

        int count = 0;
        foreach (ObjectSequence season in _seasons)
        {
            foreach (SpriteRenderer sr in season.GetComponentsInChildren<SpriteRenderer>(true))
            {
                sr.color = Color.white;
            }

            season.transform.DOMove(positions[count], _moveInDuration).SetEase(_moveInEase).WaitForCompletion();

            count++;
        }

        yield return new WaitForEndOfFrame();

        // The clip length is read first, so the wait below matches the voice.
        float d = _seasonsSoundClipsList[_seasonRandom.randomRule.getLastBlock()].Clip.length;
        SoundManager.getInstance().CleanUp();
        _seasonsSoundClipsList[_seasonRandom.randomRule.getLastBlock()].Play();

        yield return new WaitForSeconds(d);

        // The arrow slide starts after a delay of the move-in time plus half a second.
        _arrowTransform.DOLocalMoveX(4, 0.5f).SetEase(Ease.OutExpo).SetDelay(_moveInDuration + 0.5f);

        // A new list each question, so answers faded last time no longer block presses; _canClick
        // stays false until this list exists.
        _clickedSeasons = new List<ObjectSequence>();

        _canClick = true;
    }
}
