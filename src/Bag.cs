using System.Collections;
using UnityEngine;

[System.Serializable]
public class Bag : MonoBehaviour {
	/// <summary>
	/// The bag fullness, groceries, etc.
	/// </summary>
	public BagData bagData;
	
	/// <summary>
	/// The jet sprite.
	/// </summary>
	public Sprite flameSprite;
	
	/// <summary>
	/// The effect spawned when the bag rockets away.
	/// </summary>
	public GameObject rocketVFX;
	
	/// <summary>
	/// The prefab of the bag's bagging device (the device that scores the player).
	/// </summary>
	public GameObject baggingDevicePrefab;
	
	/// <summary>
	/// The prefab tutorial panel that will be shown on the first couple of bags bagged.
	/// </summary>
	public GameObject baggingTutorialPrefab;
	
	
	
	
	/// <summary>
	/// The grid component of the bag.
	/// </summary>
	public BAG_Grid grid;
	
	/// <summary>
	/// Bool that tells us whether we're bagging.
	/// </summary>
	public bool beingBagged;
	
	/// <summary>
	/// Bool that tells us whether the bag is "activated" (for intro animations).
	/// </summary>
	public bool physicsActive;
	
	/// <summary>
	/// The instance of the bagging device panel prefab instantiated in this bag.
	/// </summary>
	private UIPanel baggingDevicePanel;
	
	/// <summary>
	/// The instance of the bagging tutorial panel instantiated in this bag.
	/// </summary>
	private UIPanel baggingTutorialPanel;
	
	/// <summary>
	/// Controls the groceries' sleeping state during bagging.
	/// </summary>
	private BAG_GroceryGyro groceryGyro;
	
	/// <summary>
	/// An array that holds the amount of each unique grocery in a bag.
	/// </summary>
	/// <remarks>
	/// Indices align with groceryData.groceryType.
	/// </remarks>
	private int[] groceryCounts;
	
	/// <summary>
	/// The colliders of the bag and its carrier.
	/// </summary>
	private Collider[] bagColliders;

    private System.Collections.Generic.List<GameObject> decals = new System.Collections.Generic.List<GameObject>();

    // Handles to our playing sounds
    private int baggingSoundInstance = -1;

    #region Monobehaviours

	private void Awake() {
		bagData.Init(this);
		groceryCounts = new int[11]; // Hard count of unique groceries in the game... :(
	}
	
	private void Start() {
		// Instantiate the bagging device panel, set it up
		GameObject baggingDeviceGO = Instantiate(baggingDevicePrefab) as GameObject;
		baggingDevicePanel = baggingDeviceGO.GetComponent<UIPanel>();
		baggingDeviceGO.SetActive(false);
		baggingDevicePanel.transform.localScale = Vector3.zero;
		baggingDevicePanel.transform.parent = this.transform;
		baggingDevicePanel.transform.localPosition = new Vector3(0,7.6f,0);
		// Only show bagging tutorial when the current shift asks for it
		if(Managers.Game.currentShift != null && Managers.Game.currentShift.showBaggingTutorial == true) {
			GameObject baggingTutorialGO = Instantiate(baggingTutorialPrefab) as GameObject;
			baggingTutorialPanel = baggingTutorialGO.GetComponent<UIPanel>();
			baggingTutorialGO.SetActive(false);
			baggingTutorialPanel.transform.parent = this.transform;
			baggingTutorialPanel.transform.localPosition = new Vector3(0f,6.5f,2.5f);
		}
		
		flameSprite.Hide(true);
		
		// Set up the colliders we need
		bagColliders = GetComponentsInChildren<Collider>();
		for(int i = 0; i < bagColliders.Length; i++) {
			bagColliders[i].enabled = false;
		}
	}
	
	#region Events
	
	private void OnEnable() {
		EventManager.AddListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.AddListener(OnGamePaused, EventKind.EventGamePaused);
	}
	
