/*
 * Runs a matching game in rounds, and each round spawns one animal in a frame, its correct shape,
 * and one distractor shape per slot in _otherShapes. Distractors exclude any child whose name
 * starts like the correct shape. DoAsk builds the round and starts PlaySound, which plays the
 * animal's voice clip and only then sets canClick. OnShapeClick and OnOtherShapesClick share
 * canClick and _doneCoroutine and stop that coroutine so it cannot re-enable clicks. A correct
 * click tweens the animal onto the shape and spawns stars, whose EffectDone either asks again or
 * ends with die(1); wrong clicks cost lives until die(0).
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * Region and geometric shape game!
 **/
[System.Serializable()]
public class PairDefinition
{
	/// <summary>
	/// One element is picked at random from each of these arrays per round.
	/// </summary>
	public GameObject[] _animals;
	public GameObject[] _shapes;

	/// <summary>
	/// Spawn point of the correct shape for this definition.
	/// </summary>
	public Transform _position;
}

public class RegionAnimalSortGame : MainGameScript
{
	public AudioClip _goodFX;
	public AudioClip _badFX;
	public AudioClip[] _clips;

	public LifeHUD _lifeHud;

	public ParticleSystemCleaner _badTargetClickFX;
	public ParticleSystemCleaner _starEffectFX;
	public List<PairDefinition> _pairs = new List<PairDefinition>();

	/// <summary>
	/// Distractor slots; slot 0's children and SavedComponents drive both the random pick and the
	/// exclusion list.
	/// </summary>
	public ObjectSequence[] _otherShapes;

	public Transform _framePosition;

	public GameObject _relistenButton;

	/// <summary>
	/// Passed with _time to TimeCalculator, which derives the duration of the animal's move and
	/// scale from the frame-to-shape distance.
	/// </summary>
	public float _distance;
	public float _time;

	private PairDefinition _definition;

	private Randomizer _defRandom;
	private Randomizer _otherShapesRandom;

	private GameObject _spawnedAnimal;
	private GameObject _spawnedShape;

	private TimeCalculator _timeCalculator;

	/// <summary>
	/// Stays false until the voice clip has played out, so no answer or relisten is accepted while
	/// the prompt is playing.
	/// </summary>
	private bool canClick;

	private SoundClip _goodFXSoundClip;
	private SoundClip _badFXSoundClip;

	/// <summary>
	/// Distractors already clicked this round, so clicking one again costs no further life.
	/// </summary>
	private List<GameObject> _clickedBadTargets;

	/// <summary>
	/// The running PlaySound coroutine, kept so click handlers can stop it before it sets canClick
	/// back to true.
	/// </summary>
	private Coroutine _doneCoroutine;

	private void Start()
	{
		SoundManager.reset();
		// Voice clips go on the "VOICE" layer, where PlaySound and OnRelistenClick look them up by
		// the spawned animal's name.
		SoundManager.getInstance().addSounds(_clips, "VOICE");
		_goodFXSoundClip = SoundManager.getInstance().addSound(_goodFX, "SFX");
		_badFXSoundClip = SoundManager.getInstance().addSound(_badFX, "SFX");

		_timeCalculator = new TimeCalculator(_distance, _time);

		_defRandom = new Randomizer(_pairs);

		_relistenButton.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenClick;

		DoAsk();
	}

