/*
 * Runs a pick-the-correct-animal game in rounds. Each round one randomly chosen sequence in
 * animalSequences shows a child below badAnimalsIndexStart, and every other sequence shows a
 * distinct child from badAnimalsIndexStart upward. A correct click spawns stars; their end either
 * finishes with die(1) after toAsk rounds or triggers a screen fade. The fade's event builds the
 * next round and re-enables clicks. Wrong clicks cost a life once per sequence per round and end
 * with die(0) when lives run out.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class SaveAnimalsFromExtinction : MainGameScript {

	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public ParticleSystemCleaner starsFX;

	public LifeHUD lifeHUD;

	/// <summary>
	/// Child indices below this are correct answers; this index and above are distractors.
	/// </summary>
	public int badAnimalsIndexStart = 8;

	public int toAsk = 6;

	/// <summary>
	/// Dupa cate sa reseteze toti cei 8 initial classici care nu sunt
	/// </summary>
	public int resetBadAnimalsAfter = 15;

	public ObjectSequence[] animalSequences;

	

	private FadeScreen FSCreen;

	private Randomizer rndAnimal;
	private Randomizer rndGoodAnimal;
	private Randomizer rndBadAnimal;

	private int goodAnimalIndex;
	private int asked;

	List<ObjectSequence> badAnimalsClicked;
	List<int> badAnimalsSpawned;

	private bool canClick;

	private SoundManager sManager;
	private SoundClip goodFXSoundclip;
	private SoundClip badFXSoundclip;

	void Start() {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");

		rndAnimal = new Randomizer(animalSequences, true);
		rndGoodAnimal = new Randomizer(0, badAnimalsIndexStart - 1);
		rndBadAnimal = new Randomizer(badAnimalsIndexStart, animalSequences[0].children.Length - 1, true);



		//bad animals at start index can't be more than good + classic animals
		if (toAsk > badAnimalsIndexStart)
			toAsk = badAnimalsIndexStart;

		asked = 0;

		foreach (ObjectSequence os in animalSequences) {
			os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += AnimalClicked;
		}

		badAnimalsSpawned = new List<int>();

		FSCreen = EduUtils.Visual.FadeScreen.FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;

		DoAsk();
	}


	private void DoAsk() {
		badAnimalsClicked = new List<ObjectSequence>();

		goodAnimalIndex = rndAnimal.getRandom();

		List<int> rndBadList = new List<int>();
		for (int i = 0; i < animalSequences.Length; i++) {
			if (i == goodAnimalIndex) {
				animalSequences[i].setCurrentChildIndex(rndGoodAnimal.getRandom());
				Debug.Log("good animal: " + animalSequences[i].CurrentChild.name);
			}
			else {
				int rand;
				// Retries until the index is unused this round and not recently spawned, so the
				// distractor range must hold enough such indices for the loop to finish.
				do {
					rand = rndBadAnimal.getRandom();
				} while (rndBadList.Contains(rand) || badAnimalsSpawned.Contains(rand));

				rndBadList.Add(rand);
				animalSequences[i].setCurrentChildIndex(rand);
				badAnimalsSpawned.Add(rand);

				if (badAnimalsSpawned.Count > resetBadAnimalsAfter) {
					badAnimalsSpawned = new List<int>();
				}
			}
		}
		// Counted when the round is asked, so StarsFX_ParticleSystemDone compares toAsk against
		// rounds already shown.
		asked++;

		sManager.CleanUp();
		sManager.StopAll();

		// When DoAsk runs from the fade event, the handler sets canClick back to false right after
		// this line.
		canClick = true;
	}

	private void AnimalClicked(ObjectSequence target, MouseEventType type) {
		// Skips sequences already clicked wrongly this round, so each distractor costs at most one
		// life.
		if (type == MouseEventType.CLICK && canClick && !badAnimalsClicked.Contains(target)) {
			// The clicked sequence's position in animalSequences is compared with the index chosen
			// in DoAsk.
			int clickedIndex = System.Array.IndexOf(animalSequences, target);
			if (clickedIndex == goodAnimalIndex) {
				canClick = false;
				Debug.Log("Good!");
				goodFXSoundclip.Play();
				Instantiate(starsFX, target.transform.position, Quaternion.identity).ParticleSystemDone += StarsFX_ParticleSystemDone;
			}
			else {
				Debug.Log("Bad!");
				badFXSoundclip.Play();

				badAnimalsClicked.Add(target);

				if (lifeHUD.decreaseLifes() <= 0) {
					canClick = false;
					Debug.Log("END GAME BAD!");
					die(0);
				}
			}
		}
	}

	private void StarsFX_ParticleSystemDone(ParticleSystemEvent target) {
		if (asked >= toAsk) {
			Debug.Log("END GAME GOOD!");
			die(1);
		}
		else {
			// The fade's state events, handled in FSCreen_FadeEvent, drive the next round.
			FSCreen.FadeInOut(0.7f);
		}
	}

	private void FSCreen_FadeEvent(FadeScreen target, FadeState state) {
		// INVISIBLE re-enables clicks; NO_CHANGE builds the new round while keeping clicks off
		// until then.
		if (state == FadeState.INVISIBLE) {
			canClick = true;
		}
		else if (state == FadeState.NO_CHANGE) {
			DoAsk();
			canClick = false;
		}
	}


}
