/*
 * One achievement: its progress towards completion and whether it is achieved. Counting ones go
 * up by Increment, threshold ones are met by Validate, and recording ones are met when a recording
 * started by StartRecording stops without having been reset.
 */
[System.Serializable]
public class Achievement
{
	/// <summary>
	/// When set, progress is not posted to the social gaming service until achieved.
	/// </summary>
	public bool socialGamingIgnoreCount;
	/// <summary>
	/// Progress towards completion, posted to the social gaming service.
	/// </summary>
	public float ratio;

	public void Increment(int n = 1)
	{
	}

	public bool IsAchieved()
	{
		return false;
	}

	public void Validate(float pValue)
	{
	}

	public void StartRecording()
	{
	}

	public void StopRecording()
	{
	}

	public void ResetRecording()
	{
	}

	/// <summary>
	/// The achievement's id as the social gaming service knows it.
	/// </summary>
	public string GetFormattedKey()
	{
		return string.Empty;
	}
}
