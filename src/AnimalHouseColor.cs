/*
 * Runs a colour-mixing quiz in which two colour shapes show one of six preset combinations, and
 * the player clicks the answer shape whose current child is named after the mixed colour. Start
 * registers sounds, fills the combination table, stores each answer shape's x and hooks clicks
 * before DoAsk builds the first round. A right click flies the shape to the house, shows the
 * matching house child and spawns a star effect. When that effect finishes it calls EffectDone,
 * which starts the next round or wins with die(1) once all combinations are used. Wrong clicks
 * cost lives, and losing the last one ends with die(0).
 */
using EduUtils.Events;
using DG.Tweening;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;

public class AnimalHouseColor : MainGameScript
{
    /// <summary>
    /// Keys are separate arrays compared by reference, so entries are reached only by position
    /// through ElementAt; UsedCombinations holds those positions.
    /// </summary>
    private Dictionary<int[], string> _combinationsDict = new Dictionary<int[], string>();


    public LifeHUD _lifeHud;
    public AudioClip _goodFXClip;
    public AudioClip _badFXClip;
    public ParticleSystemCleaner _starEffectFX;
    public ObjectSequence[] _answerColorShapes;
    public ObjectSequence _firsColorShape;
    public ObjectSequence _secondColorShape;
    public ObjectSequence _house;

    private Randomizer _answerColorShapeRandom;
    private Randomizer _calcCombinationRandom;

    private SoundClip _goodFXSoundClip;
    private SoundClip _badFXSoundClip;

    private List<GameObject> _clickedBadShapes;
    private bool canClick = true;
    /// <summary>
    /// Filled in Start; DoAsk moves each answer shape back to its x, since the correct one is
    /// tweened away to the house.
    /// </summary>
    private float[] xPositions;
    private string _answerColor = "";
    [SerializeField]
    private string lastValue = "";
    private int solved = 0;
    private List<int> UsedCombinations = new List<int>();

    void Start()
    {
        SoundManager.reset();
        _goodFXSoundClip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
        _badFXSoundClip = SoundManager.getInstance().addSound(_badFXClip, "SFX");

        // Each key is the child index for _firsColorShape, then for _secondColorShape; every
        // colour appears twice with the order swapped, so the six rounds ask each of three colours
        // twice.
        _combinationsDict.Add(new int[2] { 0,4}, "mov");
        _combinationsDict.Add(new int[2] { 0,1 }, "verde");
        _combinationsDict.Add(new int[2] { 1,4 }, "portocaliu");
        _combinationsDict.Add(new int[2] { 4,0 }, "mov");
        _combinationsDict.Add(new int[2] { 1,0 }, "verde");
        _combinationsDict.Add(new int[2] { 4,1 }, "portocaliu");
        _calcCombinationRandom = new Randomizer(0,_combinationsDict.Count-1);

        xPositions = new float[_answerColorShapes.Length];
        for (int i = 0; i < _answerColorShapes.Length; i++)
        {
            ObjectSequence os = _answerColorShapes[i];

            os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnColorShapeClick;
            xPositions[i] = os.transform.position.x;
        }

        DoAsk();
    }

