/*
 * Runs an emotion quiz. Each round shows one character from _characters set to a randomly drawn
 * emotion, and the player must click the matching icon among _emotions. Start wires the click
 * handlers, builds the randomizers and calls PutQ to set up a round. A correct click animates the
 * icon and spawns a star effect; when that effect finishes, EffectDone ends the game won after
 * _toAsk rounds or calls PutQ again. Wrong clicks gray the icon and cost a life, and the game ends
 * lost at zero; _canClick blocks input from a correct answer until the next round.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Events;
using DG.Tweening;

public class AnimalEmotions : MainGameScript
{
	public LifeHUD _lifeHud;
	public ParticleSystemCleaner _starsFX;
	public AudioClip _goodFXClip;
	public AudioClip _badFXClip;

	public ObjectSequence _characters;
	public GameObject[] _emotions;
	public Transform _emotionCenteredTransform;

	public int _toAsk;

	[ReadOnly]
	public int _asked;

	public Material _matMaterial;
	public Material _defaultMaterial;

	Randomizer _characterRandom;
	Randomizer[] _characterEmotionRandom;
	SoundManager _sManager;
	SoundClip _goodFXSoundclip;
	SoundClip _badFXSoundclip;

	List<GameObject> _clickedEmotions;
	ObjectSequence _spawnedCharacter;
	bool _canClick;
	int _askedEmotionIndex = -1;

	void Start ()
	{
		SoundManager.reset ();
		_sManager = SoundManager.getInstance ();
		_goodFXSoundclip = _sManager.addSound (_goodFXClip, "SFX");
		_badFXSoundclip = _sManager.addSound (_badFXClip, "SFX");

		foreach (var emotion in _emotions) {
			emotion.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += OnEmoticonClick;
		}

		_characterRandom = new Randomizer (_characters.children);
		// There is one emotion randomizer per character, indexed by the character index drawn in
		// PutQ, so each character draws its emotions separately. A character index of six or more
		// would be out of range.
		_characterEmotionRandom = new Randomizer[] {
			new Randomizer (_emotions),
			new Randomizer (_emotions),
			new Randomizer (_emotions),
			new Randomizer (_emotions),
			new Randomizer (_emotions),
			new Randomizer (_emotions)
		};

		PutQ ();		
	}

	void OnEmoticonClick (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			if (_canClick) {
				// This works only if each character's emotion children and _emotions share one
				// order, because the child index drawn in PutQ is compared with the icon's
				// position in _emotions.
				if (System.Array.IndexOf (_emotions, target) == _askedEmotionIndex) {
					_canClick = false;

					Debug.Log ("Good!");
						
					_goodFXSoundclip.Play ();
					foreach (var emotion in _emotions) {
						if (emotion != target)
							emotion.GetComponent<SpriteRenderer> ().DOFade (0, .5f);
					}

					// The position is saved so the icon can return to its slot once it has faded,
					// ready for the next round.
					Vector3 targetPosition = target.transform.position;
					target.transform.DOMove (_emotionCenteredTransform.position, .5f).SetDelay (.5f).OnComplete (
						() => {
							var fx = Instantiate<ParticleSystemCleaner> (_starsFX, target.transform.position, transform.rotation);
							fx.ParticleSystemDone += EffectDone;
							foreach (var rend in _spawnedCharacter.GetComponentsInChildren<SpriteRenderer>()) {
								rend.DOFade (0, .5f).SetDelay (1);
							}
							target.GetComponent<SpriteRenderer> ().DOFade (0, .5f).SetDelay (1).OnComplete (() => {
								target.transform.position = targetPosition;
							});
						}
					);
				} else {
					// A wrong icon that was already clicked this round is ignored, so it costs at
					// most one life.
					if (_clickedEmotions.Contains (target))
						return;

					//Grayscale
					foreach (var renderer in target.GetComponentsInChildren<SpriteRenderer>()) {
						renderer.material = _matMaterial;
					}

					_clickedEmotions.Add (target);

					if (_lifeHud.decreaseLifes () <= 0) {
						_canClick = false;
						Debug.Log ("END GAME BAD!");
						die (0);
					} else {
						Debug.Log ("Bad!");
						_badFXSoundclip.Play ();
					}
				}
			}
		}
	}

	void EffectDone (ParticleSystemEvent target)
	{
		_asked++;
		if (_asked >= _toAsk) {
			Debug.Log ("END GAME GOOD!");
			die (1);
		} else
			PutQ ();
	}

	void PutQ ()
	{
		Clear ();
		if (_spawnedCharacter != null)
			Destroy (_spawnedCharacter.gameObject);
		// The rule is reset whenever it reports no numbers left, so more rounds can be drawn than
		// there are characters.
		if (!_characterRandom.randomRule.hasNumbersLeft ())
			_characterRandom.randomRule.Reset ();
		int randomCharacterIndex = _characterRandom.getRandom ();

		_spawnedCharacter = Instantiate<ObjectSequence> (_characters);
		_spawnedCharacter.setCurrentChildIndex (randomCharacterIndex);
		ObjectSequence characterSeq = _spawnedCharacter.GetSavedComponentAt<ObjectSequence> (randomCharacterIndex);
		characterSeq.setCurrentChildIndex (_characterEmotionRandom [randomCharacterIndex].getRandom ());
		_askedEmotionIndex = (int)characterSeq.CurrentChildIndex;

		//Make emoticons visible
		_canClick = true;
		foreach (var emotion in _emotions) {
			emotion.GetComponent<SpriteRenderer> ().DOFade (1, .5f);
		}
	}

	/// <summary>
	/// Restores the default material on each icon and empties the wrong-click list, which undoes
	/// the previous round's graying.
	/// </summary>
	void Clear ()
	{
		foreach (var emotion in _emotions) {
			emotion.GetComponent<SpriteRenderer> ().material = _defaultMaterial;
		}
		_clickedEmotions = new List<GameObject> ();
	}
}
