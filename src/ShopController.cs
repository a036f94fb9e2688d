using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The Shop scene: coin and gem counters, the hero preview, the music, and the buttons that open
/// each panel or go on to SelectMap.
/// </summary>
public class ShopController : MonoBehaviour {
	public tk2dTextMesh textMeshCoin;
	public tk2dTextMesh textMeshGem;
	public GameObject playerchild;
	public AudioSource MusicShop;
	public Transform btnAttack;
	public Transform btnCharacter;
	public Transform btnWeapon;
	public Transform btnUnit;
	private GameObject tuto;
	// Opened by ShowUI, by index.
	private string[] namePanel = { "Shop/CharacterShop", "Shop/WeaponShop", "Shop/UnitShop", "Shop/DiamonAndGoldShop", "Shop/DailyReward", "Shop/Setting", "Shop/Gift" };

	void Start () {
		Time.timeScale = 1;
		CheckSound (GameManager.key_sound);
		LoadCharacterShop ();
		// A new day unlocks the next daily reward.
		int today = (int)(System.DateTime.Today.Ticks / System.TimeSpan.TicksPerDay);
		if (today != GameManager._saveDay) {
			GameManager._saveDay = today;
			for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++) {
				if (GameManager.BonusDailyRewards [i] != 0 && GameManager.BonusDailyRewards [i] != 1) {
					GameManager.BonusDailyRewards [i] = 0;
					break;
				}
			}
		}
		Transform[] posTutorial = { btnAttack, btnCharacter, btnWeapon, btnUnit, btnAttack };
		if (GameManager.Tutorial >= 0 && GameManager.Tutorial <= 4) {
			SetTutorial (posTutorial [GameManager.Tutorial]);
		}
	}
	void Update () {
		textMeshCoin.text = GameManager.totalCoin.ToString ();
		textMeshCoin.Commit ();
		textMeshGem.text = GameManager.totalGem.ToString ();
		textMeshGem.Commit ();
	}
	void SetTutorial (Transform btn) {
		tuto = Instantiate (Resources.Load ("Tutorial"), btn.position, Quaternion.identity) as GameObject;
		tuto.GetComponent<Tutorial> ().ShopController = gameObject;
	}
	public void TutorialWeapon () {
		SetTutorial (btnWeapon);
	}
	public void TutorialUnit () {
		SetTutorial (btnUnit);
	}
	public void TutorialAttack () {
		SetTutorial (btnAttack);
	}
	/// <summary>
	/// 0 hero shop, 1 weapon shop, 2 unit shop, 3 gem and gold store, 4 daily reward, 5 settings,
	/// 6 gift. The panel puts up its own tutorial hand, so the shop's goes.
	/// </summary>
	public void ShowUI (int index) {
		AudioController.Instance.SoundbuttonAll ();
		if (tuto != null) {
			Destroy (tuto);
		}
		GameObject panel = Instantiate (Resources.Load (namePanel [index]), Vector3.zero, Quaternion.identity) as GameObject;
		switch (index) {
		case 0:
			panel.GetComponent<CharacterShopController> ().shopController = gameObject;
			break;
		case 1:
			panel.GetComponent<WeaponShopController> ().shopController = gameObject;
			break;
		case 2:
			panel.GetComponent<UnitShopController> ().shopController = gameObject;
			break;
		case 3:
			panel.GetComponent<DiamonAndGoldShopController> ().shopController = gameObject;
			break;
		case 5:
			panel.GetComponent<SettingController> ().shopcontroller = gameObject;
			break;
		}
	}
	void OnclickShowUI (tk2dUIItem uiitem) {
		ShowUI (uiitem.gameObject.GetComponent<IndexController> ().index);
	}
	public void ChangeColortextGem () {
		StartCoroutine (Flash (textMeshGem));
	}
	public void ChangeColortextCoin () {
		StartCoroutine (Flash (textMeshCoin));
	}
	IEnumerator Flash (tk2dTextMesh textMesh) {
		AudioController.Instance.SoundError ();
		textMesh.color = new Color (1, 0, 0, 1);
		yield return new WaitForSeconds (0.5f);
		textMesh.color = new Color (1, 1, 1, 1);
	}
	/// <summary>
	/// Shows hero idPlayer holding sword idSword, as CharacterShopController does.
	/// </summary>
	public void LoadCharacterShop () {
		playerchild.GetComponent<CharacterAnimController> ().idPlayer = GameManager.idPlayer;
		switch (GameManager.idPlayer) {
		case 0:
			playerchild.GetComponent<CharacterAnimController> ().LoadCharacter ("Charac1Sword/");
			break;
		case 1:
			playerchild.GetComponent<CharacterAnimController> ().LoadCharacter ("Charac2Sword/");
			break;
		case 2:
			playerchild.GetComponent<CharacterAnimController> ().LoadCharacter ("Charac3Sword/");
			break;
		}
	}
	/// <summary>
	/// 1 plays the music and turns the listener up; anything else mutes both.
	/// </summary>
	public void CheckSound (int key) {
		if (key == 1) {
			MusicShop.mute = false;
			MusicShop.Play ();
			AudioListener.volume = 1;
		} else {
			MusicShop.mute = true;
			AudioListener.volume = 0;
		}
	}
	public void OnclickAttack () {
		AudioController.Instance.SoundbuttonAll ();
		SceneManager.LoadScene ("SelectMap");
	}
}