	private void OnDisable() {
		EventManager.RemoveListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.RemoveListener(OnGamePaused, EventKind.EventGamePaused);
	}

	/// <summary>
	/// Owner has added itself to the bag.
	/// </summary>
	/// <param name="evt">Event.</param>
	public void OnGroceryAdded(EventBase evt) {
		var groceryEvt = (EventGroceryAdded) evt;

		AddGrocery(groceryEvt.groceryData.owner);
	}
	
	/// <summary>
	/// Owner has removed itself from the bag (because it broke).
	/// </summary>
	/// <param name="evt">Event.</param>
	public void OnGroceryBroken(EventBase evt) {
		var groceryEvt = (EventGroceryBroken) evt;
		
		RemoveGrocery(groceryEvt.groceryData.owner);
	}
	
	public void OnGamePaused ( EventBase evt ) {
		bool isPaused = (bool)evt.userInfo;

		//sound pausing
		if (baggingSoundInstance != -1) {
			if (isPaused) {
				Managers.Audio.PauseSound(baggingSoundInstance);
			} else {
				Managers.Audio.ResumeSound(baggingSoundInstance);
			}
		}
	}
	
	#endregion Events
	
	#endregion Monobehaviours
	
	#region Methods

	public void AddGrocery(BAG_Grocery groceryToAdd) {
		bagData.groceries.Add(groceryToAdd.groceryData);
		
		groceryToAdd.transform.parent = grid.transform;
		
		if(!AchievementManager.instance.achGameObjectsOneOfEach.IsAchieved()) {
			if(!groceryToAdd.groceryData.isBroken) {
				groceryCounts[(int) groceryToAdd.groceryData.groceryType]++;
				
				bool wereAllPositive = true;
				for(int i = 1; i < groceryCounts.Length; i++) {
					if(groceryCounts[i] <= 0) {
						wereAllPositive = false;
						break;
					}
				}
				
				if(wereAllPositive) {
					AchievementManager.instance.achGameObjectsOneOfEach.Increment(1);
				}
			}
		}
		
		grid.GridHasChanged();
	}
	
	public void RemoveGrocery(BAG_Grocery groceryToRemove) {
		bagData.groceries.Remove(groceryToRemove.groceryData);
		
		groceryToRemove.transform.parent = null;
		
		if(!AchievementManager.instance.achGameObjectsOneOfEach.IsAchieved()) {
			if(groceryCounts[(int) groceryToRemove.groceryData.groceryType] > 0) {
				groceryCounts[(int) groceryToRemove.groceryData.groceryType]--;
			}
		}

		grid.GridHasChanged();
	}
	
	
	/// <summary>
	/// Gets the groceries of a type.
	/// </summary>
	/// <returns>The groceries of type.</returns>
	/// <param name="type">Type.</param>
	public System.Collections.Generic.List<BAG_Grocery> GetGroceriesOfType(GroceryType type) {
		System.Collections.Generic.List<BAG_Grocery> ofType = new System.Collections.Generic.List<BAG_Grocery>();
		
		for(int i = 0; i < bagData.groceries.Count; i++) {
			if(bagData.groceries[i].groceryType == type) {
				ofType.Add(bagData.groceries[i].owner);
			}
		}
		
		return ofType;
	}
	
	
	public void ApplyPhysics(bool pGroceriesInvincible) {
		physicsActive = true;

		for(int i = 0; i < bagColliders.Length; i++) {
			bagColliders[i].enabled = true;
		}
		
		if(groceryGyro == null) {
			groceryGyro = gameObject.AddComponent<BAG_GroceryGyro>();
		}
		
		groceryGyro.SetAffectedGroceries(bagData.groceries);
		
		for(int i = 0; i < bagData.groceries.Count; i++) {
			GroceryData groceryData = bagData.groceries[i];


			if(groceryData.owner != null && groceryData.owner.notGameplayRelated == false) {
				if(pGroceriesInvincible) {
					groceryData.owner.fragility.fragilityEnabled = false;
				}
				
				groceryData.owner.SetPhysics(true);
			}
		}
	}


