/*
 * Fills the win screen for the stage just cleared. It pops in as many stars as sts and works out
 * the coin and gem rewards from Bonus and the first-clear flag in GameManager.BonusStage. It then
 * shows and credits those rewards, adds a half-coin extra for VIP, and reports countEnemy as a
 * leaderboard score. UIGamePlay sets crrStage and sts right after spawning the screen, before
 * Start reads them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SystemWin : MonoBehaviour {
	public int sts;
	public GameObject[] StarsAll;
	public tk2dTextMesh textMeshBonusCoin;
	public tk2dTextMesh textMeshBonusGem;
	public tk2dTextMesh textMeshBonusCoinVip;
	public int crrStage;
	private int _bnsCoin;
	private int _bnsGem;
	private int _bnsCoinVIP;
	private int HesoVip;
	public Transform btnBack;
	private int[] Bonus  ={400, 600, 700, 800, 1000, 1100, 1200, 1300, 1400, 1500, 1500, 1500, 1600, 1600, 2500,
							1700, 1800, 1900, 2000, 2200, 2400, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3600, 5000,
							3800, 4000, 4000, 4200, 4500, 4500, 4600, 4600, 4800, 5000, 5000, 5200, 5200, 5500, 8000,
							5500, 5800, 5800, 6000, 6000, 6200, 6500, 6500, 6800, 7000, 7000, 7200, 7200, 7500, 12000,
							7500, 7800, 7800, 8000, 8000, 8200, 8500, 8500, 8800, 9000, 9200, 9200, 9500, 9500, 18000,
							10000, 10000, 10500, 10500, 11000, 11500, 12000, 12000, 12500, 13000, 13500, 14000, 14500, 15000, 30000 };
	// Use this for initialization
	void Start () {
		//khi win 
		if(GameManager.Tutorial==1)
		{
			GameObject tutorialEvaluation  = Instantiate(Resources.Load("Tutorial"),btnBack.position,Quaternion.identity) as GameObject;
			tutorialEvaluation.GetComponent<Tutorial>().SystemWin = gameObject;
		}
		for(int i=0;i<StarsAll.Length;i++)
		{
			if(i<sts)
			{
				StarsAll[i].SetActive(true);
				StarsAll[i].transform.DOScale(1f,0.75f).SetEase(Ease.OutBack);
			}
			else
			{
				StarsAll[i].SetActive(false);
			}
		}

		// A value of -1 marks a first clear. The increment below moves it off -1, so later wins of
		// the same stage take the reduced else branch.
		if(GameManager.BonusStage[crrStage]==-1)
		{
			_bnsCoin = Bonus[crrStage];
			_bnsGem = 10;
			if(crrStage==4||crrStage==9||crrStage==19||crrStage==24||crrStage==34||crrStage==39
			   ||crrStage==49||crrStage==54||crrStage==64||crrStage==69||crrStage==79||crrStage==84)
			{
				// Listed stages pay double on a first clear: stage 4 turns Bonus[4] of 1000 into
				// 2000.
				_bnsCoin = _bnsCoin*2;
			}
			if(crrStage==14 || crrStage ==29 || crrStage ==44 || crrStage==59||crrStage==74||crrStage==89)
			{
				// Gems scale on every fifteenth stage: stage 29 gives j = 2, so 10 + 20 = 30 gems.
				int j = (crrStage+1)/15;
				_bnsGem = 10 + 10*j;
			}
			GameManager.BonusStage[crrStage]++;

		}
		else
		{
			// Replays pay a quarter of the table coin. Gems come only on fifteenth stages, for
			// example stage 14 gives (5+5)/3 = 3; on any other stage _bnsGem stays 0.
			_bnsCoin = Bonus[crrStage]/4;
			if(crrStage==14 || crrStage ==29 || crrStage ==44 || crrStage==59||crrStage==74||crrStage==89)
			{
				int j = (crrStage+1)/15;
				_bnsGem = (5+5*j)/3;
			}
		}
		textMeshBonusCoin.text = "+ "+_bnsCoin.ToString();
		textMeshBonusCoin.Commit();

		textMeshBonusGem.text = "+ "+_bnsGem.ToString();
		textMeshBonusGem.Commit();

		GameManager.totalCoin += _bnsCoin;
		GameManager.totalGem +=_bnsGem;
		if(GameManager.isVip==true)
		{
			textMeshBonusCoinVip.gameObject.SetActive(true);
			// Half the coin bonus, rounded down by integer division, is added on top of the amount
			// already credited above.
			_bnsCoinVIP = _bnsCoin/2;
			GameManager.totalCoin +=_bnsCoinVIP;
			textMeshBonusCoinVip.text = "(+ "+_bnsCoinVIP+" )";
			textMeshBonusCoinVip.Commit();
		}
		Social.ReportScore(GameManager.countEnemy,"YOUR_LEADERBOARD_ID", (bool success) => {
			
		});
	}



	//Quay vấn Selectmap
	public void OnclickBack()
	{
		if(GameManager.Tutorial == 1)
		{
			SceneManager.LoadScene ("Shop");
		}
		else
		{
			SceneManager.LoadScene ("SelectMap");
		}
	}
}
