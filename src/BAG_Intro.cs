/*
 * Shows the intro panel before a shift. Show lays the buttons out against the screen edges (moving
 * them up for a banner) and sets the localized shift and mode names. It then places an icon for
 * the level type, fills the stars and best score from shift data, centers them, sets up the
 * medals, wires the buttons and stores a next callback. Tapping Play hides the panel and runs that
 * callback once. Level Select, or the Android back button, returns to shift or pack selection.
 * Hide turns off input, fades every child sprite and text over 0.5s, then moves the panel off to x
 * -30.
 */
using System.Collections;
using UnityEngine;

public class BAG_Intro : MonoBehaviour
{
	public SpriteText			shiftNameLabel;
	public SpriteText			shiftNameLabelShadow;
	public SpriteText			modeNameLabel;
	public Transform			iconPosition;
	public PackedSprite[]		starSprites;
	public SpriteText			scoreLabel;
	
	public BAG_MedalsUI 		medalsComponent;
	
	public Transform 			headerTransform;

	public UIPanel				levelSelectButtonPanel;
	public UIButton 			levelSelectButton;
	
	public UIPanel				playButtonPanel;
	public UIButton				playButton;

	private GenericCallback 	__next;
	private PackedSprite		modeIconSprite;
	
	public void Show( BAG_StarGoal starGoal, BAG_Goal[] medals, ShiftData startShiftData, GenericCallback pNextDelegate )
	{
		GetComponent<UIPanel>().BringIn();

		PositionUIForScreenWidth();		
		if (AdvertManager.IsDisplayingBanner() == true)
		{
			// The layout is adjusted for ads only if a banner is already showing when Show starts.
			PositionUIForAds();
		}
		
		Managers.Gui.SetPanelOverlay( new Color( .75f, .89f, .93f, .85f ) );
		
		LanguageLocaliseSpriteTextValue shiftLabelValue;
		if (Managers.Game.currentShift.shiftData != null)
		{
			shiftLabelValue = shiftNameLabel.GetComponent<LanguageLocaliseSpriteTextValue>();
			shiftLabelValue.key = Managers.Game.currentShift.shiftData.name;
			shiftLabelValue.Refresh();
			shiftLabelValue = shiftNameLabelShadow.GetComponent<LanguageLocaliseSpriteTextValue>();
			shiftLabelValue.key = Managers.Game.currentShift.shiftData.name;
			shiftLabelValue.Refresh();
		}
		
		shiftLabelValue = modeNameLabel.GetComponent<LanguageLocaliseSpriteTextValue>();
		
		// A pack with exactly one shift is labelled Endless, whatever the shift's own type.
		if( Managers.Game.currentShiftPack != null && Managers.Game.currentShiftPack.shifts != null && Managers.Game.currentShiftPack.shifts.Count == 1 )
		{
			shiftLabelValue.key = "Gameplay.Intro.Pack.Endless";
		}
		else
		{
			// The type check is exact, so a subclass of these modes falls through to the
			// "Undefined Mode!" branch.
			if( Managers.Game.currentShift.GetType() == typeof( BAG_SingleBagMode ) )
			{
				BAG_SingleBagMode level = Managers.Game.currentShift as BAG_SingleBagMode;
				if (level.puzzleMode == true)
				{
					shiftLabelValue.key = "GamePlay.Intro.Pack.Puzzle";
				}
				else
				{
					shiftLabelValue.key = "GamePlay.Intro.Pack.Standard";
				}
			}
			else if(Managers.Game.currentShift.GetType() == typeof( BAG_RampageMode ) )
			{
				shiftLabelValue.key = "GamePlay.Intro.Pack.Rampage";
			}
			else if(Managers.Game.currentShift.GetType() == typeof( BAG_MultiBagMode ) )
			{
				shiftLabelValue.key = "GamePlay.Intro.Pack.Multi";
			}
			else
			{
				// No key, so the refresh below leaves this text.
				shiftLabelValue.key = null;
				modeNameLabel.Text = "Undefined Mode!";
			}
		}
		
		
		shiftLabelValue.Refresh();
		
		// icon instantiate
		GameObject icon = null;
		if (Managers.Game.currentShift != null)
		{
			LevelType type = Managers.Game.currentShift.levelType;
			// UltimateBagger, EndlessRampage and PowerSurge share the endless icon; any other
			// level type leaves icon null and no icon is created.
			switch(type)
			{
				case LevelType.Standard:
					icon = Settings.Gui.standardTypePrefab;
					break;
				case LevelType.Rampage:
					icon = Settings.Gui.rampageTypePrefab;
					break;
				case LevelType.Puzzle:
					icon = Settings.Gui.puzzleTypePrefab;
					break;
				case LevelType.UltimateBagger:
					icon = Settings.Gui.endlessTypePrefab;
					break;
				case LevelType.EndlessRampage:
					icon = Settings.Gui.endlessTypePrefab;
					break;
				case LevelType.PowerSurge:
					icon = Settings.Gui.endlessTypePrefab;
					break;
			}
		}
		
		if( icon != null )
		{
			GameObject iconImg = Instantiate( icon, iconPosition.position, Quaternion.identity ) as GameObject;		
			iconImg.transform.localScale = Vector3.one;
			iconImg.transform.parent = transform;
			Util.SetLayerRecursively(iconImg, "Overlay");
			
			modeIconSprite = iconImg.GetComponent<PackedSprite>();
			// The icon is shrunk to 80% of its sprite size.
			modeIconSprite.SetSize( modeIconSprite.width * 0.8f, modeIconSprite.height * 0.8f );
		}
		
		if( Managers.Game.currentShift.shiftData != null )
		{
			// information
			for( int i = 0; i < Managers.Game.currentShift.shiftData.starsEarned; ++i )
			{
				starSprites[i].SetState( 1 );
			}
		
			// show score
			if( Managers.Game.currentShift.shiftData.highScore > 0 )
			{
				if( Managers.Game.currentShift.scoringRules.starMode == StarMode.TIME )
				{
					// In time mode the high score is treated as seconds: 75 becomes "1:15".
					System.TimeSpan t = System.TimeSpan.FromSeconds( Managers.Game.currentShift.shiftData.highScore );
					scoreLabel.Text = string.Format( "{0:D1}:{1:D2}", t.Minutes, t.Seconds );
				}
				else
				{
					// Formats with a group separator, so 12345 shows as "12,345" under a
					// comma-grouping culture.
					scoreLabel.Text = string.Format( "{0:0,0}", Managers.Game.currentShift.shiftData.highScore );
				}
			}
			else
			{
				scoreLabel.Text = "- - -";
			}
		
			// center the sprites within the 4 items (treat the medals as 1)
			Bounds bounds = scoreLabel.renderer.bounds;
			for( int i = 0; i < starSprites.Length; ++i )
			{
				bounds.Encapsulate( starSprites[i].renderer.bounds );
			}
		
			GameObject go = new GameObject( "Centered_Object" );
			go.transform.parent = scoreLabel.transform.parent;
			go.transform.position = bounds.center;
		
			for( int i = 0; i < starSprites.Length; ++i )
			{
				starSprites[i].transform.parent = go.transform;
			}
		
			scoreLabel.transform.parent = go.transform;
		
			Vector3 pos = go.transform.localPosition;
			pos.x = 0.0f;
			go.transform.localPosition = pos;
		
			// medals element
			medalsComponent.Setup( startShiftData );
		}
		
		// button events
		playButton.SetInputDelegate( PlayButtonDelegate );
		levelSelectButton.SetInputDelegate( LevelSelectButtonDelegate );
				
		// Shown after the layout above, so ad positioning depends only on a banner left over from
		// before.
		AdvertManager.Banner_Show( AdvertManager.BannerAdType.CenterBottom );
		DeviceManager.Android_Buttons_Set(GoTo_LevelSelect, null, null);
		
		// flag as active for input
		Managers.Game.inputActive = true;
		
		// when we play, we do special stuff based on our next state - specifically, we need to navigate the medal UI to the result
		__next = pNextDelegate;
	}
	
