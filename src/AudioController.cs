/*
 * Keeps one persistent sound-effect player and gives each game sound its own method, which plays
 * that clip only when GameManager.key_sound equals 1. Every call goes through the PlaySound
 * coroutine, which builds a temporary GameObject with its own AudioSource, plays the clip once,
 * and destroys the object after the clip's length, so sounds that overlap each get their own
 * source. Callers reach it through the static Instance set in Awake; the first instance survives
 * scene loads, and any later duplicate destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake; later instances destroy themselves instead of
	/// replacing it, so this keeps pointing at the surviving object.
	/// </summary>
	public static AudioController Instance { get; private set; }
	private AudioSource fxSound;
	/// <summary>
	/// Clips assigned in the Inspector; each field is played by exactly one Sound method below.
	/// </summary>
	public AudioClip buttonAll;
	public AudioClip win;
	public AudioClip lose;
	public AudioClip Coin;
	public AudioClip error;
	public AudioClip gun1;
	public AudioClip gun2;
	public AudioClip gun3;
	public AudioClip gun4;
	public AudioClip gun5;
	public AudioClip gun6;
	public AudioClip endBullet;
	public AudioClip atkPlayer1;
	public AudioClip atkPlayer1_1;
	public AudioClip atkPlayer2;
	public AudioClip atkPlayer3;
	public AudioClip UpgradeSuccess;
	public AudioClip atkUnit1;
	public AudioClip atkUnit2;
	public AudioClip atkUnit3;
	public AudioClip atkUnit4;
	public AudioClip atkUnit5;
	public AudioClip atkUnit6;
	public AudioClip atkUnit7;

	void Awake()
	{
		// A second controller, such as one placed in a scene loaded later, finds Instance already
		// set and removes its whole GameObject; the return keeps it from reaching
		// DontDestroyOnLoad.
		if(Instance != null && Instance != this) 
		{
			Destroy(this.gameObject);
			return;
		} 
		else 
		{
			Instance = this;
		}

		// Keeps the surviving controller alive across scene loads so Instance stays valid.
		DontDestroyOnLoad(this.gameObject);
	}

	public void SoundbuttonAll(){
		// The sound plays only when key_sound is exactly 1, and any other value mutes it; every
		// Sound method below uses the same check.
		if(GameManager.key_sound == 1)
		StartCoroutine (PlaySound (buttonAll));
	}
	public void SoundWin(){
		if(GameManager.key_sound == 1)
		StartCoroutine (PlaySound (win));
	}
	public void SoundLose(){
		if(GameManager.key_sound == 1)
		StartCoroutine (PlaySound (lose));
	}
	public void SoundCoinDrop(){
		if(GameManager.key_sound == 1)
		StartCoroutine (PlaySound (Coin));
	}
	public void SoundError(){
		if(GameManager.key_sound == 1)
		StartCoroutine (PlaySound (error));
	}
	public void SoundGun1() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun1));
	}
	public void SoundGun2() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun2));
	}
	public void SoundGun3() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun3));
	}
	public void SoundGun4() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun4));
	}
	public void SoundGun5() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun5));
	}
	public void SoundGun6() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (gun6));
	}
	public void SoundEndBullet() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (endBullet));
	}
	public void SoundPlayer1() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkPlayer1));
	}
	public void SoundPlayer1_1() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkPlayer1_1));
	}
	public void SoundPlayer2() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkPlayer2));
	}
	public void SoundPlayer3() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkPlayer3));
	}
	public void SoundUpgradeSuccess() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (UpgradeSuccess));
	}
	public void SoundUnit1() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit1));
	}
	public void SoundUnit2() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit2));
	}
	public void SoundUnit3() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit3));
	}
	public void SoundUnit4() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit4));
	}
	public void SoundUnit5() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit5));
	}
	public void SoundUnit6() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit6));
	}
	public void SoundUnit7() {
		if(GameManager.key_sound == 1)
			StartCoroutine (PlaySound (atkUnit7));
	}
	

	/// <summary>
	/// Each clip gets its own short-lived GameObject, so calls that overlap don't cut each other
	/// off.
	/// </summary>
	private IEnumerator PlaySound(AudioClip clip) {
		GameObject go = new GameObject("Audio: " + clip.name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		// PlayOneShot plays the clip passed to it; assigning source.clip above doesn't start
		// playback by itself.
		go.GetComponent<AudioSource>().PlayOneShot(clip);
		// Waits the clip's length in scaled game seconds before removing the object, so a 1.5 s
		// clip keeps its object for 1.5 s.
		yield return new WaitForSeconds(clip.length);
		Destroy(go);
	}
}
