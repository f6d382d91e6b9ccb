/*
 * Runs a story-ordering game. Four story cards show one randomly drawn story's pictures in mixed
 * order, and the player places each card on a numbered slot by selecting either a card then a
 * number, or a number then a card. Placing a card hides it and copies its picture into the
 * matching storyNumberCards entry; the check and reset buttons appear once every slot is filled.
 * The check compares each number with the picture placed on it by name: a wrong answer costs a
 * life, and a right one spawns stars and then, after a screen fade, resets the cards and deals the
 * next story until the story randomizer is used up.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class OrderStory : MainGameScript {
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public ParticleSystemCleaner starsFX;
	public LifeHUD lifeHUD;
	public GameObject checkButton;
	public GameObject resetButton;
	public ObjectSequence[] storyCards;
	public ObjectSequence[] storyNumbers;
	/// <summary>
	/// This array is parallel to storyNumbers: entry i is the slot showing the card placed on
	/// number i, and it stays inactive while empty.
	/// </summary>
	public ObjectSequence[] storyNumberCards;
	public GameObject resetSpace;
	/// <summary>
	/// Holds the start child index of each story in the card sequences; rndStory draws an index
	/// into this array.
	/// </summary>
	public int[] storyStartIndexes;

	FadeScreen FSCreen;

	int currentStoryIndex;
	/// <summary>
	/// rndStory is never reset. Once it reports no numbers left after a correct answer, the game
	/// ends won.
	/// </summary>
	Randomizer rndStory;
	bool canClick;
	Vector3[] storyCardOriginalPositions;

	ObjectSequence storyNumberSelected;
	ObjectSequence storyCardSelected;
	
	SoundManager sManager;
	SoundClip goodFXSoundclip;
	SoundClip badFXSoundclip;

	void Start () {
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();
		goodFXSoundclip = sManager.addSound (goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound (badFXClip, "SFX");

		rndStory = new Randomizer (storyStartIndexes);
		checkButton.AddComponent<MouseEventSystem> ().MouseEvent += CheckButtonClicked;
		checkButton.SetActive (false);
		resetButton.AddComponent<MouseEventSystem> ().MouseEvent += ResetButtonClicked;
		resetButton.SetActive (false);
		resetSpace.AddComponent<MouseEventSystem> ().MouseEvent += ResetSpaceClicked;
		foreach (ObjectSequence item in storyCards) {
			item.gameObject.AddComponent<SequenceMouseEvent> ().MouseEvent += StoryCardClicked;
		}
		foreach (ObjectSequence item in storyNumbers) {
			item.gameObject.AddComponent<SequenceMouseEvent> ().MouseEvent += StoryNumberClicked;
		}
		storyCardOriginalPositions = new Vector3[storyCards.Length];
		for (int i = 0; i < storyCardOriginalPositions.Length; i++) {
			storyCardOriginalPositions [i] = storyCards [i].transform.position;
		}
		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;
		DoAsk ();
	}

	void DoAsk () {
		currentStoryIndex = rndStory.getRandom ();
		// The four draws come from a range that starts at the story's start index and ends three
		// later. Each story's pictures are therefore expected as four consecutive children, and
		// storyCards needs at least four entries.
		Randomizer rndCards = new Randomizer (storyStartIndexes [currentStoryIndex], storyStartIndexes [currentStoryIndex] + 3);
		for (int i = 0; i < 4; i++) {
			storyCards [i].setCurrentChildIndex (rndCards.getRandom ());
		}
		Debug.Log ("Story asked: " + storyCards [0].CurrentChild.name);
		sManager.CleanUp ();
		sManager.StopAll ();
		canCheckClick = true;
		canClick = true;
	}

	void StoryCardClicked (ObjectSequence target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				//If some number card is not selected
				if (storyNumberSelected == null) {
					//If story card is not selected
					if (storyCardSelected == null) {
						// Child 0 of each card or number object is its highlight. At most one card
						// or one number is selected at a time, because clicking one side while the
						// other is selected places the card instead of selecting it.
						storyCardSelected = target;
						target.transform.GetChild (0).gameObject.SetActive (true);
					} else {
						if (target == storyCardSelected) {
							target.transform.GetChild (0).gameObject.SetActive (false);
							storyCardSelected = null;
						} else {
							storyCardSelected.transform.GetChild (0).gameObject.SetActive (false);
							storyCardSelected = target;
							target.transform.GetChild (0).gameObject.SetActive (true);
						}
					}
				} else {
					var index = System.Array.IndexOf (storyNumbers, storyNumberSelected);
					// If this number's slot is already filled, the placement is ignored and the
					// number stays selected.
					if (!storyNumberCards [index].gameObject.activeSelf) {
						//Put the current number card on the number card		
						storyNumberCards [index].setCurrentChildIndex (target.CurrentChildIndex);
						storyNumberCards [index].gameObject.SetActive (true);
						target.gameObject.SetActive (false);
						storyNumberSelected.transform.GetChild (0).gameObject.SetActive (false);
						storyNumberSelected = null;
						storyCardSelected = null;
						ShowOrHideButtons ();
					}
				}
			}
		}
	}

	void StoryNumberClicked (ObjectSequence target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				//If some story card is not selected
				if (storyCardSelected == null) {
					//If number card is not selected
					if (storyNumberSelected == null) {
						storyNumberSelected = target;
						target.transform.GetChild (0).gameObject.SetActive (true);
					} else {
						if (storyNumberSelected == target) {
							target.transform.GetChild (0).gameObject.SetActive (false);
							storyNumberSelected = null;
						} else {
							storyNumberSelected.transform.GetChild (0).gameObject.SetActive (false);
							storyNumberSelected = target;
							target.transform.GetChild (0).gameObject.SetActive (true);
						}
					}
				} else {
					var index = System.Array.IndexOf (storyNumbers, target);
					if (!storyNumberCards [index].gameObject.activeSelf) {
						//Put the current story card on the number card
						storyNumberCards [index].setCurrentChildIndex (storyCardSelected.CurrentChildIndex);
						storyNumberCards [index].gameObject.SetActive (true);
						storyCardSelected.gameObject.SetActive (false);
						// Clears the highlight so the card does not come back selected when a
						// reset shows it again.
						storyCardSelected.transform.GetChild (0).gameObject.SetActive (false);
						storyNumberSelected = null;
						storyCardSelected = null;
						ShowOrHideButtons ();
					}
				}
			}
		}
	}

	void ShowOrHideButtons () {
		// Both buttons show only while every slot is filled; taking any card back out hides them
		// again.
		var show = AllCardsAreOnNumbers ();
		resetButton.gameObject.SetActive (show);
		checkButton.gameObject.SetActive (show);
	}

	bool AllCardsAreOnNumbers () {
		for (int i = 0; i < storyNumberCards.Length; i++) {
			if (!storyNumberCards [i].gameObject.activeSelf)
				return false;
		}
		return true;
	}

	bool canCheckClick = true;

	void CheckButtonClicked (GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				// After a wrong check, canCheckClick stays false until a card is returned through
				// the reset space or all cards are reset, so the same arrangement cannot cost a
				// second life.
				if (canCheckClick) {
					if (CardsInRightPlaces ()) {
						canClick = false;
						Debug.Log ("Good!");
						goodFXSoundclip.Play ();
						var fx = Instantiate<ParticleSystemCleaner> (starsFX, target.transform.position, Quaternion.identity);
						fx.ParticleSystemDone += StarsFX_ParticleSystemDone;
					} else {
						canCheckClick = false;
						Debug.Log ("Bad!");
						badFXSoundclip.Play ();
						if (lifeHUD.decreaseLifes () <= 0) {
							canClick = false;
							Debug.Log ("END GAME BAD!");
							die (0);
						}
					}
				}
			}
		}
	}

	void ResetButtonClicked (GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				ResetAllCards ();
			}
		}
	}

	void ResetSpaceClicked (GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				//If none of the cards are grabbed
				if (storyNumberSelected == null && storyCardSelected == null)
					return;
				//If story number is grabbed
				if (storyNumberSelected != null) {
					var index = System.Array.IndexOf (storyNumbers, storyNumberSelected);
					// If the selected number's slot is empty, the method returns early, leaving
					// the number selected and canCheckClick unchanged.
					if (!storyNumberCards [index].gameObject.activeSelf)
						return;
					// The slot holds only a picture index, so the source card is found as the
					// first storyCards entry showing that picture, hidden cards included. If no
					// card matches, the method throws.
					var cardIndex = GetStoryCardIndexByStoryNumberCard ((int)storyNumberCards [index].CurrentChildIndex);
					//If card index couldn't be found
					if (cardIndex == -1) {
						Debug.Log ("GetStoryCardIndexByStoryNumberCard method in OrderStory script couldn't find the right card index");
						throw new System.Exception ("GetStoryCardIndexByStoryNumberCard method in OrderStory script couldn't find the right card index");
					}
					storyCards [cardIndex].gameObject.SetActive (true);
					storyNumberCards [index].gameObject.SetActive (false);
					storyNumberSelected.transform.GetChild (0).gameObject.SetActive (false);
					storyNumberSelected = null;
				}
				//If story card is grabbed
				if (storyCardSelected != null) {
					storyCardSelected.transform.GetChild (0).gameObject.SetActive (false);
					storyCardSelected = null;
				}
				ShowOrHideButtons ();
				canCheckClick = true;
			}
		}
	}

	int GetStoryCardIndexByStoryNumberCard (int cardOnNumberIndex) {
		for (int i = 0; i < storyCards.Length; i++) {
			if (storyCards [i].CurrentChildIndex == cardOnNumberIndex)
				return i;
		}
		return -1;
	}

	bool CardsInRightPlaces () {
		for (int i = 0; i < storyNumbers.Length; i++) {
			// Compares the text after the first underscore in both child names; for example, a
			// number child named N_2 and a card child named C_2 match. A name with no underscore
			// throws.
			string iValue = storyNumbers [i].CurrentChild.name.Split ('_') [1];
			string iValueCard = storyNumberCards [i].CurrentChild.name.Split ('_') [1];
			if (iValue != iValueCard)
				return false;
		}
		return true;
	}

	void StarsFX_ParticleSystemDone (ParticleSystemEvent target) {
		// This is checked after each win. If stories are left, the screen fades and
		// FSCreen_FadeEvent deals the next one.
		if (!rndStory.randomRule.hasNumbersLeft ()) {
			Debug.Log ("END GAME GOOD!");
			die (1);
		} else {
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}

	void FSCreen_FadeEvent (FadeScreen target, FadeState state) {
		if (state == FadeState.INVISIBLE) {
			// Clicks come back only at INVISIBLE, so input stays locked from the correct check
			// through the whole fade.
			canClick = true;
		}
		if (state == FadeState.OUT) {
			// The cards are reset before DoAsk so the new pictures land on a fresh layout with
			// empty slots and hidden buttons.
			ResetAllCards ();
			DoAsk ();
		}
	}

	void ResetAllCards () {
		//Reset cards
		foreach (var card in storyCards) {
			// Shows every story card again and hides every slot, which takes back all placed
			// cards.
			if (!card.gameObject.activeSelf) {
				card.gameObject.SetActive (true);
			}
		}
		//Reset number cards
		foreach (var numberCard in storyNumberCards) {
			if (numberCard.gameObject.activeSelf) {
				numberCard.gameObject.SetActive (false);
			}
		}
		//Reset story number selection
		if (storyNumberSelected != null) {
			GameObject selectedObj = storyNumberSelected.transform.GetChild (0).gameObject;
			if (selectedObj.activeSelf) {
				selectedObj.SetActive (false);
			}
			storyNumberSelected = null;
		}
		//Reset story card selection
		storyCardSelected = null;
		//Hide buttons
		resetButton.SetActive (false);
		checkButton.SetActive (false);
		// Re-enables checking if a wrong answer had disabled it.
		canCheckClick = true;
	}
}