	private void OnRelistenClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			// Instantiate appends "(Clone)", so the text before '(' is the clip name, e.g.
			// "cat(Clone)" gives "cat"; the sound restarts only if that clip is not already
			// playing.
			string file = _spawnedAnimal.name.Split('(')[0];
			if (!SoundManager.getInstance().IsPlaying(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(file)))
				_doneCoroutine = StartCoroutine(PlaySound());
		}
	}

	/// <summary>
	/// Spanws the frame with the right animal
	/// Spawns the shape pool
	/// Play sound 
	/// wait till done
	/// </summary>
	private void DoAsk()
	{
		//spawn what is needed for this ask
		_definition = _pairs[_defRandom.getRandom()];

		// Blocks added here accumulate in randomRule, whose hasNumbersLeft() in EffectDone decides
		// when the game is over.
		_defRandom.randomRule.addBlock(_defRandom.randomRule.getLastBlock() == 0 ? 1 : 0);

		//spawn the animal
		_spawnedAnimal = Instantiate(_definition._animals[new Randomizer(_definition._animals).getRandom()], _framePosition.position, transform.rotation);
		_spawnedAnimal.SetActive(true);

		//Spawn the shape
		_spawnedShape = Instantiate(_definition._shapes[new Randomizer(_definition._shapes).getRandom()], _definition._position.position, transform.rotation);
		_spawnedShape.SetActive(true);
		// Fades the shape in from fully transparent over half a second.
		DOTweenModuleSprite.DOFade(_spawnedShape.GetComponent<SpriteRenderer>(), 1, 0.5f).From(0);
		_spawnedShape.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnShapeClick;

		// Parenting the animal to the shape lets OnShapeClick move it with DOLocalMove to
		// Vector3.zero, which is the shape's own centre.
		_spawnedAnimal.transform.SetParent(_spawnedShape.transform);

		//spawn bad shapes

		_otherShapesRandom = new Randomizer(_otherShapes[0].children);

		Component[] comps = _otherShapes[0].SavedComponents;

		string shapeToExclude = "";

		// For names with these two prefixes the exclusion key is everything before '('; for any
		// other name it is the text before the first '_', e.g. "abc_1(Clone)" gives "abc".
		if (_spawnedShape.name.StartsWith("dreptunghi") || _spawnedShape.name.StartsWith("patrat"))
			shapeToExclude = _spawnedShape.name.Split('(')[0];
		else
			shapeToExclude = _spawnedShape.name.Split('_')[0];

		// Blocking every matching index keeps distractors from showing a shape of the same kind as
		// the correct one.
		int[] arr = GetUsedIndex(comps, shapeToExclude);
		for (int i = 0; i < arr.Length; i++)
		{
			_otherShapesRandom.randomRule.addBlock(arr[i]);
		}


		// The blocked indices come from slot 0 but are applied through setCurrentChildIndex on
		// every slot, so all slots need their children in the same order.
		foreach (ObjectSequence os in _otherShapes)
		{
			os.gameObject.SetActive(true);
			os.setCurrentChildIndex(_otherShapesRandom.getRandom());

			os.CurrentChild.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnOtherShapesClick;
			SpriteRenderer s = os.CurrentChild.GetComponent<SpriteRenderer>();
			if (s != null)
			{
				DOTweenModuleSprite.DOFade(s, 1, 0.5f).From(0);
			}
		}

		_clickedBadTargets = new List<GameObject>();
		_doneCoroutine = StartCoroutine(PlaySound());
	}

	private IEnumerator PlaySound()
	{
		// Stops any voice still playing before the prompt starts again.
		SoundManager.getInstance().CleanUp();
		SoundManager.getInstance().StopAll();
		string file = _spawnedAnimal.name.Split('(')[0];
		SoundClip clip = SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(file);
		if (!SoundManager.getInstance().IsPlaying(clip))
			SoundManager.getInstance().Play(clip);

		// Waits the full clip length before enabling clicks, even when the clip was already
		// playing and was not restarted.
		yield return new WaitForSeconds(clip.Clip.length);
		canClick = true;
	}



	private void OnShapeClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			//stop coroutine and set canClick to false so the coroutine finish doesn't set it back
			SoundManager.getInstance().CleanUp();
			SoundManager.getInstance().StopAll();
			// Without stopping the coroutine, its later canClick = true would re-enable clicks
			// during the success animation.
			StopCoroutine(_doneCoroutine);

			SpriteRenderer sr = _spawnedAnimal.GetComponent<SpriteRenderer>();
			// Draws the animal above the shapes during the move; the OnComplete callback lowers it
			// again by the same amount.
			sr.sortingOrder += 1;

			canClick = false;
			//remove the click event on the spawned shape
			_spawnedShape.GetComponent<MouseEventSystem>().MouseEvent -= OnShapeClick;

			//scale the animal down while moving it onto the shape; the duration depends on the distance
			float time = _timeCalculator.calcTime(_framePosition.position, _spawnedShape.transform.position);
			_spawnedAnimal.transform.DOScale(0.3f, time);
			_spawnedAnimal.transform.DOLocalMove(Vector3.zero, time).SetEase(Ease.Linear).OnComplete(() =>
			{
				//fade the other shapes
				foreach (ObjectSequence os in _otherShapes)
				{
					// Only distractors fade out; the correct shape and the animal on it stay
					// visible.
					DOTweenModuleSprite.DOFade(os.CurrentChild.GetComponent<SpriteRenderer>(), 0, 0.5f);
				}

				sr = _spawnedAnimal.GetComponent<SpriteRenderer>();
				sr.sortingOrder -= 1;

				_goodFXSoundClip.Play();
				// The round continues in EffectDone once the star particles finish.
				Instantiate(_starEffectFX, target.transform.position, transform.rotation).ParticleSystemDone += EffectDone;
			});
		}
	}

	private void EffectDone(ParticleSystemEvent target)
	{
		//if there are no good combos left
		if (!_defRandom.randomRule.hasNumbersLeft())
		{
			Debug.Log("Game done!");
			die(1);
		}
		//else ask again!
		else
		{
			DoAsk();
		}
	}

	private void OnOtherShapesClick(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK && canClick)
		{
			// Ignores repeat clicks on the same distractor this round, so it costs no further life
			// and triggers no effects.
			if (_clickedBadTargets.Contains(target))
				return;

			//stop the sound and the coroutine
			SoundManager.getInstance().CleanUp();
			SoundManager.getInstance().StopAll();
			_clickedBadTargets.Add(target);

			// Stopping the coroutine leaves canClick as it is; a wrong click made after the prompt
			// ended does not lock input.
			StopCoroutine(_doneCoroutine);

			Instantiate(_badTargetClickFX, target.transform.position, transform.rotation);
			// Fades the ObjectSequence's current child, which is the clicked distractor itself.
			DOTweenModuleSprite.DOFade(target.transform.parent.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>(), 0, 0.5f);

			// decreaseLifes returns the lives left; zero or below ends the game as a loss.
			if (_lifeHud.decreaseLifes() <= 0)
			{
				canClick = false;
				Debug.Log("YOU LOST. CRY NOW!");
				die(0);
			}
			else
			{
				_badFXSoundClip.Play();
				Debug.Log("Bad! Take life!");
			}
		}
	}

	/// <summary>
	/// Returns the positions of components whose names start with the key, e.g. names "a_1", "b_1",
	/// "a_2" with key "a" give [0, 2].
	/// </summary>
	private int[] GetUsedIndex(Component[] arr, string shapeToExclude)
	{
		List<int> aux = new List<int>();
		for (int i = 0; i < arr.Length; i++)
		{
			if (arr[i].name.StartsWith(shapeToExclude))
				aux.Add(i);
		}

		return aux.ToArray();
	}

}