    public void AddDecal(GameObject decalObject)
    {
        Bounds decalBounds = decalObject.GetComponentInChildren<Renderer>().bounds;

        // Iterate backwards through decal list
        for (int i = (decals.Count - 1); i >= 0; --i)
        {
            if (decals[i] != null)
            {
                Bounds existingDecalBounds = decals[i].GetComponentInChildren<Renderer>().bounds;

                // If there's an intersection destroy the current decal
                // and remove it from the list
                if (decalBounds.Intersects(existingDecalBounds))
                {
                    Destroy(decals[i].gameObject);
                    decals.RemoveAt(i);
                }
            }
        }

        decals.Add(decalObject);
    }

	
	public IEnumerator DoBagCheck(float duration) {
		if(bagData.groceries.Count > 0) {
			beingBagged = true;
			
			bagData.bagEndTime = Time.timeSinceLevelLoad;
			
			// Quiet background music
			Managers.Audio.SetMusicVolume( 0.2f );
			baggingSoundInstance = Managers.Audio.PlaySound((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_baggingMode"));

			grid.CheckGroupings();

			EventManager.FireEvent(new EventBase(EventKind.EventBagCheckStarted, bagData));
			
			yield return StartCoroutine(DoBagPhysics(duration));

			Managers.Audio.SetMusicVolume( 1.0f );
			
			// Fullness math
			bagData.fullnessPercent = bagData.GetFullnessPercentage(grid.gridX, grid.gridY);
			
			// Check achievement
			if(bagData.fullnessPercent == 100f) {
				AchievementManager.instance.achGameFullBags.Increment(1);
			}
			
			// Let GameState know about the results
			EventManager.FireEvent(new EventBase(EventKind.EventBagCheckFinished, bagData));
			
			// And inform player
			if(false == Managers.Game.currentShift.IsShiftFailed() ) {
				yield return StartCoroutine(DoBagFinish());
			}
		}

		if( false == Managers.Game.currentShift.ShouldSpawnNewBag() ) {
            yield return new WaitForSeconds(0.8f);
        }

		yield return new WaitForSeconds(0.5f);
		
		EventManager.FireEvent(new EventBase(EventKind.EventBagFinished, bagData));
	}

    
	#endregion


    #region Active methods
	
	private IEnumerator DoBagPhysics(float duration) {
		baggingDevicePanel.gameObject.SetActive(true);
		baggingDevicePanel.BringIn();

		// Show the bagging tutorial when the current shift asks for it

		if(Managers.Game.currentShift.showBaggingTutorial == true) {
			baggingTutorialPanel.gameObject.SetActive(true);
			baggingTutorialPanel.BringIn();
		}
		
		SmoothCrash _scrash = SmoothCrash.Do(Managers.Game.currentShift.backgroundGO, new Vector3(0.3f, 0.5f, 0), new Vector3(2f, 1f, 0f), 4.0f, 0.2f);
		_scrash.UpdateWhenPaused = false;
		
		AnimateRotation _backgroundRotate = AnimateRotation.Do(Managers.Game.currentShift.backgroundGO, EZAnimation.ANIM_MODE.FromTo, new Vector3(0f, 0f, -0.6f), new Vector3(0f, 0f, 0.6f), EZAnimation.sinusInOut, -.6f, 0f);
		_backgroundRotate.UpdateWhenPaused = false;
		
		foreach (Transform child in Managers.Game.currentShift.backgroundGO.transform) {
			SpriteRoot backgroundSprite = child.GetComponent<SpriteRoot>();
			if (backgroundSprite != null) {
				FadeSprite _backgroundFade = FadeSprite.Do(backgroundSprite, EZAnimation.ANIM_MODE.By, new Color(-.5f, -.5f, -.5f, 0f), EZAnimation.linear, 0.2f, 0f);
				_backgroundFade.UpdateWhenPaused = false;
			}
		}


		ApplyPhysics(false);
		
		// Wait for the main event...
		yield return new WaitForSeconds(duration);

		
		// And back to normal.
		baggingDevicePanel.Dismiss();
		
		if(Managers.Game.currentShift.showBaggingTutorial == true) {
			baggingTutorialPanel.Dismiss();
		}
		
		_backgroundRotate.End();
		AnimateRotation.Do(Managers.Game.currentShift.backgroundGO, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.linear, 0.5f, 0f);
		
		foreach (Transform child in Managers.Game.currentShift.backgroundGO.transform) {
			SpriteRoot backgroundSprite = child.GetComponent<SpriteRoot>();
			if (backgroundSprite != null) {
				FadeSprite.Do(backgroundSprite, EZAnimation.ANIM_MODE.By, new Color(.5f, .5f, .5f, 0f), EZAnimation.linear, 0.2f, 0f);
			}
		}
	}
	
	public IEnumerator DoBagFinish() {
		if(Managers.Game.currentShift.ReachedShiftEnd() && !Managers.Game.currentShift.IsShiftFailed()) {
			Managers.Audio.PlaySound((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_level_complete"));
		}
		
		// Make groceries sleep so they don't disobey our gravity commands.
		for(int i = 0; i < bagData.groceries.Count; i++) {
			GroceryData groceryData = bagData.groceries[i];
			groceryData.owner._transform.parent = this.transform;
			
			groceryData.owner.fragility.fragilityEnabled = false;
			
			Destroy(groceryData.owner.rigidbody);
			
			groceryData.owner.GotoState(GroceryState.SLEEP);
			
			if(groceryData.owner.groceryAnim != null) {
				groceryData.owner.groceryAnim.StopAllFaceAnim();
				
				// Show groceries as sad as they head off
				groceryData.owner.groceryAnim.PlayFaceAnim(ReactionType.LookDown);
			}
		}
		
		// Fire rockets!
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.By, Vector3.up * 50, EZAnimation.expIn, 1.0f, 0f);
		ShakeRotation.Do(gameObject, Vector3.one, 4f, 1f, 0f);
		
		flameSprite.Hide(false);
		
		FadeSprite.Do(flameSprite, EZAnimation.ANIM_MODE.FromTo, Color.clear, Color.white, EZAnimation.linear, 0.2f, 0f);
		
		Vector3 sparkleSpawn = GetComponentInChildren<Sprite>().transform.position;
		GameObject longSparkles = Instantiate(rocketVFX, sparkleSpawn, Quaternion.identity) as GameObject;
		longSparkles.transform.parent = this.transform;
		
		if(bagData.GetFullnessPercentage(grid.gridX, grid.gridY) > 89f) {
			Managers.Audio.PlaySound((AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_bag_exit"));
		}
		
		if(Managers.Game.currentShift.ShouldSpawnNewBag()) {
			Managers.Game.currentShift.NewBag();

			Vector3 endPos = Managers.Game.currentShift.bag.transform.position;
			Vector3 startPos = endPos + (Vector3.forward * 2f);

			AnimatePosition.Do(Managers.Game.currentShift.bag.gameObject, EZAnimation.ANIM_MODE.FromTo, startPos, endPos, EZAnimation.linear, 1.0f, 0f);
			FadeSprite.Do(Managers.Game.currentShift.bag.GetComponentInChildren<Sprite>(), EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1,0.2f), Color.white, EZAnimation.linear, 1.5f, 0f);
		} else {
			Managers.Game.currentShift.bag = null;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		foreach(var groceryData in bagData.groceries) {
			groceryData.owner.Destruct();
		}
		
		Destroy(this.gameObject);
	}
	
	#endregion
}
