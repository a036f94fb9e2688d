/*
 * Runs the popup that chooses which units join a stage. It scales the board in, lists the stage's
 * enemies when that animation ends, and locks units below level 1. GameManager.unitListBattle
 * holds the picks: its first totalUnitBattle entries are the slots, and -1 marks an empty one.
 * Units toggle in and out of those slots, 100 gems buy one more slot, with the add button hidden
 * from 4 slots on, and Start loads GamePlay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SelectUnitController : MonoBehaviour {
	public BoxCollider[] boxUnit;
	public GameObject board;
	public GameObject UIQuestion;
	public GameObject btnAdd;

	public GameObject[] imageLock;
	public GameObject[] imageTick;
	public GameObject imageSelectUnit;
	public GameObject[] btnON;
	public GameObject[] btnOFF;
	public GameObject[] stEnemyAndUnit;

	public tk2dTextMesh textMeshmaxUnit;
	public tk2dTextMesh textMeshpickUnit;
	public tk2dTextMesh textMeshQuestion;
	public Transform btnstart;

	private int countPick = 0;

	public Transform pointInstanceEnemyStage;

	void Start () {
		board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear).OnComplete(checkEnemyStage);
		if (Application.systemLanguage == SystemLanguage.Vietnamese) {
			textMeshQuestion.text = "Bạn muốn dùng 100 ngọc để có thể gọi thêm một đồng đội ?";
		} else {
			textMeshQuestion.text = "Do you want use 100 diamons to buy 1 slot unit ?";
		}
		textMeshQuestion.Commit();
		checkUnit ();
		checkNumberPickUnit ();
	}

	/// <summary>
	/// Enemies line up from x = -3, 1.5 apart: the fourth (i = 3) sits at x = 1.5.
	/// </summary>
	private void checkEnemyStage(){
		for (int i = 0; i < GameManager.DataEnemy[GameManager.stage].Length; i++) {
			GameObject obj = Instantiate (Resources.Load ("SelectMap/" + GameManager.DataEnemy [GameManager.stage] [i])) as GameObject;
			obj.transform.parent = pointInstanceEnemyStage;
			obj.transform.localPosition = new Vector3 (-3+1.5f*i, -0.9f, 0);
		}
	}

	private void OnclickClose(){
		AudioController.Instance.SoundbuttonAll ();
		board.transform.DOScale (new Vector3(0.1f,0.1f,0.1f), 0.25f).SetEase (Ease.Linear).OnComplete (Delete);
	}

	private void Delete(){
		Destroy (this.gameObject);
	}

	private void OnclickSelectUnit(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int n = uiitem.gameObject.GetComponent<IndexController> ().index;
		CheckSelectUnit (n);
	}

	/// <summary>
	/// Toggle: if id already fills a slot that slot is cleared; otherwise id goes into the first
	/// empty slot, and nothing changes when none is free. The highlight moves to the box either
	/// way.
	/// </summary>
	public void CheckSelectUnit(int id){
		imageSelectUnit.transform.localPosition = boxUnit [id].gameObject.transform.localPosition;
		bool isPick = false;
		for (int i = 0; i < GameManager.totalUnitBattle; i++) {
			if (GameManager.unitListBattle [i] == id) {
				GameManager.unitListBattle [i] = -1;
				imageTick [id].SetActive (false);
				isPick = true;
				break;
			}
		}
		if (!isPick) {
			for (int i = 0; i < GameManager.totalUnitBattle; i++) {
				if (GameManager.unitListBattle [i] == -1) {
					GameManager.unitListBattle [i] = id;
					imageTick [id].SetActive (true);
					break;
				}
			}
		}
		// checkNumberPickUnit only turns ticks on, so removal depends on the SetActive(false)
		// above.
		checkNumberPickUnit ();
	}

	private void OnclickBtnUnitAndEnemy(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int n = uiitem.GetComponent<IndexController> ().index;
		// Two tabs: index n shows its tab and panel and hides the other.
		for (int i = 0; i < 2; i++) {
			if (i == n) {
				btnON [i].SetActive (true);
				btnOFF [i].SetActive (false);
				stEnemyAndUnit [i].SetActive (true);
			} else {
				btnON [i].SetActive (false);
				btnOFF [i].SetActive (true);
				stEnemyAndUnit [i].SetActive (false);
			}
		}
	}    

	private void checkUnit(){
		// Bounded by levelUnit.Length, so boxUnit and imageLock need at least as many entries.
		for (int i = 0; i < GameManager.levelUnit.Length; i++) {
			if (GameManager.levelUnit [i] >= 1) {
				boxUnit [i].enabled = true;
				imageLock [i].SetActive (false);
			} else {
				boxUnit [i].enabled = false;
				imageLock [i].SetActive (true);
			}		
		}
	}

	private void checkNumberPickUnit(){
		countPick = 0;
		// Recounts from zero on each call; every non-empty slot value indexes imageTick, so stored
		// ids must be in range.
		for (int i = 0; i < GameManager.totalUnitBattle; i++) {
			if (GameManager.unitListBattle[i] != -1) {
				countPick++;
				imageTick [GameManager.unitListBattle [i]].SetActive (true);
			}
		}
		// Hidden from 4 slots on.
		if (GameManager.totalUnitBattle >= 4) {
			btnAdd.SetActive (false);
		}
		textMeshpickUnit.text = countPick.ToString ();
		textMeshpickUnit.Commit ();
		textMeshmaxUnit.text = "/" + GameManager.totalUnitBattle.ToString();
		textMeshmaxUnit.Commit ();
	}

	private void OnclickStart(){
        AudioController.Instance.SoundbuttonAll();

		SceneManager.LoadScene ("GamePlay");
	}

	private void OnclickAdd(){
        AudioController.Instance.SoundbuttonAll();
        UIQuestion.SetActive (true);
	}

	private void OnclickOK(){
        AudioController.Instance.SoundbuttonAll();
        // Below 100 gems the question closes with no change.
        if (GameManager.totalGem >= 100) {
			GameManager.totalGem -= 100;
			GameManager.totalUnitBattle++;
			checkNumberPickUnit ();
		}
		UIQuestion.SetActive (false);
	}

    private void OnclickNo(){
        AudioController.Instance.SoundbuttonAll();
        UIQuestion.SetActive (false);
	}
}
