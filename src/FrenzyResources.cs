/*
 * A serializable bundle of prefabs, audio clips, materials and settings for frenzy mode, edited as
 * one field in the Unity inspector. Other code reads it through FrenzyMode.inst.resources.
 * FrenzyIntro uses currencyUIPrefab from it.
 */
using UnityEngine;

[System.Serializable]
public class FrenzyResources
{
 	// Music
	public AudioClip[] musicClips;
 	
	public GameObject environmentPrefab;
	/// <summary>
	/// FrenzyIntro instantiates this at most once per intro screen and makes it a child of that
	/// screen.
	/// </summary>
	public GameObject currencyUIPrefab;
	public GameObject introPrefab;
	public GameObject powerupScreenPrefab;
	public GameObject pauseScreenPrefab;
	public GameObject resultsScreenPrefab;
	
	// Leaderboard
	public GameObject leaderboardPrefab;
	
	// Upsell
	public GameObject upsellScreenPrefab;
	
	// Powerups
	public GameObject multiplierHUDPrefab;
	
	// Tutorial
	public GameObject tutorialCoinsEarnedPrefab;
	public GameObject tutorialWelcomePrefab;
	public GameObject tutorialMatch3Prefab;
	public GameObject tutorialMatch345Prefab;
	public GameObject tutorialMultiplierPrefab;
	public GameObject tutorialCoinsPrefab;
	
	// Achievements
	public GameObject facebookIconPrefab;
	public GameObject gameCenterIconPrefab;
	
	public GameObject coinsIconPrefab;
	
	public Powerup[] powerups;
	
	public GameObject emptyPowerupPrefab;
	public GameObject powerupFramePrefab;
	
	// coins
	public GameObject smallCoinPrefab;
	public GameObject bigCoinPrefab;
	
	// Time pickup
	public GameObject timePickupPrefab;
	
	// VFX
	public GameObject goldGroceryVFX;
	public GameObject match3Particles;
	public GameObject match4Particles;
	public AudioClip match3Sfx;
	public AudioClip match4Sfx;
	public AudioClip match5Sfx;
	public AudioClip multiplierIncreaseSfx;
	public float[] multiplierIncreasePitch;
	public AudioClip multiplierImpactSfx;
	public AudioClip goldGroceryIdleSfx;
	public AudioClip ambientWavesSfx;
	public AudioClip ambientBreezeSfx;
	public AudioClip ambientBirdsSfx;
	
	/// <summary>
	/// Both arrays default to null until they are assigned in the inspector.
	/// </summary>
	public GroceryType[] groceryIndex = null;
	public Material[] goldGroceryMaterials = null;
	
	public AudioClip[] match3GrocerySfx;
}
