/*
 * A settings board that shows and toggles sound, using GameManager.key_sound, where 1 means on.
 * Start sets both sound sprites from the flag. Each toggle flips the flag and both sprites, then
 * passes the new value to ShopController.CheckSound so the shop can apply it. Close shrinks the
 * board and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class SettingController : MonoBehaviour {
	public tk2dSprite spriteSound;
	public tk2dSprite spritebtnSound;
	public GameObject board;
	public GameObject shopcontroller;
	void OnclickClose(){
		AudioController.Instance.SoundbuttonAll ();
		board.transform.DOScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.25f).SetEase (Ease.Linear).OnComplete (Delete);
	}
	void Delete(){
		Destroy (gameObject);
	}
	// Use this for initialization
	void Start () {
		//Set scale board
		board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear);
		if (GameManager.key_sound == 1) {
			spriteSound.SetSprite("soundOn");	
			spritebtnSound.SetSprite("sound_on");
		} else {
			spriteSound.SetSprite("soundOff");
			spritebtnSound.SetSprite("sound_off");
		}
	}
	void OnclickSound(){
		AudioController.Instance.SoundbuttonAll ();
		if (GameManager.key_sound == 1) {
			spriteSound.SetSprite("soundOff");
			spritebtnSound.SetSprite("sound_off");
			GameManager.key_sound=0;
		} else {
			spriteSound.SetSprite("soundOn");
			spritebtnSound.SetSprite("sound_on");
			GameManager.key_sound=1;
		}
		shopcontroller.GetComponent<ShopController> ().CheckSound (GameManager.key_sound);
	}
}
