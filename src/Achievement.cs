/*
 * One achievement: its progress towards completion and whether it is achieved. Counting ones go
 * up by Increment, threshold ones are met by Validate, and recording ones are met when a recording
 * started by StartRecording stops without having been reset. Progress is kept in the profile under
 * the achievement's key, and every change is told to the AchievementManager.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
	const string KEY_PREFIX = "BAGIT_";

	/// <summary>
	/// The id under which the progress is saved; GetFormattedKey gives it the service's prefix.
	/// </summary>
	public string key;
	/// <summary>
	/// Increments needed to achieve it.
	/// </summary>
	public int count = 1;
	/// <summary>
	/// Validate counts a value at or under this.
	/// </summary>
	public float threshold;
	/// <summary>
	/// When set, progress starts again on every level load until achieved.
	/// </summary>
	public bool perLevel;
	/// <summary>
	/// When set, progress is not posted to the social gaming service until achieved.
	/// </summary>
	public bool socialGamingIgnoreCount;
	/// <summary>
	/// Progress towards completion in percent, posted to the social gaming service.
	/// </summary>
	public float ratio;

	int progress;
	bool recording;

	/// <summary>
	/// Reads the progress saved in the profile.
	/// </summary>
	public void Load()
	{
		progress = Managers.Profile.Achievement_Progress_Get(key);
		ratio = 100f * progress / count;
	}

	public void Increment(int n = 1)
	{
		if (IsAchieved())
		{
			return;
		}
		SetProgress(Mathf.Min(progress + n, count));
		AchievementManager.instance.Achievement_Changed(this);
	}

	public bool IsAchieved()
	{
		return progress >= count;
	}

	public void Validate(float pValue)
	{
		if (pValue <= threshold)
		{
			Increment();
		}
	}

	public void StartRecording()
	{
		recording = true;
	}

	public void StopRecording()
	{
		if (recording)
		{
			recording = false;
			Increment();
		}
	}

	public void ResetRecording()
	{
		recording = false;
	}

	/// <summary>
	/// Clears the progress of an achievement not yet achieved, without telling anyone.
	/// </summary>
	public void ResetProgress()
	{
		if (!IsAchieved())
		{
			SetProgress(0);
		}
	}

	/// <summary>
	/// The achievement's id as the social gaming service knows it.
	/// </summary>
	public string GetFormattedKey()
	{
		return KEY_PREFIX + key;
	}

	void SetProgress(int pProgress)
	{
		progress = pProgress;
		ratio = 100f * progress / count;
		Managers.Profile.Achievement_Progress_Set(key, progress);
	}
}
