/*
 * A currency shop with three tab panels, each chosen by an IndexController index on the clicked
 * button. Diamond packs and VIP go through InappController.Buy. Gems can be exchanged for coins,
 * or spent on three consumable items in GameManager.numberItems. The board grows in on opening and
 * shrinks before it is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class DiamonAndGoldShopController : MonoBehaviour {
	public GameObject[]btnOn;
	public GameObject[]btnOFF;
	public GameObject[]System;
	public GameObject board;
	public GameObject shopController;
	/// <summary>
	/// Gem cost of each coin bundle, indexed like the buttons. For example, index 1 costs 100 gems
	/// for 22000 coins.
	/// </summary>
	int[] priceChangeGem=new int[]{50,100,200,300};
	// Use this for initialization
	void Start () {
		//Set scale board
		board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear);
	}
	void OnclickClose(){
		AudioController.Instance.SoundbuttonAll ();
		board.transform.DOScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.25f).SetEase (Ease.Linear).OnComplete (Delete);
	}
	/// <summary>
	/// Shows only the chosen tab's panel and on-button, and shows the off-buttons of the other two.
	/// </summary>
	void OnclickBtn(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int id = uiitem.gameObject.GetComponent<IndexController> ().index;
		for (int i=0; i<3; i++) {
			if(i==id){
				btnOn[i].SetActive(true);
				btnOFF[i].SetActive(false);
				System[i].SetActive(true);
			}else{
				btnOn[i].SetActive(false);
				btnOFF[i].SetActive(true);
				System[i].SetActive(false);
			}
		}
	}

	void Delete(){
		Destroy (gameObject);
	}
	//Buy Diamon
	void OnclickBuyDiamon(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int id = uiitem.gameObject.GetComponent<IndexController> ().index;
		switch (id) {
		case 0:
			InappController.Buy(InappController.item_80diamond);	
			break;
		case 1:
			InappController.Buy(InappController.item_450diamond);	
			break;
		case 2:
			InappController.Buy(InappController.item_1000diamond);	
			break;
		case 3:
			InappController.Buy(InappController.item_2200diamond);	
			break;
		case 4:
			InappController.Buy(InappController.item_5000diamond);		
			break;
		}
	}
	//Buy Coin
	void OnclickBuyCoin(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int id = uiitem.gameObject.GetComponent<IndexController> ().index;
		// With too few gems the gem counter is highlighted and nothing is spent.
		if (GameManager.totalGem >= priceChangeGem [id]) {
			GameManager.totalGem-=priceChangeGem[id];
			switch(id){
			case 0:
				GameManager.totalCoin+=10000;
				break;
			case 1:
				GameManager.totalCoin+=22000;
				break;
			case 2:
				GameManager.totalCoin+=50000;
				break;
			case 3:
				GameManager.totalCoin+=80000;
				break;
			}
		}else{
			shopController.GetComponent<ShopController>().ChangeColortextGem();
		}
	}
	//Buy Item
	void OnclickBuyItem(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		int id=uiitem.gameObject.GetComponent<IndexController> ().index;
		switch (id) {
		case 0:
			if(GameManager.totalGem>=50){
				GameManager.totalGem-=50;
				GameManager.numberItems[0]+=1;
			}
			break;
		case 1:
			if(GameManager.totalGem>=20){
				GameManager.totalGem-=20;
				GameManager.numberItems[1]+=1;
			}	
			break;
		case 2:
			if(GameManager.totalGem>=20){
				GameManager.totalGem-=20;
				GameManager.numberItems[2]+=1;
			}		
			break;
		case 3:
			InappController.Buy(InappController.item_Vip);
			break;
		}
	}
}
