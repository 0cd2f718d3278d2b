/*
 * Slot record for AudioManager's effect pool: source, current ID, sharer count, paused flag.
 */
using UnityEngine;

public class SoundInstance
{
	public bool isPaused;
	public int instanceID;
	public int userCount;
	public AudioSource audioSource;
}
