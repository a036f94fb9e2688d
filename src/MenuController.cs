/*
 * On Awake it resets the time scale and plays or mutes the menu music according to key_sound;
 * OnclickStart plays a click and loads LoadingShop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {
	public AudioSource MusicMenu;
	// Use this for initialization
	void Awake () {
		Time.timeScale =1;
		if(GameManager.key_sound==1)
		{
			MusicMenu.mute =false;
			MusicMenu.Play();
		}
		else
		{
			MusicMenu.mute = true;
		}
	}
	void OnclickStart()
	{
		AudioController.Instance.SoundbuttonAll();
		SceneManager.LoadScene("LoadingShop");
	}

}
