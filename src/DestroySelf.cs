/*
 * Destroys its object once destroyTime seconds have passed, and can fade every child sprite's
 * alpha to zero from fadeOutTime onward. Colors are captured in Start, so sprites added later are
 * not faded.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
	// Variables
	public float destroyTime;
    public bool fadeOut;
    public float fadeOutTime;
    private float timer;

    SpriteBase[] fadeSprites;
    Color[] startColors;
    Color[] endColors;

    void Start()
    {
        // A fade that starts at or after destruction would have no time to run and would divide by
        // zero or by a negative span, so fading is switched off.
        if (fadeOut && fadeOutTime >= destroyTime)
        {
            fadeOut = false;
        }

        fadeSprites = GetComponentsInChildren<SpriteBase>();
        startColors = new Color[fadeSprites.Length];
        endColors = new Color[fadeSprites.Length];

        for (int i = 0; i < fadeSprites.Length; i++)
        {
            startColors[i] = fadeSprites[i].Color;
            endColors[i] = fadeSprites[i].Color;
            endColors[i].a = 0;
        }
    }
	
	// Update is called once per frame
	void Update()
    {
        timer += Time.deltaTime;

        if (fadeOut && timer >= fadeOutTime)
        {
            for (int i = 0; i < fadeSprites.Length; i++)
            {
                // Example: with fadeOutTime 1 and destroyTime 3, alpha is halfway down at 2
                // seconds; Color.Lerp clamps the fraction to 0..1.
                fadeSprites[i].SetColor(Color.Lerp(startColors[i], endColors[i], (timer - fadeOutTime) / (destroyTime - fadeOutTime)));
            }
        }

		if (timer > destroyTime)
        {
			Destroy(gameObject);
		}	
	}
}
