/*
 * Keeps one persistent sound player across scene loads, with a music source for the looping
 * background clip and an effects source for one-shot clips. The saved sound setting mutes or
 * unmutes all audio at start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public const string PrefsSound = "Sound";

	public static SoundManager Instance;

	public AudioSource efxSource;
	public AudioSource musicSource;
	
	public AudioClip bgClip;
	public AudioClip shootClip;
	public AudioClip dieClip;
	public AudioClip betweenClip;
	public AudioClip[] comboClips;
	public AudioClip explodeClip;
	public AudioClip levelCompleteClip;
	public AudioClip rollingClip;
	public AudioClip achievementClip;

	private int comboIndex = 0;

	/// <summary>
	/// The first instance becomes the shared Instance, and any later copy destroys its own object.
	/// </summary>
	void Awake () {
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		// A missing preference counts as 1, so sound is on by default.
		if (PlayerPrefs.GetInt (PrefsSound, 1) == 1) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		PlayBGSound ();
	}

	public void SetComboClipIndex (int index) {
		float pitch = 1;
		comboIndex = index;
		// Each combo step raises pitch slightly. For example, index 3 gives 1.035, and any index
		// of 7 or more stays at 1.075.
		switch (index) {
			case 0: pitch = 1.0f; break;
			case 1: pitch = 1.015f; break;
			case 2: pitch = 1.025f; break;
			case 3: pitch = 1.035f; break;
			case 4: pitch = 1.045f; break;
			case 5: pitch = 1.055f; break;
			case 6: pitch = 1.065f; break;
			default: pitch = 1.075f; break;
		}
		PlayComboClip (pitch);
	}

	public void PlayComboClip (float pitch) {
		// comboIndex must lie within comboClips, because the default pitch case does not limit it.
		PlaySingle (comboClips [comboIndex], 1f, pitch);
	}

	public void PlayShootClip () {
		PlaySingle (shootClip, 1f, 1);
	}

	public void PlayDieClip () {
		PlaySingle (dieClip, 1, 1);
	}

	public void PlayBetweenClip () {
		PlaySingle (betweenClip, 0.8f, 0.8f);
	}

	public void PlayExplodeClip() {
		PlaySingle (explodeClip, 1, 1);
	}

	public void PlayCompleteClip() {
		PlaySingle (levelCompleteClip, 1, 1);
	}

	public void PlayRollingClip () {
		PlaySingle (rollingClip, 1, 1);
	}

	public void PlayAchievementClip () {
		PlaySingle (achievementClip, 1, 1);
	}

	void PlaySingle (AudioClip clip, float volume, float pitch) {
		// Pitch is set on the shared effects source, so it stays in force for later clips until
		// another call changes it.
		efxSource.pitch = pitch;
		efxSource.PlayOneShot (clip, volume);
	}

	public void PlayBGSound () {
		musicSource.clip = bgClip;
		musicSource.Play();
	}
}
