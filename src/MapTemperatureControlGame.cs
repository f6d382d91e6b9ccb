/*
 * Runs a round-based quiz. Each round moves a target to a random map position, picks a random
 * thermometer state with a matching symbol group, and waits for a cold or hot button press. A
 * correct press (cold is 0, hot is 1, checked against the thermometer's current child) counts a
 * question. It also spawns a particle effect, and when that effect ends the next round starts, or
 * die(1) is called once _toAsk answers are reached. A wrong press costs a life at most once per
 * button per round, and die(0) follows when lives run out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

using EduUtils.Common;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;


public class MapTemperatureControlGame : MainGameScript
{
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;
	public LifeHUD _lifeHud;
	
	public ParticleSystemCleaner _particleEffect;

	public GameObject[] _coldButtons;
	public GameObject[] _hotButtons;


	public Transform _target;
	public Transform[] _mapPositions;
	public ObjectSequence _thermometer;

	public ObjectSequence _symbol;

	public int _toAsk;
	[ReadOnly]
	public int _asked;

	private Randomizer _symbolRandom;
	private Randomizer _positionRandom;
	private Randomizer _thermometerRandom;

	private bool _canClick = false;

	private SoundClip _goodFXSoundClip;
	private SoundClip _badFXSoundClip;

	/// <summary>
	/// Buttons already pressed wrongly this round. DoAsk resets it, so a button can cost only one
	/// life per round.
	/// </summary>
	private List<GameObject> badButtonClicked;
	#region MonoBehaviour

	public void Start ()
	{
		SoundManager.reset();
		_goodFXSoundClip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
		_badFXSoundClip = SoundManager.getInstance().addSound(_badFXClip, "SFX");

		// Symbol indices are drawn from the children of the first symbol group. DoAsk then applies
		// them to whichever group matches the round's thermometer state.
		_symbolRandom = new Randomizer(_symbol.children[0].GetComponent<ObjectSequence>().children);
		_positionRandom = new Randomizer(_mapPositions);
		_thermometerRandom = new Randomizer(_thermometer.children);

		// Loops over _coldButtons and indexes _hotButtons with the same i, so _hotButtons must be
		// at least as long.
		for (int i = 0; i < _coldButtons.Length ; i++)
		{
			_coldButtons[i].AddComponent<MouseEventSystem>().MouseEvent += ColdButtonClick;
			_hotButtons[i].AddComponent<MouseEventSystem>().MouseEvent += HotButtonClick;
		}

		DoAsk();
	}
	#endregion

	#region Callbacks

	private void HotButtonClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN && _canClick)
		{
			CheckAnswer(1,target);
		}
	}

	private void ColdButtonClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN && _canClick)
		{
			CheckAnswer(0,target);
		}
	}

	#endregion

	#region Functions

	private void CheckAnswer(int index, GameObject target)
	{
		// DOKill stops any running press animation, so every click replays the bounce: shrink to
		// 0.85 over 0.1 s, then back to 1 after a 0.1 s delay.
		target.transform.DOKill();
		target.transform.DOScale(0.85f, 0.1f);
		target.transform.DOScale(1f, 0.1f).SetDelay(0.1f);

		if (_thermometer.CurrentChildIndex == index)
		{
			Debug.Log("Good!");
			// Input stays closed until the next round's fade-in completes, so one round can't be
			// answered correctly twice.
			_canClick = false;
			_asked++;
			_goodFXSoundClip.Play();

			ParticleSystemCleaner effect = Instantiate(_particleEffect, _target.transform.position, transform.rotation);
			effect.ParticleSystemDone += EffectDone;
		}
		else
		{
			if(badButtonClicked.Contains(target))
			{
				return;
			}

			// The life count returned after the decrease decides the loss: 0 or less ends the
			// game.
			if (_lifeHud.decreaseLifes() <= 0)
			{
				_canClick = false;
				Debug.Log("YOU LOSE....CRY!");
				die(0);
			}

			_badFXSoundClip.Play();
			Debug.Log("Bad!");
			badButtonClicked.Add(target);
		}
	}

	/// <summary>
	/// Runs when the correct-answer effect reports done. For example, with _toAsk 5, the fifth
	/// correct answer brings _asked to 5 and ends the game instead of asking again.
	/// </summary>
	private void EffectDone (ParticleSystemEvent target)
	{
		if (_asked >= _toAsk)
		{
			Debug.Log("END GAME....NICE!");
	        die(1);
			return;
		}

		DoAsk();
	}

	private void DoAsk ()
	{
		badButtonClicked = new List<GameObject>();

		Vector3 pos = _mapPositions[_positionRandom.getRandom()].position;
		_target.position = pos;

		// The randomizer is reset when it has no numbers left, so the number of rounds isn't
		// limited by the number of thermometer states.
		if (!_thermometerRandom.randomRule.hasNumbersLeft())
		{
			_thermometerRandom.randomRule.Reset();
		}
		var rand = _thermometerRandom.getRandom();
		// The same index selects the symbol group and the thermometer state, so the symbol shown
		// belongs to the state the answer is checked against.
		_symbol.setCurrentChildIndex(rand);
		_thermometer.setCurrentChildIndex(rand);

		if (!_symbolRandom.randomRule.hasNumbersLeft())
		{
			_symbolRandom.randomRule.Reset();
		}

		_symbol.GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(_symbolRandom.getRandom());

		foreach (var r in _target.GetComponentsInChildren<SpriteRenderer>())
		{
			// Each sprite fades in from 0 over 0.5 s after a 0.5 s delay, and each completion
			// reopens input. Clicks therefore count again about one second into the round.
			r.DOFade(1, 0.5f).From(0).SetDelay(0.5f).OnComplete(() => { _canClick = true; });
		}
	}

	#endregion
}
