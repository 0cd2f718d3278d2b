/*
 * Applies a localised packed sprite once: Start passes the key and this object's SpriteRoot to
 * LanguageManager.PackedSprite_Set, then removes this component.
 */
using UnityEngine;

[AddComponentMenu("Localization/Localized Packed Sprite")]
public class LanguageLocalisePackedSprite : MonoBehaviour
{
    /// <summary>
    /// variables
    /// </summary>
    public  string          key                 = string.Empty;

    /// <summary>
    /// Methods
    /// </summary>
    public void Start()
    {
        SpriteRoot sprite = this.gameObject.GetComponent<SpriteRoot>();
        if(sprite != null)
        {
            LanguageManager.PackedSprite_Set(key, ref sprite);
        }
        // Only this component is destroyed, and that happens even when no SpriteRoot was found.
        GameObject.DestroyObject(this);
    }

    public void Update()
    {
    }
}
