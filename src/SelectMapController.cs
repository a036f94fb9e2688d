/*
 * Runs the map selection screen, where stages are grouped into maps of 15. It activates every map
 * up to the one holding the current stage and switches between them by placing the chosen map at
 * the origin and the others at x = 15. It totals earned stars and shows Next or Back by position.
 * On first run it drives a tutorial pointer from a stage to the first unit slot and then to the
 * start button in the SelectUnit popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SelectMapController : MonoBehaviour {
	private int idMap;
	private int crridMap;
	private int countStars = 0;

	public GameObject NextMap,BackMap;
	
	public GameObject[] Map;//mang map [0] la map 1
	private GameObject tuto;
	public tk2dTextMesh textMeshStars;
	public AudioSource AudioSelectMap;

	private Transform posUnit1;
	private Transform posStart;

	private GameObject selectunit;
	void Awake(){		
		if (GameManager.key_sound == 1) {
			AudioSelectMap.mute = false;
			AudioSelectMap.Play ();
			}
		else AudioSelectMap.mute = true;
	}
	// Use this for initialization
	void Start () {
        Time.timeScale = 1;
		// Integer division picks the map: key_stage 31 gives 2, the third entry of Map.
		idMap = GameManager.key_stage / 15;
		crridMap = GameManager.key_stage/15;
        for (int i = 0; i < idMap + 1; i++) {
			Map [i].SetActive (true);
			if (i == idMap)
				Map [i].transform.position = Vector3.zero;
			else
				Map[i].transform.position = new Vector3 (15, 0, 0);
		}

		// Sums stars across all stages.
		for (int i = 0; i < GameManager.star.Length; i++) {
			countStars += GameManager.star[i];
		}

		textMeshStars.text = countStars.ToString ();
		textMeshStars.Commit ();

		checkBtnNextBack ();
		// Tutorial 0 starts the tutorial on the first map; 6 advances it to 7 and clears the
		// fourth battle slot.
		if (GameManager.Tutorial == 0) {
			tuto = Instantiate(Resources.Load("Tutorial")) as GameObject;
			tuto.GetComponent<Tutorial> ().SelectMapController = this.gameObject;
            tuto.transform.parent = Map[0].transform;
			tuto.transform.localPosition = new Vector3(-3.4f,1.85f,0);
			tuto.GetComponent<Tutorial> ().ShopController = this.gameObject;
		} else if (GameManager.Tutorial == 6) {
			GameManager.Tutorial = 7;
			GameManager.unitListBattle [3] = -1;
		}
	}


	private void checkBtnNextBack(){
        // Next shows only when an unlocked map lies past idMap, and map 6 is treated as the last;
        // this keeps idMap within 0..crridMap.
        if (idMap == 0){
            BackMap.SetActive(false);
            // At map 0, key_stage of 15 or more means crridMap is at least 1.
            if (GameManager.key_stage < 15)
            {
                NextMap.SetActive(false);
            }
            else
            {
                NextMap.SetActive(true);
            }
        }
		else if(idMap == 6)
		{
			BackMap.SetActive(true);
			NextMap.SetActive (false);
		}
		else
		{
			BackMap.SetActive(true);
			if (idMap < crridMap)
				NextMap.SetActive (true);
			else
				NextMap.SetActive (false);
		}
	}

	private void OnclickbackScene(){
		SceneManager.LoadScene("Shop");
	}

	private void OnclickbackMap(){
		idMap--;
		// Only maps up to crridMap were activated in Start, so only those are moved.
		for (int i = 0; i < crridMap+1; i++) {
		if(i==idMap)
				Map [i].transform.position = Vector3.zero;
			else
				Map[i].transform.position = new Vector3 (15, 0, 0);
		}
		checkBtnNextBack ();
	}

	private void OnclickNextMap(){
		idMap ++;
        for (int i = 0; i < crridMap + 1; i++)
        {
            if (i == idMap)
                Map[i].transform.position = Vector3.zero;
            else
                Map[i].transform.position = new Vector3(15, 0, 0);
        }
		checkBtnNextBack ();
	}

	/// <summary>
	/// Tutorial step: sets the stage, opens SelectUnit and slides the pointer to the first unit
	/// box. OnclickUnit needs selectunit and posStart from here, so it must come after.
	/// </summary>
	public void OnclickStageTutorial(int idstage){
		AudioController.Instance.SoundbuttonAll ();
		GameManager.stage = idstage;
		selectunit = Instantiate(Resources.Load("SelectMap/SelectUnit"),Vector3.zero,Quaternion.identity)as GameObject;
		posUnit1 = selectunit.GetComponent<SelectUnitController> ().boxUnit [0].gameObject.transform;
		posStart = selectunit.GetComponent<SelectUnitController> ().btnstart;
		tuto.transform.DOMove (posUnit1.position, 0.5f).SetEase(Ease.Linear);
	}

	public void OnclickUnit(){
		selectunit.GetComponent<SelectUnitController> ().CheckSelectUnit (0);
		tuto.transform.DOMove (posStart.position, 0.5f).SetEase(Ease.Linear);
	}

	public void OnclickStartTutorial(){
        AudioController.Instance.SoundbuttonAll();
        SceneManager.LoadScene("GamePlay");
	}
}
