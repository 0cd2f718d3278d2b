/*
 * Shows one number on several SpriteTexts and counts it toward a target. SetTally jumps straight
 * to a value; SetTargetTally sets a clamped target, and Update then moves the count each frame
 * with a starting speed and constant acceleration until it lands on the target. Colour follows the
 * sign of the target, not of the running count.
 */
using UnityEngine;

public class SpriteTextTally : MonoBehaviour
{
	public SpriteText[] spriteTexts;

	public float initialTallySpeed = 1000f;
	public float tallyTimeLimit = 1f;
	public string numericFormatting = "N0";
	public float minCount = float.NegativeInfinity;
	public float maxCount = float.PositiveInfinity;
	public Color positiveColor = Color.white;
	public Color negativeColor = Color.red;

	// Tally Params
	private float currentCount = 0f;
	private float targetCount = 0f;
	private float tallySpeed = 0f;
	private float tallyAcceleration = 0f;

	private void Update ()
	{
		if(currentCount != targetCount)
		{
			// Overshoot is clipped in the direction of travel, so the count stops exactly on
			// target and Update goes idle.
			currentCount += tallySpeed * Time.deltaTime;
			if(tallySpeed > 0f)
			{
				if(currentCount > targetCount)
					currentCount = targetCount;
			}
			else if(tallySpeed < 0f)
			{
				if(currentCount < targetCount)
					currentCount = targetCount;
			}
			tallySpeed += tallyAcceleration * Time.deltaTime;
			SetSpriteTexts(currentCount.ToString(numericFormatting));
		}
	}

	private void SetSpriteTexts(string text)
	{
		for(int i = 0; i < spriteTexts.Length; i++)
		{
			spriteTexts[i].Text = text;
		}
	}

	private void UpdateSpriteTextsColor(float count)
	{
		Color newColor = positiveColor;
		if(count < 0f)
		{
			newColor = negativeColor;
		}
		for(int i = 0; i < spriteTexts.Length; i++)
		{
			spriteTexts[i].SetColor(newColor);
		}
	}

	private void ChangeAcceleration(float target, float current)
	{
		float totalDistance = target - current;
		// Acceleration is distance over the time limit squared; e.g. 0 to 500 with a 1 second
		// limit gives 500, and with the 1000 starting speed the count arrives after about 0.45
		// seconds.
		tallyAcceleration = totalDistance / (tallyTimeLimit * tallyTimeLimit);

		// Set the velocity so the transition can happen over the time limit
		if(tallyAcceleration > 0f)
		{
			tallySpeed = initialTallySpeed;
		}
		else if(tallyAcceleration < 0f)
		{
			tallySpeed = -initialTallySpeed;
		}
		else
		{
			tallySpeed = 0f;
		}
	}

	// Public functions

	public void SetTally(float tallyValue)
	{
		targetCount = Mathf.Clamp(tallyValue, minCount, maxCount);
		// With current already equal to target, ChangeAcceleration sees zero distance and sets
		// speed to 0, so no count animation runs.
		currentCount = targetCount;
		
		SetSpriteTexts(targetCount.ToString(numericFormatting));
		UpdateSpriteTextsColor(targetCount);
		ChangeAcceleration(targetCount, currentCount);
	}

	public void SetTargetTally(float targetValue)
	{
		targetCount = Mathf.Clamp(targetValue, minCount, maxCount);
		UpdateSpriteTextsColor(targetCount);
		ChangeAcceleration(targetCount, currentCount);
	}
}
