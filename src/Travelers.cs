/*
 * Runs a matching quiz: a traveller is shown, the prompt clip named after one of its allowed stops
 * and the traveller is played, and the player clicks that stop. A right click drives the stop's
 * vehicle to its move target; the avion goes in two legs with a tilt. The game is then won once
 * rndTraveler reports no numbers left; otherwise the screen fades, and its VISIBLE event starts
 * the next round behind the cover. Stops, vehicles and move targets share one index,
 * currentVehicleIndex. Each wrong stop costs a life only once.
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
using EduUtils.Visual.FadeScreen;

public class Travelers : MainGameScript
{
	public AudioClip goodFXClip, badFXClip;
	public ParticleSystemCleaner starsFX;
	public LifeHUD lifeHUD;
	public GameObject reListenButton;
	public AudioClip[] requirementClips;

	public Transform[] vehiclesTransform;
	public Transform[] vehiclesMovePosition;
	public float vehicleMoveSpeed=1f;
	public Transform[] travelerVehicleStops;
	public ObjectSequence travelerSequence;

	private FadeScreen FSCreen;
	private int currentVehicleIndex;
	private int currentTravelerIndex;
	private int currentRequirementClipIndex;
	private Randomizer rndTraveler;

	/// <summary>
	/// Start positions, restored at the start of every round after a vehicle has driven off.
	/// </summary>
	private Vector3[] vehiclesOriginalPositions;
	private List<GameObject> badVehicleStopsClicked;
	private Quaternion avionOriginalRotation;

	private bool canClick;
	/// <summary>
	/// Stop used last round; it starts at -1, so the first draw is never rejected.
	/// </summary>
	private int lastVehicleIndex;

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


		rndTraveler=new Randomizer(travelerSequence.children,false);

		reListenButton.AddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

		foreach (Transform vehicleStop in travelerVehicleStops)
		{
			vehicleStop.gameObject.AddComponent<MouseEventSystem>().MouseEvent += VehicleStopClicked;
		}

		vehiclesOriginalPositions=new Vector3[vehiclesTransform.Length];
		for (int i = 0; i < vehiclesTransform.Length; i++)
		{
			vehiclesOriginalPositions[i]=vehiclesTransform[i].position;
			// Only the avion is rotated during its move, so only its rotation is saved.
			if(vehiclesTransform[i].name=="avion"){
				avionOriginalRotation=vehiclesTransform[i].rotation;
			}
		}

		lastVehicleIndex=-1;
		FSCreen=FadeScreen.CreateFadeScreen(FadeState.INVISIBLE,"foreground9");
		FSCreen.FadeEvent+=FSCreen_FadeEvent;

		DoAsk();
	}

	/// <summary>
	/// Resets vehicles, picks an unused traveller and a vehicle that differs from last round's
	/// where it can, then plays the matching requirement clip.
	/// </summary>
	void DoAsk()
	{	
		badVehicleStopsClicked=new List<GameObject>();

		for (int i = 0; i < vehiclesTransform.Length; i++)
		{
			if(vehiclesTransform[i].position != vehiclesOriginalPositions[i]){
				vehiclesTransform[i].position=vehiclesOriginalPositions[i];
			}
			if(vehiclesTransform[i].name=="avion"){
				vehiclesTransform[i].rotation=avionOriginalRotation;
			}
		}

		currentTravelerIndex = rndTraveler.getRandom(false);
		travelerSequence.setCurrentChildIndex(currentTravelerIndex);
		Debug.Log("Traveler asked: "+travelerSequence.CurrentChild.name);
		// The traveller's TravelerVehicle lists the stops it may be asked for.
		TravelerVehicle currentTravelerVehicle=travelerSequence.CurrentChild.GetComponent<TravelerVehicle>();

		// Draws again while the stop is last round's, unless the traveller has no other stop.
		do{
			int vehicleIndex=UnityEngine.Random.Range(0,currentTravelerVehicle.travelers.Length);
			currentVehicleIndex=GetVehicleIndex(currentTravelerVehicle.travelers[vehicleIndex]);
		}while(currentVehicleIndex==lastVehicleIndex && Array.Exists(currentTravelerVehicle.travelers,t=>GetVehicleIndex(t)!=lastVehicleIndex));
		lastVehicleIndex=currentVehicleIndex;
		Debug.Log("Vehicles asked: "+travelerVehicleStops[currentVehicleIndex].name);

		// The prompt clip is chosen by name, not by position.
		currentRequirementClipIndex=GetRequirementClipIndex(currentVehicleIndex,travelerSequence);
		sManager.CleanUp();
		sManager.StopAll();
		requirementClipsList[currentRequirementClipIndex].Play();


		canClick=true;
	}

	/// <summary>
	/// Maps a stop transform to its index in travelerVehicleStops, falling back to 0 when it is not
	/// found.
	/// </summary>
	int GetVehicleIndex(Transform vehicleTransform)
	{
		for (int i = 0; i < travelerVehicleStops.Length; i++)
		{
			if(travelerVehicleStops[i]==vehicleTransform){
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Builds "&lt;stop&gt;_&lt;traveller&gt;" from the object names (stop A with traveller B gives
	/// "A_B") and returns the first clip with that name, or 0 if none matches. The index is then
	/// used on requirementClipsList.
	/// </summary>
	int GetRequirementClipIndex(int vehicleIndex, ObjectSequence travelerSeq)
	{
		string requirementName =travelerVehicleStops[vehicleIndex].name+"_"+travelerSeq.CurrentChild.name;
		Debug.Log("requirementName: "+requirementName);
		for (int i = 0; i < requirementClips.Length; i++)
		{
			if(requirementClips[i].name==requirementName){
				return i;
			}
		}
		return 0;
	}

	void VehicleStopClicked(GameObject target, MouseEventType type)
	{
		if(type==MouseEventType.MOUSE_DOWN && canClick && !badVehicleStopsClicked.Contains(target)){
			// Judged by the clicked transform's position among the stops.
			if(Array.IndexOf(travelerVehicleStops,target.transform)==currentVehicleIndex){
				canClick = false;
				Debug.Log("Good!");
				goodFXSoundclip.Play();
				// These stars are not watched; the vehicle tween drives what happens next.
				Instantiate(starsFX,target.transform.position, Quaternion.identity);

				if(vehiclesTransform[currentVehicleIndex].name=="avion"){
					vehiclesTransform[currentVehicleIndex].DOMove(vehiclesMovePosition[currentVehicleIndex].position,vehicleMoveSpeed).SetEase(Ease.InQuad).OnComplete(AvionFirstMoveDone);
				}else{
					vehiclesTransform[currentVehicleIndex].DOMove(vehiclesMovePosition[currentVehicleIndex].position,vehicleMoveSpeed).SetEase(Ease.InQuad).OnComplete(VehicleMoveDone);
				}
			}else{
				Debug.Log("Bad!");
				badFXSoundclip.Play();
				badVehicleStopsClicked.Add(target);
				// Reaching zero lives ends the game with die(0) and blocks further clicks.
				if(lifeHUD.decreaseLifes()<=0){
					canClick=false;
					Debug.Log("END GAME BAD!");
					die(0);
				}
			}

		}
	}
	/// <summary>
	/// Second leg: tilts 30 degrees around z, then flies to the move target's first child in two
	/// thirds of vehicleMoveSpeed.
	/// </summary>
	void AvionFirstMoveDone()
	{	
		vehiclesTransform[currentVehicleIndex].Rotate(0f,0f,30f);
		vehiclesTransform[currentVehicleIndex].DOMove(vehiclesMovePosition[currentVehicleIndex].GetChild(0).position,vehicleMoveSpeed/1.5f).SetEase(Ease.Linear).OnComplete(VehicleMoveDone);
	}

	void VehicleMoveDone()
	{
		// The win is decided here, after the vehicle arrives; otherwise FadeInOut covers the scene
		// so DoAsk can reset the vehicles unseen.
		if(!rndTraveler.randomRule.hasNumbersLeft()){
			Debug.Log("END GAME GOOD!");
			die(1);
		}else{
			FSCreen.FadeInOut(.5f,.3f);
		}
	}
	
	void ReListenButtonClicked(GameObject target, MouseEventType type)
	{
		if(type==MouseEventType.MOUSE_DOWN && canClick && !sManager.IsPlaying(requirementClipsList[currentRequirementClipIndex])){
			requirementClipsList[currentRequirementClipIndex].Play();
		}
	}
	

	/// <summary>
	/// A fully VISIBLE cover starts the next round, and reaching INVISIBLE again allows clicks.
	/// </summary>
	private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
	{
		if(state==FadeState.INVISIBLE){
			canClick=true;
		}else if(state==FadeState.VISIBLE){
			DoAsk();
		}
	}
}
