/*
 * Sets up one stage button, showing its 1-based number, a Boss marker on every fifteenth stage, a
 * Khobau marker on other fifth stages, and up to three lit stars from GameManager.star. Clicking
 * it records the stage and opens the unit selection popup.
 */
using UnityEngine;

public class StageController : MonoBehaviour {
	public int idStage;

	public tk2dTextMesh textMeshStage;

	public GameObject Boss;
	public GameObject Khobau;

	public tk2dSprite[] stars;
	void Start () {
		textMeshStage.text = (idStage + 1).ToString ();
		textMeshStage.Commit ();
		// Checked first, so stage 15 or 30, also multiples of 5, shows only Boss.
		if ((idStage + 1) % 15 == 0) {
				Boss.SetActive (true);
		} else if ((idStage + 1) % 5 == 0) {
				Khobau.SetActive (true);
		}

		// Counts outside 0..3 leave the sprites as the prefab has them.
		switch (GameManager.star [idStage]) {
		case 0:
			stars [0].SetSprite ("stargray");
			stars [1].SetSprite ("stargray");
			stars [2].SetSprite ("stargray");
			break;
		case 1:
			stars [0].SetSprite ("star");
			stars [1].SetSprite ("stargray");
			stars [2].SetSprite ("stargray");
			break;
		case 2:
			stars [0].SetSprite ("star");
			stars [1].SetSprite ("star");
			stars [2].SetSprite ("stargray");
			break;
		case 3:
			stars [0].SetSprite ("star");
			stars [1].SetSprite ("star");
			stars [2].SetSprite ("star");
			break;
		}
	
	}

	public void OnclickStage(){
		AudioController.Instance.SoundbuttonAll ();
		GameManager.stage = idStage;
		Instantiate(Resources.Load("SelectMap/SelectUnit"),Vector3.zero,Quaternion.identity);
	}
}