    private void OnColorShapeClick(ObjectSequence target, MouseEventType type)
    {
        if(type==MouseEventType.MOUSE_DOWN && canClick)
        {
            // Matching is by child GameObject name, so answer shape children and house children
            // must be named exactly like the dictionary values.
            if(target.CurrentChild.name==_answerColor)
            {
                
                // Clicks stay off until the next DoAsk, so nothing else can be answered while the
                // shape flies and the effect plays.
                canClick = false;
                Debug.Log("Good!");
                SoundManager.getInstance().CleanUp();
                SoundManager.getInstance().StopAll();
                _goodFXSoundClip.Play();
                SpriteRenderer targetRenderer = target.CurrentChild.GetComponent<SpriteRenderer>();
                targetRenderer.sortingOrder++;
                targetRenderer.DOFade(0, 1);
                target.transform.DOLocalMove(_house.transform.position,1).SetEase(Ease.Linear).OnComplete(()=> {
                    targetRenderer.sortingOrder--;
                    int indexToPlace = _house.SavedComponents.Where(t => t.name == _answerColor).FirstOrDefault().transform.GetSiblingIndex();
                    _house.setCurrentChildIndex( indexToPlace);
                    _house.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1,.5f).From(0);
                    foreach (ObjectSequence os in _answerColorShapes)
                        os.transform.DOLocalMoveY(-8, .5f).SetEase(Ease.InOutBack);

                    ParticleSystemCleaner ps = Instantiate(_starEffectFX, _house.transform.position, this.transform.rotation);
                    ps.ParticleSystemDone += EffectDone;
                });
            }
            else
            {
                SoundManager.getInstance().CleanUp();
                SoundManager.getInstance().StopAll();
                _badFXSoundClip.Play();
                // A shape already marked wrong this round still plays the bad sound but costs no
                // further life.
                if (_clickedBadShapes.Contains(target.gameObject))
                    return;

                _clickedBadShapes.Add(target.gameObject);
                target.transform.DOShakeRotation(1,90,10,90,true);
                target.transform.DOLocalMoveY(-8, .5f).SetEase(Ease.InOutBack);

                if ( _lifeHud.decreaseLifes()<=0)
                {
                    Debug.Log("LOL...you lose!");
                    canClick = false;
                    die(0);
                }

                Debug.Log("Bad!");                
            }
        }
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        solved++;
        // Each round uses one unused combination, so after six wins none is left; stopping here
        // matters because DoAsk's draw loop needs at least one unused entry to finish.
        if(solved>=_combinationsDict.Count)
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
        _house.setCurrentChildIndex(0);
        _answerColorShapeRandom = new Randomizer(_firsColorShape.children);
        for (int k=0;k< _answerColorShapes.Length;k++)
        {
            ObjectSequence os = _answerColorShapes[k];
            os.transform.position = new Vector3(xPositions[k], os.transform.position.y, os.transform.position.z);
            os.setCurrentChildIndex(_answerColorShapeRandom.getRandom());
            os.CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
            os.transform.DOLocalMoveY(-3, .5f).From(-8).SetEase(Ease.OutBack).SetDelay(k * .01f);
        }


        _calcCombinationRandom = new Randomizer(0, _combinationsDict.Count - 1);
        int randomIndex;
        KeyValuePair<int[], string> calResultPair;
        // Worked out once before the loop: if only {1,0} "verde" is left right after a "verde"
        // round, this is false and the repeat is accepted instead of being redrawn forever.
        bool otherColorLeft = _combinationsDict.Where((pair, n) => !UsedCombinations.Contains(n)).Any(pair => pair.Value != lastValue);
        // Draws again until the entry is unused and, while an unused entry of another colour is
        // left, gives a different colour from the previous round.
        do
        {
             randomIndex = _calcCombinationRandom.getRandom();
             calResultPair = _combinationsDict.ElementAt(randomIndex);
        } while ((otherColorLeft && calResultPair.Value == lastValue) || UsedCombinations.Contains(randomIndex));
        UsedCombinations.Add(randomIndex);

        //Do Not repeat previous question's color
        lastValue = _combinationsDict.ElementAt(randomIndex).Value;


        int[] randomCalResult = new int[2] { _combinationsDict.ElementAt(randomIndex).Key[0], _combinationsDict.ElementAt(randomIndex).Key[1] };
        _answerColor = _combinationsDict.ElementAt(_calcCombinationRandom.randomRule.getLastBlock()).Value;

        _firsColorShape.setCurrentChildIndex(randomCalResult[0]);
        _secondColorShape.setCurrentChildIndex(randomCalResult[1]);
        canClick = true;
        _clickedBadShapes = new List<GameObject>();
        Debug.Log(_firsColorShape.CurrentChild.name + " + " + _secondColorShape.CurrentChild.name + " = " + _answerColor);
    }
}
