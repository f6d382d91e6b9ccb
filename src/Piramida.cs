/*
 * Runs a letter quiz. Each round picks a red letter, shows an item whose name starts with that
 * letter, plays that item's spoken prompt, and fills the blue buttons with the right letter plus
 * distinct decoys. A blue button click is checked against the red letter. A right answer colours
 * the red button, reveals the letter and spawns stars, and when the stars finish the next round
 * starts or the game ends; a wrong answer costs a life. canClick gates input between rounds, and
 * badButtonsClicked stops one wrong button from being charged twice.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class Piramida : MainGameScript
{
	public AudioClip goodFXClip, badFXClip;
	public AudioClip[] requirementClips;
	public ParticleSystemCleaner starsFX;
	public LifeHUD lifeHUD;
	public GameObject reListenButton;
	public ObjectSequence itemSequence;
	public Transform[] itemNames;

	public SpriteRenderer[] redButtons;
	public Sprite redButtonColored;

	public ObjectSequence[] redLetters;

	public GameObject[] blueButtons;
	public ObjectSequence[] blueLetters;
	private Randomizer rndredLetters;
	private Randomizer rndblueLetters;
	private Randomizer rndItemNames;

	private int currentLetterIndex;
	/// <summary>
	/// Items already asked, so no item is shown twice in one game.
	/// </summary>
	private List<int> usedItemIndexes;
	private List<GameObject> badButtonsClicked;
	private bool canClick;
	private int currentItemIndex;
	private SoundManager sManager;
	private SoundClip goodFXSoundclip, badFXSoundclip;
	private List<SoundClip> requirementClipsList;

	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound(badFXClip, "SFX");
		requirementClipsList = sManager.addSounds(requirementClips, "VOICE");

		usedItemIndexes=new List<int>();
		rndItemNames=new Randomizer(itemNames,true);
		rndredLetters=new Randomizer(redLetters,false);
		rndblueLetters=new Randomizer(blueLetters,true);

		foreach (GameObject thisButton in blueButtons)
		{
			thisButton.AddComponent<MouseEventSystem>().MouseEvent += BlueButtonClicked;
		}

		reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

		DoAsk();
	}


	void DoAsk()
	{	
		badButtonsClicked=new List<GameObject>();

		currentLetterIndex=rndredLetters.getRandom(false);
		Debug.Log("letter name: "+redLetters[currentLetterIndex].CurrentChild.name);
		currentItemIndex=GetAnItemThatStartsWithCurrentLetter(redLetters[currentLetterIndex].CurrentChild.name);
		itemSequence.setCurrentChildIndex(currentItemIndex);

		int goodLetterButtonIndex=UnityEngine.Random.Range(0,blueLetters.Length);
		List<string> usedLetterNames=new List<string>();
		usedLetterNames.Add(redLetters[currentLetterIndex].CurrentChild.name);

		for (int i = 0; i < blueLetters.Length; i++)
		{
			if(i==goodLetterButtonIndex){
				// The correct button takes the red letter's child index, and clicks are judged by
				// index, so the red and blue sequences must list their letters in the same order.
				blueLetters[i].setCurrentChildIndex(redLetters[currentLetterIndex].CurrentChildIndex);
			}else{				
				// Redraws until the decoy's name differs from the answer and from every earlier
				// decoy, so the blue sequences need at least as many distinct letters as there are
				// buttons.
				do{
					blueLetters[i].setCurrentChildIndex(rndblueLetters.getRandom(false));
				}while(usedLetterNames.Contains(blueLetters[i].CurrentChild.name));
				usedLetterNames.Add(blueLetters[i].CurrentChild.name);
			}
		}

		// Stops any prompt still playing before the new one starts.
		sManager.CleanUp();
		sManager.StopAll();
		// requirementClipsList is indexed by item, so its clips follow the order of itemNames.
		requirementClipsList[currentItemIndex].Play();

		canClick=true;		
	}

	void BlueButtonClicked(GameObject target, MouseEventType type)
	{		

		if(type==MouseEventType.MOUSE_DOWN && canClick && !badButtonsClicked.Contains(target)){
			int thisIndex=System.Array.IndexOf(blueButtons,target);
			if(blueLetters[thisIndex].CurrentChildIndex==redLetters[currentLetterIndex].CurrentChildIndex){
				canClick=false;
				Debug.Log("Good!");				
				goodFXSoundclip.Play();

				redButtons[currentLetterIndex].sprite=redButtonColored;
				redLetters[currentLetterIndex].gameObject.SetActive(true);
				ParticleSystemCleaner particle=Instantiate(starsFX,target.transform.position, Quaternion.identity);				
				particle.ParticleSystemDone+=StarsFX_ParticleSystemDone;
				
			}else{
				Debug.Log("Bad!");
				badFXSoundclip.Play();
				badButtonsClicked.Add(target);
				// Reaching zero lives ends the game with die(0) and blocks further clicks.
				if(lifeHUD.decreaseLifes()<=0){
					canClick=false;
					Debug.Log("END GAME BAD!");
					die(0);
				}
			}
		}
	}

	void StarsFX_ParticleSystemDone(ParticleSystemEvent target)
	{
		if(!rndredLetters.randomRule.hasNumbersLeft()){
			Debug.Log("END GAME GOOD!");
			die(1);
		}else{
			DoAsk();
		}
	}

	int GetAnItemThatStartsWithCurrentLetter(string letterName)
	{
		int tempRnd=0;
		do{
			tempRnd=rndItemNames.getRandom(false);
		}while(!itemNames[tempRnd].name.StartsWith(letterName) || usedItemIndexes.Contains(tempRnd));
		usedItemIndexes.Add(tempRnd);
		return tempRnd;
	}

	void ReListenButtonClicked(GameObject target, MouseEventType type)
	{
		// Replays only while the round accepts clicks and the prompt is not already playing.
		if(type==MouseEventType.MOUSE_DOWN && canClick && !sManager.IsPlaying(requirementClipsList[currentItemIndex])){
			requirementClipsList[currentItemIndex].Play();
		}
	}
}
