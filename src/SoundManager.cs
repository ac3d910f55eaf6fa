using UnityEngine;

/// <summary>
/// Plays the game's short clips on one AudioSource; clips is indexed by Clip. Silent when the sound
/// setting is 0.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum Clip
	{
		Notify,
		Horn,
		OpenDoor,
		OpenChest,
		WeeklyReport,
		Victory,
		Defeat
	}

	public AudioSource audioSource;
	public AudioClip[] clips = new AudioClip[0];

	static SoundManager managerReference;

	public static void PlayClip(Clip clip)
	{
		if (managerReference == null) managerReference = (SoundManager) FindObjectOfType(typeof(SoundManager));
		if (managerReference == null || Game.sound == 0) return;
		int index = (int) clip;
		AudioSource source = managerReference.audioSource;
		if (source == null || index >= managerReference.clips.Length || managerReference.clips[index] == null) return;
		source.clip = managerReference.clips[index];
		source.Play();
	}
}
