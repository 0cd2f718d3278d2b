/*
 * Shows the frenzy intro screen, borrows the shared frenzy leaderboard and places it under this
 * screen, and routes the next, back and tutorial buttons. Show must run first: it stores the two
 * callbacks, lines the buttons up with scene anchor objects and creates the currency display once.
 * Next hides the screen and then calls its stored callback. Back calls its own callback without
 * hiding. Each stored callback fires at most once and is cleared after its call.
 */
using UnityEngine;
using System.Collections;

public class FrenzyIntro : MonoBehaviour 
{
	public SpriteText titleLabel;
	public SpriteText titleLabelShadow;
	public SpriteText typeLabel;
	public UIButton tutorialButton;
	public UIButton nextButton;
	public UIButton backButton;
	public Transform leaderboardTransform;
	public GameObject leaderboardPrefab;
	public Transform headerTransform;

	/// <summary>
	/// One-shot callbacks from Show, set to null once called so a second tap does nothing until
	/// Show runs again.
	/// </summary>
	private GenericCallback __next = null;
	private GenericCallback __back = null;
	
	private GameObject currencyGO = null;
	
	private FrenzyLeaderboard frenzyLeaderboard;
	private static DeviceManager.AndroidButtonEvent fz = null;
	
	private void Awake()
	{
		nextButton.SetInputDelegate(NextButtonDelegate);
		backButton.SetInputDelegate(BackButtonDelegate);
		tutorialButton.SetInputDelegate(TutorialButtonDelegate);
	}

	public void Show(GenericCallback pNextCallback, GenericCallback pBackCallback)
	{
		gameObject.SetActive(true);
		frenzyLeaderboard = FrenzyMode.inst.leaderboard;
		
		frenzyLeaderboard.transform.parent = leaderboardTransform;
		frenzyLeaderboard.transform.localPosition = Vector3.zero;
		// A depth of -8 puts the screen in front of objects at larger z.
		transform.position = new Vector3(0.0f, 0.0f, -8.0f);
		
		PositionUIForScreenWidth();
			
		__next = pNextCallback;
		__back = pBackCallback;
		
		AddCurrencyUI();
		
		Managers.Game.inputActive = true;
		
		// The first delegate maps to Back; the third opens the add-coins upsell only once the
		// current shift has at least one successful playthrough.
		DeviceManager.Android_Buttons_Set(
			delegate() { this.Back(); },
			null,
			delegate() { if (Managers.Game.currentShift.shiftData.successfulPlaythroughs > 0)FrenzyMode.inst.frenzyUpsell.Show("Upsell.AddCoins"); }
			);
	}
	
	
	public IEnumerator Hide()
	{
		// Moves the screen 30 units left in world space before deactivating it.
		transform.Translate(Vector3.left * 30.0f, Space.World);
		
		if (frenzyLeaderboard != null)
		{
			// Detaching before SetActive(false) keeps the shared leaderboard from being
			// deactivated along with this hierarchy.
			frenzyLeaderboard.transform.parent = null;
			frenzyLeaderboard = null;
		}
		
		gameObject.SetActive(false);
		
		yield break;
	}
	
	public void Next()
	{
		// StartCoroutine runs Hide straight through to its yield break, so the screen is hidden
		// before the next callback runs.
		StartCoroutine(Hide());
		if (__next != null)
		{
			__next();
			__next = null;
		}
	}
	
	public void Back()
	{
		if (__back!=null) { __back(); __back=null; }
	}
	
	private void PositionUIForScreenWidth()
	{
		// Scene anchors supply only x. Their world x is written into local x, so a left anchor at
		// x = -5 puts the back button at -5.2.
		Vector3 backButtonPoint = GameObject.Find("Bottom_Left_Slot1").transform.position;
		Vector3 nextButtonPoint = GameObject.Find("Bottom_Right_Slot1").transform.position;

		Vector3 buttonLocalPos = backButton.transform.localPosition;
		buttonLocalPos.x = backButtonPoint.x - 0.2f;
		backButton.transform.localPosition = buttonLocalPos;

		buttonLocalPos = nextButton.transform.localPosition;
		buttonLocalPos.x = nextButtonPoint.x + 0.2f;
		nextButton.transform.localPosition = buttonLocalPos;

		buttonLocalPos = tutorialButton.transform.localPosition;
		buttonLocalPos.x = nextButtonPoint.x + 0.5f;
		tutorialButton.transform.localPosition = buttonLocalPos;
		
		Vector3 headerLocalPos = headerTransform.localPosition;
		headerLocalPos.x = -6.0f;
		headerTransform.localPosition = headerLocalPos;
	}
	
	private void AddCurrencyUI()
	{
		// The currency display is created once and reused by later Show calls.
		if (currencyGO == null)
		{
			// Bottom centre of the viewport, raised 1.6 units; after parenting, the same vector is
			// reused as the local position.
			Vector3 prefabPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0.0f));
			prefabPos.z = -2.0f;
			prefabPos.y += 1.6f;
			currencyGO = Instantiate(FrenzyMode.inst.resources.currencyUIPrefab, prefabPos, Quaternion.identity) as GameObject;
			currencyGO.transform.parent = transform;
			currencyGO.transform.localPosition = prefabPos;
		}
	}

	/// <summary>
	/// Every button delegate reacts only to TAP events and ignores other pointer events.
	/// </summary>
	private void TutorialButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			FrenzyMode.inst.QueueTutorialCards();
			AnalyticsManager.Frenzy_Tutorial_Button(AnalyticsManager.AnalyticsLevelScreen.Intro);
		}
	}
	
	private void NextButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayForwardButtonPress();
			Next();
		}
	}
	
	private void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayBackwardButtonPress();
			Back();
		}
	}
}
