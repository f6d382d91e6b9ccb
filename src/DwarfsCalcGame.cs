/*
 * Runs a calculation quiz. Each round shows a definition's image, plays its voice clip and raises
 * two boxes to shuffled positions: one holds the definition's good calculation and the other its
 * bad one. Clicks stay locked until the clip finishes and SoundComplete runs; the replay button
 * plays the clip again. Clicking the good box spawns stars, and EffectDone counts the round,
 * ending the game won after toAsk rounds or starting the next round through PutQ. A bad box is
 * grayed, stops reacting and costs a life, and the game ends lost at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Common;

/// <summary>
/// Holds one calculation shown in a box. The two terms pick children of the box's term sequences,
/// answerTerm is set as a number, and operationType picks the operator child by its integer value.
/// </summary>
[System.Serializable]
public class Calc
{
	public int firstTerm;
	public int secondTerm;
	public int answerTerm;
	public OperationType operationType;
}

public class DwarfsCalcGame : MainGameScript
{
	public List<DwarfsCalcDefinition> _dwarfsCalcDefinitions = new List<DwarfsCalcDefinition> ();

	public LifeHUD _lifeHud;
	public ParticleSystemCleaner _starsFX;
	public int toAsk = 10;

	public Transform[] _boxPositions;
	public AudioClip[] _clips;
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

	public GameObject _relistenButton;
	public CalcBox _calcBoxPrefab;
	public ObjectSequence _imageSequence;
	public Material _grayScaleMat;

	[ReadOnly]
	public int asked;
	Randomizer _definitionRandom;
	SoundManager _sManager;
	List<SoundClip> _soundClips;
	SoundClip _goodFXSoundclip;
	SoundClip _badFXSoundclip;

	[SerializeField]
	bool _canClick;

	[SerializeField]
	private List<DwarfsCalcDefinition> _usedDefintions = new List<DwarfsCalcDefinition>();
	private List<CalcBox> _spawnedCalcBoxes;
	private ObjectSequence _spawnedImage;
	private DwarfsCalcDefinition _lastDefinition;

	void Start ()
	{
		SoundManager.reset ();
		_sManager = SoundManager.getInstance ();
		_soundClips = _sManager.addSounds (_clips, "VOICE");
		_goodFXSoundclip = _sManager.addSound (_goodFXClip, "SFX");
		_badFXSoundclip = _sManager.addSound (_badFXClip, "SFX");

		_definitionRandom = new Randomizer (_dwarfsCalcDefinitions);
		_relistenButton.AddComponent<MouseEventSystem> ().MouseEvent += DoPlay;
		PutQ ();
	}

	void DoPlay (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			// The same getLastBlock value indexes _soundClips here and the image children in PutQ,
			// so both the clips and the image children must follow the order of
			// _dwarfsCalcDefinitions.
			if (_canClick && !_sManager.IsPlaying (_soundClips [_definitionRandom.randomRule.getLastBlock ()]))
				_sManager.Play (_soundClips [_definitionRandom.randomRule.getLastBlock ()]).SoundComplete += SoundComplete;
		}
	}

	void PutQ ()
	{
		Clear ();
		DwarfsCalcDefinition selected = null;
		bool validPick = false;
		// Once every definition has been asked, they may all be asked again.
		if (_usedDefintions.Count >= _dwarfsCalcDefinitions.Count)
			_usedDefintions.Clear ();
		// Example: A and B belong to story 1, C belongs to story 2, the last pick was A and the
		// used list holds A. C makes otherStoryLeft true, so the loop rejects A (used) and B (same
		// story) and accepts only C.
		bool otherStoryLeft = _dwarfsCalcDefinitions.Exists (d => !_usedDefintions.Contains (d) && d.storyID != _lastDefinition?.storyID);
		// Redraws until the pick has not been used yet and, while an unused definition of another
		// story is left, differs in story from the previous one.
		while (validPick == false) {
			validPick = true;
			if (!_definitionRandom.randomRule.hasNumbersLeft ())
				_definitionRandom.randomRule.Reset ();
			selected = _dwarfsCalcDefinitions [_definitionRandom.getRandom ()];
			if (_lastDefinition != null) {
				if ((otherStoryLeft && _lastDefinition.storyID == selected.storyID) || _usedDefintions.Contains (selected))
					validPick = false;
				else
					validPick = true;
			} else
				validPick = true;
		}
		_lastDefinition = selected;
		// Entries are removed only once all are used, so each definition is picked once before any
		// repeats.
		_usedDefintions.Add (selected);

		_spawnedImage = Instantiate<ObjectSequence> (_imageSequence);
		_spawnedImage.setCurrentChildIndex (_definitionRandom.randomRule.getLastBlock ());

		_spawnedCalcBoxes = new List<CalcBox> ();
		// Shuffling the positions keeps the good box, which is always i = 0, from sitting in a
		// fixed place. At least two positions are needed.
		ArrayUtils.randomize (ref _boxPositions);
		for (int i = 0; i < 2; i++) {
			var spawned = Instantiate<CalcBox> (_calcBoxPrefab);
			spawned.isGoodCalc = i == 0 ? true : false;
			spawned._firstTerm.setCurrentChildIndex (i == 0 ? selected.goodCalc.firstTerm : selected.badCalc.firstTerm);
			spawned._secondTerm.setCurrentChildIndex (i == 0 ? selected.goodCalc.secondTerm : selected.badCalc.secondTerm);
			spawned._answerTerm.setNumber (i == 0 ? selected.goodCalc.answerTerm : selected.badCalc.answerTerm);
			spawned._operator.setCurrentChildIndex ((int)(i == 0 ? selected.goodCalc.operationType : selected.badCalc.operationType));
			spawned.transform.position = _boxPositions [i].position;

			spawned.gameObject.AddComponent<CalcBoxMouseEventSystem> ().MouseEvent += OnCalcBoxClick;
			// Keeps the shuffled x but starts the box low, at y -8; the tween after the loop
			// raises it to -3.77.
			spawned.transform.position = new Vector3 (spawned.transform.position.x, -8, 0);
			_spawnedCalcBoxes.Add (spawned);
		}

		// DoPlay plays only while _canClick is true, so the flag is opened just for this call and
		// closed again. Clicks stay off until SoundComplete reopens them after the clip ends.
		_canClick = true;
		DoPlay (null, MouseEventType.CLICK);
		_canClick = false;

		foreach (var spawned in _spawnedCalcBoxes) {
			spawned.transform.DOMoveY (-3.77f, 1).SetEase (Ease.OutExpo);
		}
	}

	public void SoundComplete (AudibleSound sound)
	{
		_canClick = true;
	}

	void Clear ()
	{
		// On the first round both fields are null, so nothing is destroyed.
		if (_spawnedCalcBoxes != null && _spawnedCalcBoxes.Count > 0) {
			foreach (var box in _spawnedCalcBoxes) {
				Destroy (box.gameObject);
			}
		}
		if (_spawnedImage != null)
			Destroy (_spawnedImage.gameObject);
	}

	void OnCalcBoxClick (CalcBox target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			if (_canClick) {
				//Clear sounds
				_sManager.CleanUp ();
				_sManager.StopAll ();

				if (target.isGoodCalc) {
					_canClick = false;
					Debug.Log ("GOOD CLICK!");
					var fx = Instantiate<ParticleSystemCleaner> (_starsFX, _spawnedImage.transform.position, transform.rotation);
					fx.ParticleSystemDone += EffectDone;
					_goodFXSoundclip.Play ();
				} else {
					//GRAYSCALE
					foreach (var renderer in target.GetComponentsInChildren<SpriteRenderer>()) {
						renderer.material = _grayScaleMat;
					}
					// Unsubscribing makes this wrong box ignore further clicks, so it can cost
					// only one life.
					target.gameObject.GetComponent<CalcBoxMouseEventSystem> ().MouseEvent -= OnCalcBoxClick;
					if (_lifeHud.decreaseLifes() <= 0) {
						_canClick = false;
						die (0);
					} else {
						_badFXSoundclip.Play ();
						Debug.Log ("BAD CLICK. STUPID KID!");
					}
				}
			}
		}
	}

	void EffectDone (ParticleSystemEvent target)
	{
		asked++;
		if (asked >= toAsk) {
			Debug.Log ("END GAME GOOD!");
			die (1);
		} else
			PutQ ();
	}
}
