/*
 * Moves the scenery between the intro, power-up, gameplay and results screens. SetState records
 * the new screen and then runs the transition chosen by the pair of old and new screens. Start
 * records where the sand layers sit in the scene as their visible positions and works out hidden
 * positions offset to the right, so SetState must be called after Start. A pair with no transition
 * changes currentState without moving anything. Some steps move objects relative to where they are
 * now, so the transitions rely on the screens following each other in the expected order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FrenzyEnvironment : MonoBehaviour {

	/// <summary>
	/// Distance the sand layers move to the right to leave the view.
	/// </summary>
	private const float PAN_OFFSET = 20.0f;

	public GameObject backgroundWaveGroup;
	public GameObject foregroundWaveGroup;

	public GameObject foregroundSand;	// For powerups
	public GameObject floorSand;		// For gameplay

	public Animation goldAnim;
	public ParticleSystem goldRain;

	public GameObject tentacles;
	public SpriteBase ship;

	/// <summary>
	/// Starts at Init, the first enum value, so the first SetState call takes the FromInit
	/// transition.
	/// </summary>
	private EnvironmentState currentState;
	
	public enum EnvironmentState {Init, Intro, Powerups, Gameplay, Results}
	
	private Vector3 sandVisiblePos;
	private Vector3 sandHiddenPos;
	
	private Vector3 floorVisiblePos;
	private Vector3 floorHiddenPos;
	
	// Use this for initialization
	void Start () {
		tentacles.SetActive(false);
		sandVisiblePos = foregroundSand.transform.localPosition;
		sandHiddenPos = sandVisiblePos + (Vector3.right * PAN_OFFSET);
		
		floorVisiblePos = floorSand.transform.localPosition;
		floorHiddenPos = floorVisiblePos + (Vector3.right * PAN_OFFSET);
		
		HideShip();	
	}
	
	private IEnumerator DoTentacleSwipe() {
		tentacles.SetActive(true);
		// The swipe starts at 220 degrees and turns 300 degrees per second until at least 280
		// degrees are covered. That takes about 0.93 seconds and ends near 140 degrees, plus
		// whatever the last frame goes past the limit.
		tentacles.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 220.0f));
		float rotateAmount = 0.0f;
		while (rotateAmount < 280.0f) {
			float rotateInterval = 300.0f * Time.deltaTime;
			rotateAmount += rotateInterval;
			tentacles.transform.Rotate(0.0f, 0.0f, rotateInterval);

			yield return null;
		}
	}
	
	private void ToIntro(EnvironmentState fromState) {
		switch (fromState) {
			case EnvironmentState.Init:
				ToIntroFromInit();
			break;
			
			case EnvironmentState.Powerups:
				ToIntroFromPowerups();
			break;
		}
	}

	private void ToIntroFromInit() {
		foregroundSand.transform.localPosition = sandHiddenPos;
		floorSand.transform.localPosition = floorHiddenPos;
		// Showing the gold animation's first frame resets the gold to its state before any play.
		goldAnim.gameObject.SampleAnimation(goldAnim.clip, 0.0f);
	}
	
	private void ToIntroFromPowerups() {
		ToIntroFromInit();
		// Raises the waves the same 10 units that entering the power-up screen lowered them.
		foregroundWaveGroup.transform.Translate(Vector3.up * 10.0f);

	}
	
	private void ToPowerups(EnvironmentState fromState) {
		switch (fromState) {
			
			case EnvironmentState.Init:
				ToPowerupsFromInit();
			break;
			
			case EnvironmentState.Intro:
				ToPowerupsFromIntro();
			break;
		}
	}
	
	private void ToPowerupsFromInit() {
		// Translate moves relative to the current position, so entering this screen twice lowers
		// the waves by 20 units.
		foregroundWaveGroup.transform.Translate(Vector3.down * 10.0f);	
		goldAnim.gameObject.SampleAnimation(goldAnim.clip, 0.0f);
	}
	
	private void ToPowerupsFromIntro() {
		// Both sand layers slide back from their hidden positions over half a second.
		AnimatePosition.Do(foregroundSand, EZAnimation.ANIM_MODE.To, sandVisiblePos, EZAnimation.linear, 0.5f, 0.0f, null, null);	
		AnimatePosition.Do(floorSand, EZAnimation.ANIM_MODE.To, floorVisiblePos, EZAnimation.linear, 0.5f, 0.0f, null, null);	
		
		foregroundWaveGroup.transform.Translate(Vector3.down * 10.0f);	
	}
	
	private void ToGameplay(EnvironmentState fromState) {
		switch (fromState) {
			
			case EnvironmentState.Init:
				ToGameplayFromInit();
			break;
			
			case EnvironmentState.Intro:
				ToGameplayFromIntro();
			break;
			
			case EnvironmentState.Powerups:
				ToGameplayFromPowerups();
			break;
		}
	}
	
	private void ToGameplayFromInit() {
		// Gameplay entered from Init reuses the Init-to-powerups setup and then hides the
		// foreground sand. The floor sand stays where the scene placed it.
		ToPowerupsFromInit();
		foregroundSand.transform.localPosition = sandHiddenPos;
	}
	
	private void ToGameplayFromPowerups() {
		AnimatePosition.Do(foregroundSand, EZAnimation.ANIM_MODE.To, sandHiddenPos, EZAnimation.linear, 0.5f, 0.0f, null, null);	
	}
	
	private void ToGameplayFromIntro() {
		floorSand.transform.localPosition = floorVisiblePos;
		// The floor snaps into place and fades from transparent to opaque over 0.4 seconds, while
		// the waves sink 10 units over 0.5 seconds.
		FadeSprite.Do(floorSand.GetComponent<SpriteBase>(), EZAnimation.ANIM_MODE.FromTo, new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.white, EZAnimation.linear, 0.4f, 0.0f, null, null);
		
		AnimatePosition.Do(foregroundWaveGroup, EZAnimation.ANIM_MODE.By, Vector3.down * 10.0f, EZAnimation.linear, 0.5f, 0.0f, null, null);
	}
	
	private void ToResults(EnvironmentState fromState) {
		switch (fromState) {
			// Leaving the power-up screen for results uses the same animation as leaving gameplay.
			case EnvironmentState.Powerups:
				ToResultsFromGameplay();
			break;
			
			case EnvironmentState.Gameplay :
				ToResultsFromGameplay();
			break;
		}
	}
	
	private void ToResultsFromGameplay() {
		AnimatePosition.Do(backgroundWaveGroup, EZAnimation.ANIM_MODE.By, Vector3.down * 8.0f, EZAnimation.linear, 0.4f, 0.0f, null, null);	
		// The floor starts sinking 0.2 seconds after the waves, and the gold animation and gold
		// rain start only when the floor has finished moving.
		AnimatePosition.Do(floorSand, EZAnimation.ANIM_MODE.By, Vector3.down * 8.0f, EZAnimation.linear, 0.4f, 0.2f, null, delegate(EZAnimation anim) {
			goldAnim.Play();
			goldRain.Play();
		});	
		
	}
	
	public void SetState(EnvironmentState newState) {
		EnvironmentState oldState = currentState;
		// currentState is updated before the transition runs, and the transition chooses its
		// branch from the saved old state.
		currentState = newState;
		switch (newState) {
			case EnvironmentState.Intro:
				ToIntro(oldState);
			break;
			
			case EnvironmentState.Powerups:
				ToPowerups(oldState);
			break;
			
			case EnvironmentState.Gameplay:
				ToGameplay(oldState);
			break;
			
			case EnvironmentState.Results:
				ToResults(oldState);
			break;
		}
	}
	
	public void TentacleSwipe() {
		StartCoroutine(DoTentacleSwipe());
	}
	
	public void ShowShip() {
		// Passing false to Hide shows the ship.
		ship.Hide(false);
	}
	
	public void HideShip() {
		ship.Hide(true);	
	}
}
