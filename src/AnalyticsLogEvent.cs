/*
 * One analytics event waiting in AnalyticsManager's queue: its name and parameters. Flush sends
 * it; CalculateSize tells how much it adds to a batch flushed at once.
 */
using System.Collections.Generic;

public class AnalyticsLogEvent
{
	public AnalyticsLogEvent(string pEventName, Dictionary<string, string> pParameters)
	{
	}

	public void Flush()
	{
	}

	public int CalculateSize()
	{
		return 0;
	}
}
