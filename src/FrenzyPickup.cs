/*
 * A floating pickup that rises, can drift side to side, and spins until it is tapped or climbs
 * past a height limit. A coin pickup earns currency looked up by a JSON key. A time pickup adds
 * bonus seconds to the current shift. Either kind shows a floating text popup. Tutorial pickups
 * skip the reward and only show their localized text.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton3D))]
public class FrenzyPickup : MonoBehaviour
{
	public enum FrenzyPickupType
	{
		COIN, 
		TIME
	}
	
	/// <summary>
	/// World height above which the pickup collects itself with autoCollectJsonKey.
	/// </summary>
	private const float maxYPos = 12.0f;
	
	public FrenzyPickupType pickupType;
	public string collectJsonKey = string.Empty;
	public string autoCollectJsonKey = string.Empty;
	
	
	public float speed = 1.0f;
	public float rotationSpeed = 1.0f;
	public bool sineWave;
	public float sineWavePeriod = 1.0f;
	public float sineWaveScale = 1.0f;
	
	private UIButton3D coinButton;
	
	public AudioClip spawnSfx;
	public AudioClip collectSfx;
	
	public bool isForTutorial = false;
	public string tutorialText;
	
	private float lifeTime;
	/// <summary>
	/// Seconds over which the sine phase runs from 0 to sineWavePeriod·π.
	/// </summary>
	private float lifespan = 30.0f;
	
	/// <summary>
	/// Real-time stamp used by tutorial pickups to measure spin time.
	/// </summary>
	private float lastTime;
	

	void Start ()
	{
		coinButton = GetComponent<UIButton3D>();
		if (coinButton == null)
		{
			Debug.LogError("Coin doesn't have a button; won't be clickable!");
			// Returning here also skips the spawn sound and the lastTime setup.
			return;
		}
		coinButton.SetInputDelegate(Tapped);
		
		if (spawnSfx != null)
		{
			Managers.Audio.PlaySound(spawnSfx);
		}
		
		lastTime = Time.realtimeSinceStartup;
	}
	
	
	void Update ()
	{
		if (sineWave)
		{
			// This moves the coin in a sine wave motion.
			float yDif = Mathf.Sin(Mathf.Lerp(0.0f, sineWavePeriod * Mathf.PI, lifeTime / lifespan));
			yDif *= sineWaveScale;
			transform.Translate(Vector3.Cross(Vector3.up, Vector3.forward) * yDif * Time.deltaTime, Space.World);
		}

		if (speed > 0.0f)
		{
			transform.Translate(Vector3.up * speed * Time.deltaTime, Space.World);
		}
		
		// keep it spinning
		// note that the rotation is now relative to the coin's "up," making it always spin parallel to the screen.
		float deltaTime = rotationSpeed * Time.deltaTime;
		if (isForTutorial)
		{
			float realTime = Time.realtimeSinceStartup;
			float realDeltaTime = realTime - lastTime;
			lastTime = realTime;
			// Real time keeps tutorial pickups spinning at full speed whatever the time scale is.
			deltaTime = rotationSpeed * realDeltaTime;
		}
		transform.Rotate(transform.InverseTransformDirection(Vector3.up), deltaTime);
		
		// if the coin goes above the top of the screen, it auto-collects
		// this is to prevent really smart gameplay from keeping the coins alive forever to count up that day's coins from them
		if (transform.position.y > maxYPos)
		{
			Collect(autoCollectJsonKey);
		}
		
		lifeTime += Time.deltaTime;
	}
	
	void Collect(string pCollectKey)
	{
		// Destroy takes effect at the end of the frame, so transform.position is still read below.
		Destroy(gameObject);
		if (collectSfx != null)
		{
			Managers.Audio.PlaySound(collectSfx);
		}
		if (pickupType == FrenzyPickupType.COIN)
		{
			int coinAmount = CurrencyManager.GetAmount(pCollectKey);
		    // Earn runs even for a zero amount; the popup shows its returned value and appears
		    // only when coinAmount is positive.
		    int coinsEarned = CurrencyManager.Earn(coinAmount, true);
			if (coinAmount > 0)
			{
				Managers.Game.currentShift.scoringRules.ShowTextVFX(Camera.main.WorldToViewportPoint(transform.position), "+" + coinsEarned.ToString("N0"), TextEffect.RotateScaleIn, Color.yellow, 0.6f, 1.0f, 0.0f);
			}
		}
		else if (pickupType == FrenzyPickupType.TIME)
		{
			string seconds = LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec");
			// The bonus seconds come from the same currency table, looked up by key.
			int timeBonus = CurrencyManager.GetAmount(pCollectKey);
			
			if (timeBonus > 0)
			{
				Managers.Game.currentShift.scoringRules.ShowTextVFX(Camera.main.WorldToViewportPoint(transform.position), "+" + timeBonus.ToString("N0") + seconds + "!", TextEffect.PopInTranslate, Color.cyan, 1.0f, 0.8f, 0.0f);
				Managers.Game.currentShift.scoringRules.ApplyTimeBonus(timeBonus, false);
			}
		}
	}
	
	void TutorialCollect()
	{
		Destroy(gameObject);
		if (collectSfx != null)
		{
			Managers.Audio.PlaySound(collectSfx);
		}
		BAG_TextEffect tempEffect = Managers.Game.currentShift.scoringRules.ShowTextVFX(Camera.main.WorldToViewportPoint(transform.position), LanguageManager.String_TryGetValue(tutorialText), TextEffect.RotateScaleIn, Color.yellow, 0.6f, 1.0f, 0.0f);
		// The popup goes to the Overlay layer and is moved to the pickup's world position.
		Util.SetLayerRecursively(tempEffect.gameObject, "Overlay");
		tempEffect.transform.position = this.transform.position;
	}
	
	private void Tapped(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (!isForTutorial)
			{
				Collect(collectJsonKey);
			}
			else
			{
				TutorialCollect();
			}
		}
	}
}
