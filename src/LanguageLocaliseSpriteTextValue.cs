/*
 * Sets this object's SpriteText to LanguageManager's value for key: Start registers with
 * LanguageManager and refreshes once, and OnDestroy unregisters.
 */
using UnityEngine;

public class LanguageLocaliseSpriteTextValue : MonoBehaviour, ILanguageRuntimeAsset
{
    /// <summary>
    /// variables
    /// </summary>
    public  string  key             = string.Empty;

    /// <summary>
    /// Methods
    /// </summary>
    public void Start()
    {
        LanguageManager.Assets_Runtime_Add(this);
        Refresh();
    }

    public void Refresh()
    {
        // Looked up on each call rather than cached, so a SpriteText added later is still found.
        SpriteText spriteText = this.gameObject.GetComponent<SpriteText>();
        if(spriteText != null)
        {
            string value = LanguageManager.String_TryGetValue(key);
            if(key != null)
            {
                spriteText.Text = value;
            }
        }
    }

    public void OnDestroy()
    {
        LanguageManager.Assets_Runtime_Remove(this);
    }
}
