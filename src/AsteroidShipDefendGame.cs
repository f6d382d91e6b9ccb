/*
 * Runs rounds of a subtraction game. Each round spawns asteroids, a few of which face the ship and
 * must be clicked; then a subtraction built from those counts appears and waits for the matching
 * answer. A hit on a target ends in EffectDone, which opens the calculation once no target is
 * left. A right answer ends in CalcEffectDone, which either wins with die(1) or fades the screen:
 * its VISIBLE event respawns and its INVISIBLE event reopens input. The shared canClick flag gates
 * clicks while effects and fades play, and TakeLife charges wrong clicks until die(0).
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class AsteroidShipDefendGame : MainGameScript
{

    #region Inspector
    public AudioClip _goodFX;
    public AudioClip _badFX;
    public LifeHUD _lifeHud;
    public ParticleSystemCleaner _starEffectFX;
    public GameObject _blinker;
    public GameObject __explosiveFX;
    public GameObject _xIcon;
    public Sprite[] _asteroidDestroydSprites;
    public Transform _calcContainer;
    public Transform _answersContainer;
    public Transform _ship;

    public Transform[] _lookTargets;

    public ObjectSequence _firstTerm;
    public ObjectSequence _secondTerm;
    public ObjectSequence _resultTerm;

    public Transform[] _spawnPoints;
    public Asteroid _asteroidPrefab;

    /// <summary>
    /// Number of correctly answered rounds needed to win. CalcEffectDone compares _asked with it
    /// after each right answer, so a value of 3 ends the game on the third right answer.
    /// </summary>
    public int _toAsk;
    [ReadOnly] public int _asked = 0;
    [SerializeField] List<Asteroid> _spawnedAsteroids = new List<Asteroid>();
    #endregion

    #region Private params
    Randomizer _asteroidsCountRandom;

    List<Transform> _usedLookTargets;

    /// <summary>
    /// Objects already charged a life this round. TakeLife skips any repeat and SpawnAsteroids
    /// clears the list, so each wrong asteroid or answer option costs at most one life per round.
    /// </summary>
    List<GameObject> _clickedTargets = new List<GameObject>();
    private const int _MIN = 3;
    private const int _MAX = 9;


    private int _firstTermNumber = 0;
    private int _secondTermNumber = 0;
    private int _answerTermNumber = 0;
    private int _goodItems = 0;
    /// <summary>
    /// Gates every asteroid and answer click. It is cleared while a hit effect, answer tween or
    /// fade runs, and set again by SpawnAsteroids, EffectDone, DisplayCalc or the fade's INVISIBLE
    /// event.
    /// </summary>
    private bool canClick = false;

    //Sounds
    private EduUtils.Sound.SoundClip _goodFXSoundClip;
    private EduUtils.Sound.SoundClip _badFXSoundClip;

    private Vector3 _calcOriginalPosition;
    private Vector3 _answersOriginalPosition;

    private FadeScreen _fscreen;

    #endregion

    void Start()
    {
        //Sounds
        EduUtils.Sound.SoundManager.reset();
        _goodFXSoundClip = EduUtils.Sound.SoundManager.getInstance().addSound(_goodFX, "SFX");
        _badFXSoundClip = EduUtils.Sound.SoundManager.getInstance().addSound(_badFX, "SFX");

        // Starts invisible. FadeInOut later drives it to VISIBLE, where OnFadeDone respawns behind
        // the cover, and back to INVISIBLE, where clicks reopen.
        _fscreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        _fscreen.FadeEvent += OnFadeDone;



        foreach (ObjectSequence obj in _answersContainer.GetComponentsInChildren<ObjectSequence>())
        {
            obj.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnAnswerClick;
        }

        // Stored so that SpawnAsteroids can return both panels after DisplayCalc has tweened them
        // into view.
        _calcOriginalPosition = _calcContainer.position;
        _answersOriginalPosition = _answersContainer.position;

        _answersContainer.gameObject.SetActive(false);
        _calcContainer.gameObject.SetActive(false);

        _asteroidsCountRandom = new Randomizer(_MIN, _MAX, false);

        _usedLookTargets = new List<Transform>();



        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        SpawnAsteroids();
    }

    private void OnFadeDone(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
        else if (state == FadeState.VISIBLE)
        {
            SpawnAsteroids();
        }
    }

    void OnAnswerClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.FIRST_DOWN && canClick)
        {
            // Answer options are matched by child index, one below the result: for 7 - 2 = 5 the
            // right option shows child index 4, and _resultTerm is set to that same index once the
            // copy lands.
            if (target.CurrentChildIndex == _answerTermNumber - 1)
            {
                canClick = false;
                // A copy of the chosen option flies to the result slot while the option itself
                // stays in the panel. The copy is destroyed once the result is revealed.
                ObjectSequence tempTarget = Instantiate(target);
                _blinker.gameObject.SetActive(false);
                tempTarget.transform.DOMove(_resultTerm.transform.position, 1).OnComplete(
                    () =>
                    {
                        _resultTerm.gameObject.SetActive(true);
                        _resultTerm.setCurrentChildIndex(_answerTermNumber - 1 );
                        Destroy(tempTarget.gameObject, 0.1f);
                        _goodFXSoundClip.Play();

                        ParticleSystemCleaner effect = Instantiate(_starEffectFX, _calcContainer.position, transform.rotation);
                        effect.ParticleSystemDone += CalcEffectDone;
                    }
                    );
                Debug.Log("Good!");

            }
            else
            {
                // A wrong option is not grayed. Its current child is recorded, so repeated clicks
                // on it cost only one life per round.
                TakeLife(target.CurrentChild, false);
            }
        }

        // Hover scaling works only while clicks are open. DOKill stops the running scale tween so
        // enter and exit cannot fight, and DisplayCalc snaps options back to the resting scale
        // 0.5667364.
        if (canClick)
        {
            if (type == MouseEventType.ENTER)
            {
                target.transform.DOKill();
                target.transform.DOScale(0.65f, 0.25f);
            }
            else if (type == MouseEventType.EXIT)
            {
                target.transform.DOKill();
                target.transform.DOScale(0.5667364f, 0.25f);
            }
        }

    }


    private void CalcEffectDone(ParticleSystemEvent target)
    {
        _asked++;

        // Reaching _toAsk removes the asteroids and ends the game as won; otherwise the fade
        // starts the next round.
        if (_asked >= _toAsk)
        {
            Debug.Log("END GAME GOOD!");
            foreach (Asteroid a in _spawnedAsteroids)
                Destroy(a.gameObject);
            die(1);
            return;
        }
        _fscreen.FadeInOut(0.7f, 0.5f);
        
    }

    void SpawnAsteroids()
    {

        // Clears the previous round's asteroids. Destroy is deferred, so they disappear at the end
        // of the frame.
        if (_spawnedAsteroids.Count > 0)
        {
            foreach (Asteroid a in _spawnedAsteroids)
                Destroy(a.gameObject);
        }

        _spawnedAsteroids = new List<Asteroid>();

        // The count comes from the Randomizer built over 3 and 9. _spawnPoints must hold at least
        // as many entries as the largest count, since point i is used for asteroid i.
        int numAsteroids = _asteroidsCountRandom.getRandom();
        _goodItems = new Randomizer(1, 2, false).getRandom();

        // The points are shuffled before the first _goodItems asteroids are made targets, so
        // targets land on random points.
        ArrayUtils.randomize(ref _spawnPoints);

        for (int i = 0; i < numAsteroids; i++)
        {
            Asteroid grabbedAst = Instantiate(_asteroidPrefab);
            grabbedAst.transform.position = _spawnPoints[i].position;
            _spawnedAsteroids.Add(grabbedAst);
            if (i < _goodItems)
            {
                grabbedAst._selectedAsTarget = true;
                // make asteroid look at the ship
                grabbedAst.transform.LookAt2D(_ship.transform);
                grabbedAst._ship = _ship;
            }
            else
            {
                // make asteroid look at something else
                grabbedAst.transform.LookAt2D(FindGoodLookTarget(grabbedAst));
            }
            grabbedAst.OnAsteroidClickEvent += OnAsteroidClick;
        }

        // Resets the round: input open, result hidden, blinker shown and panels back at their
        // stored positions.
        canClick = true;
        _resultTerm.gameObject.SetActive(false);
        _blinker.gameObject.SetActive(true);
        _calcContainer.position = _calcOriginalPosition;
        _answersContainer.position = _answersOriginalPosition;

        _clickedTargets = new List<GameObject>();
    }

    /// <summary>
    /// Attempts to destroy the asteroid if good, substracts a life if bad. ;(
    /// </summary>
    void OnAsteroidClick(Asteroid asteroid)
    {
        // _clicked makes each asteroid respond once, so a decoy costs at most one life and a
        // target scores only once.
        if (asteroid._clicked || !canClick)
            return;

        asteroid._clicked = true;
        if (asteroid._selectedAsTarget)
        {
            // Input stays closed until the star effect finishes and EffectDone checks whether
            // targets remain.
            canClick = false;
            Debug.Log("Good!");
            _goodFXSoundClip.Play();
            asteroid._objectSequence.CurrentChild.transform.DOKill();
            GameObject boom = Instantiate(__explosiveFX, asteroid.transform.position, this.transform.rotation);
            Destroy(boom, 2.5f);

            // The destroyed sprite is picked by the asteroid's current child index, so
            // _asteroidDestroydSprites must line up with the ObjectSequence children.
            asteroid._objectSequence.CurrentChild.GetComponent<SpriteRenderer>().sprite = _asteroidDestroydSprites[asteroid._objectSequence.CurrentChildIndex];

            GameObject xMark = Instantiate(_xIcon, asteroid.transform.position, this.transform.rotation);
            // The X mark fades in from transparent after 2.5 seconds, the same time the explosion
            // is destroyed. It is parented to the asteroid, so it is removed along with it.
            xMark.GetComponent<SpriteRenderer>().DOFade(1f, 1f).From(0).SetDelay(2.5f); // fade in

            xMark.transform.SetParent(asteroid.transform);

            ParticleSystemCleaner effect = Instantiate(_starEffectFX, asteroid.transform.position, this.transform.rotation);
            effect.ParticleSystemDone += EffectDone;
        }
        else
        {
            TakeLife(asteroid.GetComponent<ObjectSequence>().CurrentChild, true);
        }

    }

    private void TakeLife(GameObject target, bool addGray)
    {
        if (_clickedTargets.Contains(target))
        {
            return;
        }

        _clickedTargets.Add(target);

        // decreaseLifes returns the remaining count; at zero or below, the asteroids are removed
        // and die(0) runs. The method does not return there, so graying and the bad sound still
        // follow.
        bool gameOver = _lifeHud.decreaseLifes() <= 0;

        if (gameOver)
        {
            Debug.Log("END GAME BAD!");
            //Destroy all asteroids
            foreach (Asteroid a in _spawnedAsteroids)
                Destroy(a.gameObject);

            die(0);
        }

        if (addGray)
        {
            // Only wrong asteroids are grayed. DOKill stops the spin that Asteroid started on this
            // child.
            target.AddComponent<EDUGrayscale>();
            target.transform.DOKill();
        }

        _badFXSoundClip.Play();
    }

    void EffectDone(ParticleSystemEvent target)
    {
        // DisplayCalc runs once every target asteroid has been clicked; with two targets, the
        // first hit only reopens input.
        if (!_spawnedAsteroids.Any(asteroid => asteroid._selectedAsTarget && !asteroid._clicked))
            DisplayCalc();
        else
            canClick = true;
    }
    void DisplayCalc()
    {
        _calcContainer.gameObject.SetActive(true);
        _answersContainer.gameObject.SetActive(true);

        //Calculate first term
        _firstTermNumber = _spawnedAsteroids.Count - 1;
        // workout second tem
        _secondTermNumber = _goodItems - 1;
        // workout result
        _answerTermNumber = (_firstTermNumber) - _secondTermNumber;



        // The terms are child indices. With 7 asteroids and 2 targets, first is 6 and second is 1,
        // so the result is 6 - 1 = 5, which the log below prints as 7 - 2 = 5.
        _firstTerm.setCurrentChildIndex(_firstTermNumber);
        _secondTerm.setCurrentChildIndex(_secondTermNumber);
        _resultTerm.setCurrentChildIndex(_answerTermNumber);

        // Slides both panels to fixed positions; SpawnAsteroids restores them.
        _calcContainer.transform.DOMoveY(-4.5f, 0.5f).SetEase(Ease.OutExpo);
        _answersContainer.transform.DOMoveX(-2.7f, 0.5f).SetEase(Ease.OutExpo);

        foreach (ObjectSequence temp in _answersContainer.GetComponentsInChildren<ObjectSequence>())
        {
            temp.transform.DOScale(0.5667364f, 0f);

            // Removes any EDUGrayscale left on an option's current child.
            if (temp.CurrentChild.GetComponent<EDUGrayscale>())
                Destroy(temp.CurrentChild.GetComponent<EDUGrayscale>());
        }

        Debug.Log($"Calc: {_firstTermNumber + 1} - {_secondTermNumber + 1} = {_answerTermNumber}");

        canClick = true;
    }

    Transform FindGoodLookTarget(Asteroid asteroid)
    {
        // Shuffles the targets on each call and returns the first unused one whose x sign matches
        // the asteroid's, treating 0 as positive. Returns null when none qualifies.
        ArrayUtils.randomize(ref _lookTargets);
        foreach (Transform t in _lookTargets)
        {
            if (!_usedLookTargets.Contains(t))
            {
                if (asteroid.transform.position.x >= 0)
                {
                    if (t.position.x >= 0)
                        return t;
                }
                else
                {
                    if (t.position.x < 0)
                        return t;
                }
            }
        }
        return null;
    }
}