	public IEnumerator Hide()
	{
		// flag as inactive for input
		Managers.Game.inputActive = false;
		// Input is turned off first so nothing can be tapped during the 0.5s fade.
		StartCoroutine(Managers.Gui.HidePanelOverlay( 0.5f ));
			
		SpriteBase[] sprites = GetComponentsInChildren<SpriteBase>();
		for(int i = 0; i < sprites.Length; ++i )
		{
			Color c = sprites[i].Color;
			c.a = 0;
			FadeSprite.Do( sprites[i], EZAnimation.ANIM_MODE.To, c, EZAnimation.linear, 0.5f, 0 );
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < texts.Length; ++i )
		{
			Color c = texts[i].Color;
			c.a = 0;
			FadeText.Do( texts[i], EZAnimation.ANIM_MODE.To, c, EZAnimation.linear, 0.5f, 0 );			
		}
		
		yield return new WaitForSeconds( 0.5f );
		// After the fade, the panel is parked at a fixed off-screen position rather than
		// deactivated.
		transform.position = new Vector3( -30, 0, -16 );
	}
	
	private void GoTo_LevelSelect()
	{
		Managers.Gui.PlayBackwardButtonPress();
		
		StartCoroutine( Hide() );
		AdvertManager.Banner_Hide();
		
		// Standard, Rampage and Puzzle levels go back to shift select; every other level type goes
		// back to pack select.
		if( Managers.Game.currentShift.levelType == LevelType.Standard || 
			Managers.Game.currentShift.levelType == LevelType.Rampage ||
			Managers.Game.currentShift.levelType == LevelType.Puzzle )
		{
			 Managers.Game.SetState( GameState.SHIFT_SELECT );
		}
		else
		{
			 Managers.Game.SetState( GameState.PACK_SELECT );
		}
	}

