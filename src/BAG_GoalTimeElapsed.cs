/*
 * A star goal on the time a shift takes: goalValue is the time in seconds and lower is better, so
 * the results screen counts a lower time as a new high score.
 */
using UnityEngine;

[AddComponentMenu("BagIt_StarGoals/Time Elapsed")]
public class BAG_GoalTimeElapsed : BAG_StarGoal {
}
