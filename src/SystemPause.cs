/*
 * Drives a panel that opens its board with a scale tween and shows the sound setting; its handlers
 * resume play, toggle sound, restart or load map selection. Resuming sets Time.timeScale back to
 * 1, re-enables the joystick taken from UIGamePlay and destroys the panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SystemPause : MonoBehaviour {
    public GameObject uiGamePlay;
    public GameObject board;
    private GameObject joytick;
    public tk2dSprite buttonSound;
    public tk2dSprite soundIcon;
	void Start () {
        joytick = uiGamePlay.GetComponent<UIGamePlay>()._systemJoytick;
        
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // SetUpdate(true) runs the tween on unscaled time, so it plays even while Time.timeScale
        // is 0.
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear).SetUpdate(true);
	}

    void OnEnable()
    {
        // key_sound 1 goes with AudioListener volume 1 in SoundChange; the two sprites always get
        // opposite names.
        if(GameManager.key_sound == 1)
        {
            buttonSound.SetSprite("sound_off");
            soundIcon.SetSprite("soundOn");
        }
        else
        {
            buttonSound.SetSprite("sound_on");
            soundIcon.SetSprite("soundOff");
        }
    }

	void OnclickContinue () {
        AudioController.Instance.SoundbuttonAll();
        joytick.SetActive(true);
        Time.timeScale = 1f;
        Destroy(gameObject);
	}
    public void SoundChange(tk2dUIItem button)
    { 
        // Flips key_sound between 1 and 0, mutes or unmutes all audio and swaps both sprites to
        // match OnEnable's mapping.
        if(GameManager.key_sound == 1)
        {
            buttonSound.SetSprite("sound_on");
            soundIcon.SetSprite("soundOff");
            AudioListener.volume = 0f;
            GameManager.key_sound = 0;
        }
        else
        {
            buttonSound.SetSprite("sound_off");
            soundIcon.SetSprite("soundOn");
            AudioListener.volume = 1f;
            GameManager.key_sound = 1;
        }
    }
    public void Restart()
    {
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("GamePlay");
    }
    void OnclickBack()
    {
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("SelectMap");
    }
}
