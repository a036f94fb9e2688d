/*
 * A daily reward board that shows ten rewards and their state from GameManager.BonusDailyRewards.
 * State 0 shows the get button, 1 shows the received mark, and any other value hides both.
 * Claiming one adds the reward to GameManager and opens a receive popup. It also moves that slot's
 * state from 0 to 1.
 */
using UnityEngine;
using DG.Tweening;

public class DailyRewardController : MonoBehaviour {
	public GameObject[] btnGet;
	public GameObject[] received;
	public GameObject Board;
	// Use this for initialization
	void Start () {
		//Set scale board
		Board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		Board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear);
		for (int i=0; i<10; i++) {
			if(GameManager.BonusDailyRewards[i]==0){
				btnGet[i].SetActive(true);
				received[i].SetActive(false);
			}else if(GameManager.BonusDailyRewards[i]==1){
				btnGet[i].SetActive(false);
				received[i].SetActive(true);
			}else{
				btnGet[i].SetActive(false);
				received[i].SetActive(false);
			}
		}
	}
	void OnclickClose(){
		AudioController.Instance.SoundbuttonAll ();
		Board.transform.DOScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.25f).SetEase (Ease.Linear).OnComplete (Delete);
	}
	void Delete(){
		Destroy (gameObject);
	}
	void CheckButton(int id){
		btnGet [id].SetActive (false);
		received [id].SetActive (true);
		GameManager.BonusDailyRewards [id] += 1;
	}
	/// <summary>
	/// Marks the slot claimed even when rewards 4 or 9 grant nothing because the weapon is at 10 or
	/// hero 2 is already owned.
	/// </summary>
	void OnclickGet(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int id=uiitem.gameObject.GetComponent<IndexController> ().index;
		switch (id) {
		case 0:
			GameManager.totalCoin+=1000;
			LoadBoardReceive(0,1000);
			break;
		case 1:
			GameManager.totalGem+=50;
			LoadBoardReceive(1,50);
			break;
		case 2:
			GameManager.totalCoin+=4000;
			LoadBoardReceive(0,4000);
			break;
		case 3:
			GameManager.totalCoin+=8000;
			LoadBoardReceive(0,8000);
			break;
		case 4:
			if(GameManager.levelWeapon[8]<10){
				GameManager.levelWeapon[8]+=1;
				LoadBoardReceive(2,1);
			}
			break;
		case 5:
			GameManager.totalGem+=100;
			LoadBoardReceive(1,100);
			break;
		case 6:
			GameManager.totalCoin+=15000;
			LoadBoardReceive(0,15000);
			break;
		case 7:
			GameManager.totalGem+=200;
			LoadBoardReceive(1,200);	
			break;
		case 8:
			GameManager.totalCoin+=25000;
			LoadBoardReceive(0,25000);
			break;
		case 9:
			if(GameManager.levelCharacter [2]<1){
				GameManager.levelCharacter [2]=1;
				LoadBoardReceive(3,1);
			}
			break;
		}
		CheckButton (id);
	}
	/// <summary>
	/// The type indexes ReceiveRewardController's sprite list: 0 coin, 1 gem, 2 weapon, 3 hero.
	/// </summary>
	void LoadBoardReceive(int types,int numbers){
		GameObject temp=(GameObject)Instantiate(Resources.Load("Shop/BG_Receive"),Vector3.zero,Quaternion.identity);
		temp.GetComponent<ReceiveRewardController>().type=types;
		temp.GetComponent<ReceiveRewardController>().number=numbers;
	}
}
