/*
 * Keeps a SpriteText localised while it lives: Init registers with LanguageManager, caches the
 * SpriteText and its starting local position, and Refresh applies the optional key and template.
 * OnDestroy removes the registration.
 */
using System;
using UnityEngine;

[AddComponentMenu("Localization/Localized Sprite Text")]
public class LanguageLocaliseSpriteText : MonoBehaviour, ILanguageRuntimeAsset
{
	/// <summary>
	/// variables
	/// </summary>
    public string       overrideKey         = string.Empty;
    public string       overrideTemplate    = string.Empty;
	public bool 		removeFormatting	= false;
    private SpriteText  spriteText;
    private Vector3     spriteTextLocalPosition;
    /// <summary>
    /// Guards Init so a second call neither registers twice nor recaptures the position.
    /// </summary>
    private bool        initialized = false;
    
    public void Awake()
    {
        Init();
    }

	public void Init()
	{
		if(!initialized)
		{
            LanguageManager.Assets_Runtime_Add(this);

            spriteText = this.GetComponent<SpriteText>();
	        if(spriteText != null)
            {
                // Captured once, so every later Refresh passes this same starting position even if
                // the text has moved since.
                spriteTextLocalPosition = spriteText.transform.localPosition;
            }
            Refresh();
            initialized = true;
        }
    }

    public void Refresh()
    {
        if(spriteText != null)
        {
            if(overrideKey != string.Empty)
            {
                LanguageManager.String_SetSpriteText(overrideKey, ref spriteText, spriteTextLocalPosition);
            }
            if(overrideTemplate != string.Empty)
            {
                LanguageManager.FontTemplate_Set(overrideTemplate, ref spriteText, spriteTextLocalPosition);
            }
			// Runs after the key and template steps, so it works on the resulting text; e.g.
			// "A\nB" becomes "A B".
			if(removeFormatting)
			{
				// Remove newline formatting
				spriteText.Text = spriteText.Text.Replace("\n", " ");
			}
        }
    }

    public void OnDestroy()
    {
        LanguageManager.Assets_Runtime_Remove(this);
    }
}
