/*
 * Plays a spoken word and asks the player to click the button matching its syllable count. Start
 * maps each word child's name to a count from its index in _wordSequence. DoAsk instantiates a
 * copy of that sequence showing a random word, hides all syllable lines and plays the word's clip
 * through DoPlay. A correct click reveals the line group for that count and spawns an effect. When
 * the effect ends, EffectDone counts the round and either ends with die(1) after _toAsk rounds or
 * asks again. Each wrong button costs a life once per round, and hovering a button pulses its
 * scale.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

/**
 * Syllables count game
 **/
public class SyllablesCountGame : MainGameScript
{
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;
	public AudioClip[] _imageClips;

	public LifeHUD _lifeHud;

	public ParticleSystemCleaner _effect;
	public ObjectSequence[] _syllableNumbers;
	public ObjectSequence _syllableLines;
	public ObjectSequence _wordSequence;
	public GameObject _relistenButton;

	public int _toAsk;
	[ReadOnly]
	public int _asked;

	private bool _canClick;

	[SerializeField]
	private Dictionary<string, int> _syllableKeysCount = new Dictionary<string, int>();
	private Randomizer _syllableWordRandom;
	private ObjectSequence _currentWordSequence;

	private SoundClip _goodFXSoundclip;
	private SoundClip _badFXSoundclip;

	private List<GameObject> _clickedButtons;

	public void Start()
	{
		SoundManager.reset();
		_goodFXSoundclip = SoundManager.getInstance().addSound(_goodFXClip, "SFX");
		_badFXSoundclip = SoundManager.getInstance().addSound(_badFXClip, "SFX");
		SoundManager.getInstance().addSounds(_imageClips, "VOICE");

		_relistenButton.AddComponent<MouseEventSystem>().MouseEvent += OnRelistenClick;

		foreach (ObjectSequence os in _syllableNumbers)
		{
			os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnSyllableNumberClick;
		}

		MouseEventProccessor.Instance.captureMouseMouveEvents = true;

		int count = 0;
		for (int i = 0; i < _wordSequence.children.Length; i++)
		{
			// Maps index to count: 0–6 is 1, 7–22 is 2, 23–39 is 3, 40 and up is 4; e.g. child 10
			// gives 2, so the children must be ordered by syllable count.
			if (i <= 6)
				count = 1;
			else if (i > 6 && i <= 22)
				count = 2;
			else if (i > 22 && i <= 39)
				count = 3;
			else
				count = 4;
			// Add throws on a duplicate key, so every word child needs a unique name.
			_syllableKeysCount.Add(_wordSequence.children[i].name, count);
		}

		_syllableWordRandom = new Randomizer(_wordSequence.children);

		DoAsk();
	}

	private void OnRelistenClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && _canClick)
		{
			DoPlay();
		}
	}


	private void DoAsk()
	{
		// Removes the previous round's copy before a new one is instantiated.
		if (_currentWordSequence != null)
			Destroy(_currentWordSequence.gameObject);

		int random = _syllableWordRandom.getRandom();
		_currentWordSequence = Instantiate(_wordSequence);
		_currentWordSequence.setCurrentChildIndex(random);

		_canClick = true;

		Debug.Log(string.Format("Asking for {0} syllables!", _syllableKeysCount[_currentWordSequence.CurrentChild.name]));

		_clickedButtons = new List<GameObject>();
		// Includes inactive renderers and zeroes their alpha so every line group starts hidden.
		foreach (SpriteRenderer s in _syllableLines.GetComponentsInChildren<SpriteRenderer>(true))
		{
			Color c = s.color;
			c.a = 0;
			s.color = c;
		}

		DoPlay();
	}

	private void DoPlay()
	{
		SoundManager.getInstance().CleanUp();
		SoundManager.getInstance().StopAll();

		string name = _currentWordSequence.CurrentChild.name;
		// The voice clip is found by the word's child name, which must match a clip added under
		// "VOICE".
		if (!SoundManager.getInstance().IsPlaying(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(name)))
			SoundManager.getInstance().Play(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(name));
	}

	private void OnSyllableNumberClick(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && _canClick)
		{
			int count = _syllableKeysCount[_currentWordSequence.CurrentChild.name];
			// The button at array position i stands for i+1 syllables, e.g. a count of 3 matches
			// _syllableNumbers[2].
			if (count == (System.Array.IndexOf(_syllableNumbers, target) + 1))
			{
				_canClick = false;
				Debug.Log("Good!");
				_goodFXSoundclip.Play();

				// Line groups are ordered by count too, so count - 1 selects the group matching
				// the word.
				_syllableLines.setCurrentChildIndex(count - 1);

				foreach (SpriteRenderer s in _syllableLines.CurrentChild.GetComponentsInChildren<SpriteRenderer>())
				{
					s.DOFade(1, 0.35f);
				}

				Instantiate(_effect, _currentWordSequence.transform.position, transform.rotation).ParticleSystemDone += EffectDone;
			}
			else
			{
				// Repeat clicks on the same wrong button this round cost nothing.
				if (_clickedButtons.Contains(target.gameObject))
					return;
				_clickedButtons.Add(target.gameObject);

				if (_lifeHud.decreaseLifes() <= 0)
				{
					Debug.Log("YOU LOSE....CRY!");
					die(0);
				}

				_badFXSoundclip.Play();

				Debug.Log("Bad!");
			}
		}
		// On hover, DOKill stops earlier scale tweens, then the button grows to 1.1 over 0.25s and
		// returns to 1 after a 0.25s delay.
		if (_canClick && type == MouseEventType.ENTER)
		{
			target.transform.DOKill();
			target.transform.DOScale(1.1f, 0.25f);
			target.transform.DOScale(1, 0.25f).SetDelay(0.25f);
		}
	}

	private void EffectDone(ParticleSystemEvent target)
	{
		// Counted when the effect ends, so _asked is the number of rounds completed.
		_asked++;
		if (_asked >= _toAsk)
		{
			Debug.Log("Good! Game done!");
			die(1);
			return;
		}

		DoAsk();
	}
}
