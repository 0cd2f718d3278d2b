// Stand-in for EZ GUI's EZTransition (the UI plug-in is not available here): a panel's running transition, which StopSafe halts.
public class EZTransition
{
	internal EZAnimation timer;

	public void StopSafe()
	{
		if (timer != null)
		{
			timer.Stop();
			timer = null;
		}
	}
}
