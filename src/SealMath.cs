/*
 * Runs an addition quiz. Each round draws two small addends whose sum has not been used before,
 * shows them as fish counts and digits, and offers answer buttons: one holds the sum and the rest
 * hold distinct nearby decoys. A right click slides the other buttons away and reveals the sum.
 * After the stars finish, the sum's digits tween onto the next slot in upNumbers, and the game is
 * won with die(1) once upButtons.Length slots are filled. Wrong clicks cost lives.
 * currentRezultIndex is the shared slot counter, and DoAsk undoes the previous round's tweens by
 * restoring the saved positions and scales.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class SealMath : MainGameScript
{
	public AudioClip goodFXClip, badFXClip;
	public ParticleSystemCleaner starsFX;
	public LifeHUD lifeHUD;
	public SpriteRenderer[] upButtons;
	public Sprite upButtonColoredSprite;
	public MultiDimensionalSpriteArray[] upNumbers;
	/// <summary>
	/// Local x of the ones digit when a tens digit is shown beside it.
	/// </summary>
	public float secondNumberXPosition=.45f;

	public GameObject[] leftFish;
	public ObjectSequence leftNumberSequence;

	public GameObject[] rightFish;
	public ObjectSequence rightNumberSequence;

	public ObjectSequence[] resultNumberSequences;

	/// <summary>
	/// How far decoys may lie from the right sum, before clamping to 1..10.
	/// </summary>
	public int distanceFromGoodNumberBuffer=2;
	public GameObject[] chooseResultNumberButtons;
	public MultiDimensionalSpriteArray[] chooseResultNumbers;
	public float chooseResultButtonsHideXPosition=11f;
	public float chooseResultButtonsHideSpeed=1f;
	public float resultNumbersToUpNumbersMoveSpeed=1f;

	private int leftNumber;
	private int rightNumber;
	private int resultNumber;
	private int goodResultNumberIndex;
	private float chooseResultButtonsOriginalXPosition;
	private int currentRezultIndex;
	private Vector3 resultNumber0OriginalPosition;
	private Vector3 resultNumber1OriginalPosition;
	private List<GameObject> badButtonsClicked;
	/// <summary>
	/// Sums already asked; each round needs a new one.
	/// </summary>
	private List<int> usedUpNumbers;

	private bool canClick;

	private SoundManager sManager;
	private SoundClip goodFXSoundclip, badFXSoundclip;


	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");

		usedUpNumbers=new List<int>();
		resultNumber0OriginalPosition=resultNumberSequences[0].transform.localPosition;
		resultNumber1OriginalPosition=resultNumberSequences[1].transform.localPosition;
		chooseResultButtonsOriginalXPosition=chooseResultNumberButtons[0].transform.position.x;
		currentRezultIndex=0;

		foreach (GameObject thisButton in chooseResultNumberButtons)
		{
			thisButton.AddComponent<MouseEventSystem>().MouseEvent += ChooseResultButtonClicked;
		}
		
		DoAsk();
	}


	void DoAsk()
	{	
		badButtonsClicked=new List<GameObject>();

		do{
			// Range with ints excludes the top value, so leftNumber is 1..9 and rightNumber is
			// 1..2, giving sums of 2..10. For example, a 9 forces a 1 and a sum of 10. Only nine
			// sums are possible, which bounds how many rounds this loop can supply.
			leftNumber=UnityEngine.Random.Range(1,10);
			if(leftNumber>=9){
				rightNumber=1;
			}else{
				rightNumber=UnityEngine.Random.Range(1,3);
			}
			resultNumber=leftNumber+rightNumber;
		}while(usedUpNumbers.Contains(resultNumber));
		usedUpNumbers.Add(resultNumber);

		for (int i = 0; i < leftFish.Length; i++)
		{
			if(i<leftNumber){
				leftFish[i].gameObject.SetActive(true);
			}else{
				leftFish[i].gameObject.SetActive(false);
			}
		}
		leftNumberSequence.setCurrentChildIndex(leftNumber);


		for (int i = 0; i < rightFish.Length; i++)
		{
			if(i<rightNumber){
				rightFish[i].gameObject.SetActive(true);
			}else{
				rightFish[i].gameObject.SetActive(false);
			}
		}
		rightNumberSequence.setCurrentChildIndex(rightNumber);


		SetResultNumbers(resultNumber,resultNumberSequences);
		// Both result digits stay hidden until the right answer is clicked.
		resultNumberSequences[0].gameObject.SetActive(false);
		resultNumberSequences[1].gameObject.SetActive(false);
		// Last round's success tween moved and scaled these digits onto a slot, so they are put
		// back here; DOScale with zero duration snaps the scale at once.
		if(resultNumberSequences[0].transform.localPosition!=resultNumber0OriginalPosition){
			resultNumberSequences[0].transform.localPosition=resultNumber0OriginalPosition;
		}
		if(resultNumberSequences[0].transform.localScale!=Vector3.one){
			resultNumberSequences[0].transform.DOScale(Vector3.one,0);
		}
		if(resultNumberSequences[1].transform.localPosition!=resultNumber1OriginalPosition){
			resultNumberSequences[1].transform.localPosition=resultNumber1OriginalPosition;
		}
		if(resultNumberSequences[1].transform.localScale!=Vector3.one){
			resultNumberSequences[1].transform.DOScale(Vector3.one,0);
		}

		// Buttons slid away by the last right answer return to their saved x.
		foreach (GameObject thisButton in chooseResultNumberButtons)
		{
			if(thisButton.transform.position.x!=chooseResultButtonsOriginalXPosition){
				thisButton.transform.position=new Vector3(chooseResultButtonsOriginalXPosition,thisButton.transform.position.y,0);
			}
		}

		// Random.Range(0,3) yields 0, 1 or 2 as the right button's index.
		goodResultNumberIndex=UnityEngine.Random.Range(0,3);
		// Decoy window: a sum of 2 with buffer 2 gives 1..4 (0 is clamped up), and a sum of 10
		// gives 8..10 (12 is clamped down). Decoys exclude the sum and each other, so the window
		// must hold enough other numbers for every decoy.
		int minNumber=resultNumber-distanceFromGoodNumberBuffer;
		if(minNumber<1){
			minNumber=1;
		}
		int maxNumber=resultNumber+distanceFromGoodNumberBuffer;
		if(maxNumber>10){
			maxNumber=10;
		}
		int tempRandomNumber;
		List<int> usedRandomNumbers=new List<int>();
		usedRandomNumbers.Add(resultNumber);
		for (int i = 0; i < chooseResultNumbers.Length; i++)
		{
			if(i==goodResultNumberIndex){
				SetResultNumbers(resultNumber,chooseResultNumbers[i].elements);	
			}else{	
				do{
					tempRandomNumber=UnityEngine.Random.Range(minNumber,maxNumber+1);
				}while(usedRandomNumbers.Contains(tempRandomNumber));
				usedRandomNumbers.Add(tempRandomNumber);
				SetResultNumbers(tempRandomNumber,chooseResultNumbers[i].elements);
			}
		}

		canClick=true;		
	}

	/// <summary>
	/// Writes a sum into a tens/ones pair. Below 10 it hides the tens digit and centres the ones
	/// digit; otherwise it shows 1 and 0 with the ones digit shifted right. Sums here never exceed
	/// 10.
	/// </summary>
	void SetResultNumbers(int resultNumber, ObjectSequence[] numberSequences)
	{
		if(resultNumber<10){
			numberSequences[0].gameObject.SetActive(false);
			numberSequences[1].setCurrentChildIndex(resultNumber);
			numberSequences[1].transform.localPosition=Vector3.zero;
		}else{
			numberSequences[0].gameObject.SetActive(true);
			numberSequences[0].setCurrentChildIndex(1);
			numberSequences[1].setCurrentChildIndex(0);
			numberSequences[1].transform.localPosition=new Vector3(secondNumberXPosition,0,0);
		}
	}

	void ChooseResultButtonClicked(GameObject target, MouseEventType type)
	{		

		if(type==MouseEventType.MOUSE_DOWN && canClick && !badButtonsClicked.Contains(target)){
			int thisIndex=Array.IndexOf(chooseResultNumberButtons,target);
			if(thisIndex==goodResultNumberIndex){
				canClick=false;
				Debug.Log("Good!");				
				goodFXSoundclip.Play();

				// Reveals the tens digit only for 10; a single digit is recentred.
				if(resultNumber==10){
					resultNumberSequences[0].gameObject.SetActive(true);
				}else{
					resultNumberSequences[1].transform.localPosition=Vector3.zero;
				}
				resultNumberSequences[1].gameObject.SetActive(true);

				// Every other button slides off to the hide x.
				for (int i = 0; i < chooseResultNumberButtons.Length; i++)
				{
					if(i!=thisIndex){
						chooseResultNumberButtons[i].transform.DOMoveX(chooseResultButtonsHideXPosition,chooseResultButtonsHideSpeed).SetEase(Ease.Linear);
					}
				}

				ParticleSystemCleaner particle=Instantiate(starsFX,target.transform.position, Quaternion.identity);				
				particle.ParticleSystemDone+=StarsFX_ParticleSystemDone;
				
			}else{
				Debug.Log("Bad!");
				badFXSoundclip.Play();
				badButtonsClicked.Add(target);
				if(lifeHUD.decreaseLifes()<=0){
					Debug.Log("END GAME BAD!");
					canClick=false;
					die(0);
				}
			}
		}
	}
	void StarsFX_ParticleSystemDone(ParticleSystemEvent target)
	{
		// Flies the revealed digits onto slot currentRezultIndex, matching its position and scale.
		// For a single digit, the slot's ones digit is centred first. Only the ones-digit move
		// continues the game when it finishes.
		if(resultNumber==10){
			resultNumberSequences[0].transform.DOMove(upNumbers[currentRezultIndex][0].transform.position,resultNumbersToUpNumbersMoveSpeed).SetEase(Ease.Linear);
			resultNumberSequences[0].transform.DOScale(upNumbers[currentRezultIndex][0].transform.localScale,resultNumbersToUpNumbersMoveSpeed).SetEase(Ease.Linear);
		}else{
			upNumbers[currentRezultIndex][1].transform.localPosition=Vector3.zero;
		}
		resultNumberSequences[1].transform.DOMove(upNumbers[currentRezultIndex][1].transform.position,resultNumbersToUpNumbersMoveSpeed).SetEase(Ease.Linear).OnComplete(ResultNumbersMoveUpComplete);
		resultNumberSequences[1].transform.DOScale(upNumbers[currentRezultIndex][1].transform.localScale,resultNumbersToUpNumbersMoveSpeed).SetEase(Ease.Linear);
	}
	void ResultNumbersMoveUpComplete()
	{
		// Swaps the flying digits for the slot's own by copying their child indices, so the slot
		// keeps the sum after DoAsk resets the flying digits.
		resultNumberSequences[1].gameObject.SetActive(false);
		upNumbers[currentRezultIndex][1].setCurrentChildIndex(resultNumberSequences[1].CurrentChildIndex);
		upNumbers[currentRezultIndex][1].gameObject.SetActive(true);
		if(resultNumber==10){
			resultNumberSequences[0].gameObject.SetActive(false);
			upNumbers[currentRezultIndex][0].setCurrentChildIndex(resultNumberSequences[0].CurrentChildIndex);
			upNumbers[currentRezultIndex][0].gameObject.SetActive(true);
		}

		// Slots fill in order; with five upButtons, the fifth right answer wins.
		currentRezultIndex++;
		if(currentRezultIndex>=upButtons.Length){
			Debug.Log("END GAME GOOD!");
			die(1);
		}else{
			DoAsk();
		}
	}


}
