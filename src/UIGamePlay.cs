/*
 * Runs a gameplay scene. Awake requests an interstitial, picks the music and subscribes to the
 * rating callback. Start builds a random background, the houses and towers, the skill icons and
 * the counters, registers the player and house in GameManager.AllUnit, and spawns the tutorial
 * hand when Tutorial is 0. WinStage and LoseStage exclude each other through checkWin and
 * checkLose; each spawns its result screen, and a win also records progress. Tutorial calls the
 * methods whose names end in "tutorial" to move its hand along.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UIGamePlay : MonoBehaviour {
	public GameObject spriteSkill1;
	public GameObject spriteSkill2;
	public GameObject Player;
	public GameObject _systemJoytick;
	private GameObject MyHouse;
	private GameObject _Notired;
	private GameObject tuto;
	public GameObject Pause;

	public Transform btnAtk;
	public Transform btnGun;
	public Transform btnSkill1;
	public Transform btnUnit1;

	public tk2dSprite spriteIconsuper;

	public tk2dSprite spriteSky;
	public tk2dTextMesh [] textMeshCount;
	public tk2dTextMesh textMeshLevel;
	public tk2dTextMesh textMeshCoin;
	public tk2dTextMesh textMeshGem;
	public Transform point;
	public Transform posInstanceBG;
	private string [] nameSpriteSkill1 = { "icon_skill1_p1","icon_skill1_p2","icon_skill1_p3"};
	private string [] nameSpriteSkill2 = { "icon_skill2_p1","icon_skill2_p2","icon_skill2_p3"};
	private string [] nameIcon = { "icon_superman1","icon_superman2","icon_superman3"};
	private string [] nameSky = {"sky1","sky2","sky3","sky4","sky4"};
	private string [] namebg = {"Map1","Map2","Map3","Map4","Map5"};
	private bool checkWin;
	private bool checkLose;
	private int currentStage;
	public int Stars;
	private int numberBG;
	public AudioSource AudioSelectMap;
	public AudioClip[] AudioclipALl;

	void Awake()
	{
		AdsVideoController.RequestInterstitial();
		if(GameManager.key_sound==1)
		{
			AudioSelectMap.mute =false;
			// An integer Random.Range excludes its upper bound, so only AudioclipALl[0] or
			// AudioclipALl[1] is picked.
			int i = Random.Range(0,2);
			AudioSelectMap.clip = AudioclipALl[i];
			AudioSelectMap.Play();
		}
		else
		{
			AudioSelectMap.mute =true;
		}

		UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
	}

	void OnDestroy()
	{
		// This pairs with the subscription in Awake, so the shared UniRate.Instance keeps no
		// handler from this destroyed object.
		UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
	}
	
	void OnUserAttemptToRate()
	{
		GameManager.rate = 1;
	}

	void Start () {
		Time.timeScale =1;
		// AllUnit is cleared before MyHouse and Player are added, so entries from an earlier scene
		// are dropped.
		GameManager.AllUnit.Clear();
		InstaceBackground();
		checkSkill();
		// currentStage is captured before WinStage advances GameManager.stage, so rewards and
		// stars go to the stage being played.
		currentStage = GameManager.stage;
		LoadResourceHouse();
		checktextSpecialItem();
		GameManager.AllUnit.Add(Player);
		textMeshLevel.text = GameManager.levelCharacter[GameManager.idPlayer]+"";
		textMeshLevel.Commit();
		textMeshGem.text = GameManager.totalGem.ToString();
		textMeshGem.Commit();
		_Notired = Player.GetComponent<Player>().NotiRed;
		// Hướng dẫn tutorial
		if(GameManager.Tutorial==0)
		{
			Pause.SetActive(false);
			tuto  = Instantiate(Resources.Load("Tutorial"),btnAtk.position,Quaternion.identity) as GameObject;
			tuto.transform.parent = btnAtk;
			tuto.transform.localPosition = Vector3.zero;
			tuto.GetComponent<Tutorial>().UIGamePlayController = gameObject;
		}
		if(GameManager.key_stage>3)
		{
			StartCoroutine(InstanceBaby());
		}
	}

	// CHạy sự kiện xuất hiện em bé trên màn hình
	IEnumerator InstanceBaby()
	{
		
		// The integer Range gives a whole-second wait of 15 to 59, after which one Baby spawns to
		// the left of and above the background; this runs only when key_stage is above 3.
		yield return new WaitForSeconds(Random.Range(15,60));
		Instantiate(Resources.Load("UIGamePlay/Baby"),posInstanceBG.position+new Vector3(-2.0f,1.0f,0.0f),Quaternion.identity);
	}
	//chạy background
	void InstaceBackground()
	{
		// Range(0,5) picks a value from 0 to 4 that indexes both namebg and nameSky; indices 3 and
		// 4 share sky4.
		numberBG= Random.Range(0,5);
		GameObject bg = Instantiate(Resources.Load("UIGamePlay/"+namebg[numberBG]),posInstanceBG.position,Quaternion.identity) as GameObject;
		bg.transform.parent = posInstanceBG;
		bg.transform.localPosition = Vector3.zero;
		spriteSky.SetSprite(nameSky[numberBG]);
	}
	void Update()
	{
		// cập nhật thông số
		textMeshCoin.text = GameManager.totalCoin.ToString();
		// The coin text is refreshed every frame, so any change to totalCoin shows at once.
		textMeshCoin.Commit();
	}
	// kiểm tra số lượng item
	public void checktextSpecialItem()
	{
		for(int i =0;i<textMeshCount.Length;i++)
		{
			textMeshCount[i].text = GameManager.numberItems[i].ToString();
			textMeshCount[i].Commit();
		}
	}

	// instance load nhà
	void LoadResourceHouse()
	{
		MyHouse = Instantiate(Resources.Load("Tower/MyHouse"),new Vector3(-4.5f,-1.8f,0.0f),Quaternion.identity) as GameObject;
		GameManager.AllUnit.Add(MyHouse);
		Instantiate(Resources.Load("Tower/MonsterHouse"),new Vector3(29f,-1.8f,0.0f),Quaternion.identity);
		// Tower 1 is raised to level 1 on stage 1, so the check below spawns it there.
		if(GameManager.stage==1 && GameManager.levelTower[1] ==0)
		{
			GameManager.levelTower[1] =1;
		}
		if(GameManager.levelTower[1]>=1)
		{
			Instantiate(Resources.Load("Tower/Tower1"),new Vector3(-1.0f,0.6f,0.0f),Quaternion.identity);
		}
		if(GameManager.levelTower[2]>=1)
		{
			Instantiate(Resources.Load("Tower/Tower2"),new Vector3(2.0f,0.6f,0.0f),Quaternion.identity);
		}
		// Tower3 spawns near the MonsterHouse from stage 5 on, except on the listed stages, which
		// are the same ones SystemWin pays double coin for.
		if(currentStage >=5&&
		   currentStage!=4&&currentStage!=9&&currentStage!=19&&currentStage!=24&&currentStage!=34&&currentStage!=39
		   &&currentStage!=49&&currentStage!=54&&currentStage!=64&&currentStage!=69&&currentStage!=79&&currentStage!=84)
		{
			Instantiate(Resources.Load("Tower/Tower3"),new Vector3(26f,0.6f,0.0f),Quaternion.identity);
		}
	}
	// Kiểm tra skill mà mình múa 
	void checkSkill()
	{
		// lấy đc id của skill 
		spriteSkill1.GetComponent<tk2dSprite>().SetSprite(nameSpriteSkill1[GameManager.idPlayer]);
		// idPlayer indexes the three-entry name arrays, so it must be 0 to 2.
		spriteSkill2.GetComponent<tk2dSprite>().SetSprite(nameSpriteSkill2[GameManager.idPlayer]);
		spriteIconsuper.SetSprite (nameIcon [GameManager.idPlayer]);
	}

	// cLÍCK pause
	void OnclickPause()
	{
		AudioController.Instance.SoundbuttonAll();
		var obj = (GameObject)Instantiate (Resources.Load ("UIGamePlay/systemPause"), point.position,Quaternion.identity);
		obj.GetComponent<SystemPause> ().uiGamePlay = gameObject;
		obj.transform.parent = point.transform;
		obj.transform.localPosition = Vector3.zero;
		_systemJoytick.SetActive(false);
		// A time scale of 0 freezes scaled time, which also stalls WaitForSeconds coroutines such
		// as InstanceBaby; Start sets it back to 1.
		Time.timeScale =0;
	}


	// khi win game
	public void WinStage()
	{
		// Kiểm tra thắng hoặc thua
		if(checkLose==false&&checkWin==false)
		{
			// checkWin is set first, so a second WinStage call or a later LoseStage call does
			// nothing.
			checkWin = true;
			_Notired.SetActive(false);
			AudioSelectMap.mute=true;
			AudioController.Instance.SoundWin();
			_systemJoytick.SetActive(false);
			var obj = (GameObject)Instantiate(Resources.Load("UIGamePlay/systemWin"),point.position,Quaternion.identity);
			obj.GetComponent<SystemWin>().crrStage = currentStage;
			obj.transform.parent = point.transform;
			obj.transform.localPosition = Vector3.zero;
			MyHouse.GetComponent<MyHouse>().check();
			for(int i=8;i<11;i++)
			{
				GameManager.progressMision[i]=GameManager.progressMision[i]+1;
			}
			// Stage is capped at 89, the last; key_stage records the highest stage reached.
			if(GameManager.stage <89)
			{
				GameManager.stage = GameManager.stage + 1;
			}
			if(GameManager.stage > GameManager.key_stage)
			{
				GameManager.key_stage = GameManager.stage;
			}
			// This is set after Instantiate but before the screen's Start runs, and that Start
			// reads sts to show its stars.
			obj.GetComponent<SystemWin>().sts = Stars;
			// Each case only raises the saved stars, so replaying with fewer never lowers the
			// best. A Stars value outside 1 to 3 records nothing.
			switch(Stars)
			{
			case 1 :
				if(GameManager.star[currentStage]<1)
				{
					GameManager.star[currentStage] = 1;
				}
				break;
			case 2:
				if(GameManager.star[currentStage]<2)
				{
					GameManager.star[currentStage] = 2;
				}
				break;
			case 3:
				if(GameManager.star[currentStage]<3)
				{
					GameManager.star[currentStage] = 3;
				}
				break;
			}
			// countAds is tested before its increment. At a count of 10, an unrated player with
			// stage at least 2 gets the rate prompt. At 12, with key_stage above 4 and no VIP, a
			// full ad shows instead.
			if(GameManager.countAds%5==0&&GameManager.stage>=2&&GameManager.rate==0)
			{
				UniRate.Instance.PromptIfNetworkAvailable();
			}
			else if(GameManager.key_stage>4&&GameManager.countAds%2==0&&GameManager.isVip ==false)
			{
				AdsVideoController.ShowAdFull();
			}
			GameManager.countAds++;


		}

	}

	/// <summary>
	/// Handles a loss the way WinStage handles a win: the same guard pair, a result screen and the
	/// full-ad rule, but no rate prompt and no progress or star changes.
	/// </summary>
	public void LoseStage()
	{
		// Kiểm tra thắng hoặc thua
		if(checkWin==false&&checkLose==false)
		{
			checkLose = true;
			_Notired.SetActive(false);
			AudioSelectMap.mute=true;
			AudioController.Instance.SoundLose();
			_systemJoytick.SetActive(false);
			var obj = (GameObject)Instantiate(Resources.Load("UIGamePlay/systemLose"),point.position,Quaternion.identity);
			obj.GetComponent<SystemLose>().CrrStage = currentStage;
			obj.transform.parent = point.transform;
			obj.transform.localPosition = Vector3.zero;
//			Show Ads full
			if(GameManager.key_stage>4&&GameManager.countAds%2==0&&GameManager.isVip==false)
			{
				AdsVideoController.ShowAdFull();
			}
			GameManager.countAds++;
		}
	}

	/// <summary>
	/// Each tutorial step performs the real button action, then reparents the hand to the next
	/// button, in the order attack, gun, skill, unit.
	/// </summary>
	public void OnclickAtktutorial()
	{
		Player.GetComponent<Player>().OnclickAttack();
		tuto.transform.parent = btnGun;
		tuto.transform.localPosition = Vector3.zero;
	}
	public void OnclickGuntutorial()
	{
		Player.GetComponent<Player>().OnclickGun();
		tuto.transform.parent = btnSkill1;
		tuto.transform.localPosition = Vector3.zero;
	}
	public void OnclickSkilltutorial()
	{
		Player.GetComponent<Player>().OnclickSkill1();
		tuto.transform.parent = btnUnit1;
		tuto.transform.localPosition = Vector3.zero;
	}
	public void OnclickUnit1tutorial()
	{
		btnUnit1.GetComponent<UnitCard>().OnclickCard();
		// The null check is needed because tuto is set only when Start spawned the hand.
		if(tuto!=null)
			Destroy(tuto);
	}
}
