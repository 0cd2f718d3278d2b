/*
 * One analytics event waiting in AnalyticsManager's queue: its name and parameters. Flush sends
 * it; CalculateSize tells how much it adds to a batch flushed at once.
 */
using System.Collections.Generic;

public class AnalyticsLogEvent
{
	string eventName;
	Dictionary<string, string> parameters;

	public AnalyticsLogEvent(string pEventName, Dictionary<string, string> pParameters)
	{
		eventName = pEventName;
		// A copy: callers clear and refill the same dictionary for their next event.
		if (pParameters != null)
		{
			parameters = new Dictionary<string, string>(pParameters);
		}
	}

	public void Flush()
	{
		if (parameters != null)
		{
			AnalyticsManager.LogFlurryEvent(eventName, parameters);
		}
		else
		{
			AnalyticsManager.LogFlurryEvent(eventName);
		}
	}

	/// <summary>
	/// The characters of the name and of every parameter's key and value.
	/// </summary>
	public int CalculateSize()
	{
		int size = eventName.Length;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				size += parameter.Key.Length + parameter.Value.Length;
			}
		}
		return size;
	}
}
