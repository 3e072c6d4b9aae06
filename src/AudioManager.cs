using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager Instance { get; set; }

	public AudioSource mainMusic, effects;
	public AudioClip shootClip, outOfTimeClip;

	void Awake () {
		Instance = this;
	}

	public void PlayCharacterShoot () {
		effects.PlayOneShot (shootClip);
	}

	// The music stays muted until UIManager unmutes it on a continue or a new level.
	public void PlayOutOfTime () {
		mainMusic.mute = true;
		effects.PlayOneShot (outOfTimeClip);
	}
}
