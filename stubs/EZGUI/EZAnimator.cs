// Stand-in for EZ GUI's animation runner (the UI plug-in is not available here): one hidden object, kept across scene loads, that
// steps every running EZAnimation each frame (in real time for those that update when paused).
using System.Collections.Generic;
using UnityEngine;

internal class EZAnimator : MonoBehaviour
{
	private static EZAnimator instance;

	private List<EZAnimation> running = new List<EZAnimation>();

	internal static void Add(EZAnimation anim)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("EZAnimator");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<EZAnimator>();
		}
		instance.running.Add(anim);
	}

	internal static void Remove(EZAnimation anim)
	{
		if (instance != null)
		{
			instance.running.Remove(anim);
		}
	}

	void Update()
	{
		EZAnimation[] now = running.ToArray();
		for (int i = 0; i < now.Length; i++)
		{
			if (running.Contains(now[i]))
			{
				now[i].Step(now[i].UpdateWhenPaused ? Time.unscaledDeltaTime : Time.deltaTime);
			}
		}
	}
}