	private void PositionUIForScreenWidth()
	{
		// Requires scene objects named Bottom_Left_Slot1 and Bottom_Right_Slot1; if either is
		// missing, Find returns null and this line throws.
		Vector3 leftPoint = GameObject.Find( "Bottom_Left_Slot1" ).transform.position;
		Vector3 rightPoint = GameObject.Find( "Bottom_Right_Slot1" ).transform.position;
		
		// We want something slightly offset from the edge of the screen
		Vector3 pos = levelSelectButtonPanel.transform.localPosition;
		pos.x = leftPoint.x + 0.3f;
		levelSelectButtonPanel.transform.localPosition = pos;
		
		// We want the header starting at the middle of the screen
		pos = headerTransform.localPosition;
		pos.x = -6.0f;
		headerTransform.localPosition = pos;
		
		// Again, something sightly offset from the screen edge
		pos = playButtonPanel.transform.localPosition;
		pos.x = rightPoint.x - 0.3f;
		playButtonPanel.transform.localPosition = pos;
	}
	
	private void PositionUIForAds()
	{
		// Medals rise by half the ad height, while both button panels rise by 0.9 of it; all three
		// shrink to 90%.
		medalsComponent.transform.Translate(0.0f, AdvertManager.adHeight*0.5f, 0.0f);
		medalsComponent.transform.localScale = medalsComponent.transform.localScale * 0.9f;
		levelSelectButtonPanel.transform.localScale = levelSelectButtonPanel.transform.localScale * 0.9f;
		levelSelectButtonPanel.transform.Translate(0.0f, AdvertManager.adHeight*0.9f, 0.0f);
		playButtonPanel.transform.localScale = playButtonPanel.transform.localScale * 0.9f;
		playButtonPanel.transform.Translate(0.0f, AdvertManager.adHeight*0.9f, 0.0f);
	}
	
	public void PlayButtonDelegate( ref POINTER_INFO ptr  )
	{ 
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			// Disabled on the first tap so the transition and callback cannot run twice.
			playButton.controlIsEnabled = false;
			Managers.Gui.PlayForwardButtonPress();
			
			// play transition out
			StartCoroutine( Hide() );
			AdvertManager.Banner_Hide();
			
			if( __next != null )
			{
				__next();
				__next = null;
			}
		}
	}	
	
	public void LevelSelectButtonDelegate( ref POINTER_INFO ptr  )
	{ 
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			GoTo_LevelSelect();
		}
	}		
}
