/*
 * Same one-shot pattern for a Sprite: Start hands it with the key to LanguageManager.Sprite_Set,
 * then destroys this component whether or not a Sprite was found.
 */
using UnityEngine;

[AddComponentMenu("Localization/Localized Sprite")]
public class LanguageLocaliseSprite : MonoBehaviour
{
	/// <summary>
	/// variables
	/// </summary>
	public  string  key                 = string.Empty;

	/// <summary>
	/// Methods
	/// </summary>
	public void Start()
	{
		Sprite sprite = this.gameObject.GetComponent<Sprite>();
		if(sprite != null)
		{
			LanguageManager.Sprite_Set(key, ref sprite);
		}
        GameObject.DestroyObject(this);
    }
}
