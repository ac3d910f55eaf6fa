/*
 * Plays one background track at a time, looping or shuffled, through a single AudioSource that
 * survives scene loads. Callers, mostly through the static Play…Theme and StopTheme wrappers, only
 * record a target clip, volume and state. Update then carries out the change frame by frame: it
 * fades the old clip out over the first half of fadeTime, swaps clips at the midpoint and fades
 * the new one in. Stop fades out over half of fadeTime and then stops the source. When idle with
 * shuffle on, Update starts another random clip from clips.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSoundManager : MonoBehaviour {
	const float DEFAULT_VOLUME = 0.5f;
	const float BATTLE_VOLUME = 0.25f;

	public enum State {
		None,
		Playing,
		CrossFade,
		FadeOut
	}

	public AudioSource audioSource;
	public float volume;
	public float fadeTime;
	public AudioClip menuThemeClip;
	public AudioClip battleThemeClip;
	public List<AudioClip> clips;
	
	public State state;
	public bool shuffle;

	private AudioClip nextClip;
	private float nextClipVolume;
	private float time, timer;

	public static bool mute {
		set {
			var manager = Find ();
			if (manager != null) {
				manager.audioSource.mute = value;
			}
		}
	}

	static BackgroundSoundManager soundManager;
	public static BackgroundSoundManager Find() {
		if ( soundManager == null ) {
			soundManager = (BackgroundSoundManager)FindObjectOfType (typeof(BackgroundSoundManager));
		}
		
		return soundManager;
	}

	void Awake() {
		// Keeps the object across scene loads, so the instance cached by Find and the music it
		// plays carry over.
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		time = Time.realtimeSinceStartup;
	}


	void Update() {
		if (state == State.CrossFade) {
			timer -= Time.deltaTime;
			// Example with fadeTime 2: from a playing source timer starts at 2, so t climbs from 0
			// to 1 over two seconds; from a stopped source timer starts at 1, so t begins at 0.5
			// and only the fade-in half runs.
			var t = Mathf.Clamp01 (1.0f - timer / fadeTime);

			if (t < 0.5f) {
				audioSource.volume = Mathf.Lerp(volume, 0, t / 0.5f);
			}
			else {
				// The switch happens once, at the midpoint, and from then on volume holds the new
				// clip's target. A stopped source plays again even when the clip is the same.
				if ( audioSource.clip != nextClip || !audioSource.isPlaying ) {
					volume = nextClipVolume;
					audioSource.clip = nextClip;
					audioSource.Play();
				}
				
				audioSource.volume = Mathf.Lerp(0, volume, (t - 0.5f) / 0.5f);
			}

			// Clamp01 returns exactly 1 once timer reaches zero or below, so this equality does
			// fire.
			if ( t == 1.0f ) {
				state = State.Playing;
			}
		}
		else if ( state == State.FadeOut ) {
			timer -= Time.deltaTime;
			var t = Mathf.Clamp01 (1.0f - timer / (fadeTime / 2.0f));

			audioSource.volume = Mathf.Lerp(volume, 0, t);
			if ( t == 1.0f ) {
				state = State.None;
				audioSource.Stop();
			}
		}
		else if ( shuffle && !audioSource.isPlaying ) {
			Play (randomClip, false, true, DEFAULT_VOLUME);
		}
	}



	void OnApplicationPause(bool pause) {
		if ( !pause ) time = Time.realtimeSinceStartup;
	}



	AudioClip randomClip {
		get {
			// IndexOf gives -1 for a clip not in the list, which is raised to 0. Adding 1 to
			// Count-1 (int Random.Range excludes the max) and wrapping skips the current slot:
			// with 4 clips and current index 2 the result is 3, 0 or 1.
			var index = Mathf.Max(clips.IndexOf (audioSource.clip), 0);
			index += Random.Range(1, clips.Count);
			return clips[(index) % clips.Count];
		}
	}



	float deltaTime {
		get {
			var now = Time.realtimeSinceStartup;
			var delta = now - time;
			time = now;
			return delta;
		}
	}



	public void Play( AudioClip clip, bool loop, bool shuffle, float volume = DEFAULT_VOLUME ) {
		// Only records the request; the clip itself is swapped in Update at the crossfade
		// midpoint.
		nextClip = clip;
		nextClipVolume = volume;
		state = State.CrossFade;

		timer = (audioSource.isPlaying) ? fadeTime : fadeTime / 2.0f;

		audioSource.loop = loop;
		this.shuffle = shuffle;
	}



	public void Stop( bool fade = true ) {
		// Clearing shuffle keeps Update from starting a new random clip once the fade has stopped
		// the source.
		shuffle = false;
		if (fade) {
			state = State.FadeOut;
			timer = fadeTime / 2.0f;
		}
		else {
			state = State.None;
			audioSource.Stop();
		}
	}



	public static void PlayMenuTheme() {
		var manager = Find ();
		if (manager != null) {
			manager.Play (manager.menuThemeClip, true, false, DEFAULT_VOLUME);
		}
	}
	
	
	
	public static void PlayBattleTheme() {
		var manager = Find ();
		if (manager != null) {
			manager.Play (manager.battleThemeClip, true, false, BATTLE_VOLUME);
		}
	}



	public static void PlayWorldTheme() {
		var manager = Find ();
		if (manager != null) {
			manager.Play (manager.randomClip, false, true, DEFAULT_VOLUME);
		}
	}

	
	
	public static void StopTheme() {
		var manager = Find ();
		if (manager != null) {
			manager.Stop();
		}
	}
}
