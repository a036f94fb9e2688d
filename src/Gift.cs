/*
 * A gift popup that randomly offers coins or gems, records the choice in GameManager.BonusGift,
 * and either shows a video ad or closes.
 */
using UnityEngine;
using DG.Tweening;

public class Gift : MonoBehaviour {
	public GameObject board;
	int randomGift;
	public GameObject Coin;
	public GameObject Gem;
	void Start () {
		//Set scale board
		board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear);
		// Random.Range with ints gives 0 to 9, so coins come up 6 times in 10 and gems 4 times in
		// 10.
		randomGift=Random.Range(0,10);
		if(randomGift<=5){
			Coin.SetActive(true);
			GameManager.BonusGift=0;
		}else{
			Gem.SetActive(true);
			GameManager.BonusGift=1;
		}
	}
	void Update () {
		
	}
	void OnclickWatch(){
		AdsVideoController.ShowAds ();
		Destroy (gameObject);
	}
	void OnclickNO(){
		Destroy (gameObject);
	}
}
