/*
 * A frenzy powerup listed in FrenzyResources.powerups. Nothing in the game reads its contents yet.
 */
[System.Serializable]
public class Powerup
{
}
