/*
 * A hero shop panel that shows the selected hero's stats and level and lets the player buy,
 * upgrade or pick that hero. Progress lives in GameManager.levelCharacter, where 0 means not owned
 * and 20 is the cap. Start and hero-button clicks set idBtn and load that hero's animation. Each
 * purchase changes GameManager and then calls SetInfoPlayer, which rebuilds the whole panel from
 * that state. The tutorial pointer created on opening is later moved to the close button and
 * destroyed when the panel closes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CharacterShopController : MonoBehaviour {

	string[]nameSpriteSkill1={"icon_skill1_p1","icon_skill1_p2","icon_skill1_p3"};
	string[]nameSpriteSkill2={"icon_skill2_p1","icon_skill2_p2","icon_skill2_p3"};
	public tk2dSprite spriteSkill1;
	public tk2dSprite spriteSkill2;
	public tk2dSprite spriteCoin;
	public tk2dClippedSprite[]clipInfo;
	public GameObject playerchild;
	public GameObject btnUpgrade;
	public GameObject btnPick;
	public GameObject board;
	public GameObject Arrow;
	public GameObject textMeshLv;
	public GameObject ImageSelect;
	public GameObject[] allCharacText;
	public GameObject[] allbtn;
	public GameObject[] InfoIncrease;
	public GameObject itemSuccess;
	public GameObject shopController;
	private GameObject tuto;
	public Transform pointInstanceItem;
	public  Transform btnClose;
	public tk2dTextMesh[] textMeshInfoCurrent;
	public tk2dTextMesh[] textMeshInfoIncrease;
	public tk2dTextMesh[] textMeshallCharac;
	public tk2dTextMesh[] textMeshnameHero;
	public tk2dTextMesh textMeshLevel;
	public tk2dTextMesh textMeshLevelNext;
	public tk2dTextMesh textMeshPrice;
	public tk2dTextMesh textMeshUpgrade;
	int idBtn;
	/// <summary>
	/// Cost per hero (row) indexed by the hero's current level. Index 0 is the gem price to buy, 1
	/// to 9 are coin prices, and 10 to 19 are gem prices. For example, hero 0 at level 1 pays 3700
	/// coins to reach level 2, and at level 10 pays 50 gems.
	/// </summary>
	int[][] price = new int [][] {new int[]{0,3700,4500,6050,8250,10500,12000,14000,16500,18500,50,60,70,80,90,100,110,120,130,140},
								new int[]{500,7000,8400,11000,15000,19000,23000,27000,32000,35000,90,110,130,150,170,190,210,230,250,270},
								new int[]{1000,12000,14000,19500,27500,35000,42500,49500,57000,60500,170,200,240,270,310,340,370,410,440,480}};
	/// <summary>
	/// Base values of the three stats at level 1, one row per hero. Column i also selects the icon
	/// in InfoSuccess.
	/// </summary>
	int[][] infoPlayer = new int[][]{
								new int[]{583,247,55},
								new int[]{2310,1485,220},
								new int[]{3465,2475,330}							
	};
	/// <summary>
	/// Stat values shown at level 20, and the divisor that sets how full each stat bar is drawn.
	/// </summary>
	int[][] maxinfoPlayer=new int[][]{
								new int[]{6226,2671,577},
								new int[]{12342,5330,888},
								new int[]{18722,10688,1186}
	};
	/// <summary>
	/// Gain per level, so the stat at level L is base + (L-1) * gain. For example, hero 0's first
	/// stat at level 5 is 583 + 4*297 = 1771.
	/// </summary>
	int[][] IncreaseinfoPlayer = new int[][]{
								new int[]{297,127,28},
								new int[]{528,202,35},
								new int[]{803,432,45}
								};
	/// <summary>
	/// Shows the currently picked hero first, so the panel opens on GameManager.idPlayer.
	/// </summary>
	void Start () {
		//Set scale board
		board.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		// Grows the board from a tenth of its size over half a second; the tutorial pointer
		// appears only after the animation ends.
		board.transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.Linear).OnComplete (SetTutorial);
		idBtn = GameManager.idPlayer;
		playerchild.GetComponent<CharacterAnimController> ().idPlayer = idBtn;
		switch (idBtn) {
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
		SetInfoPlayer ();
	}
	//Set Tuto
	void SetTutorial(){
		if (GameManager.Tutorial == 1) {
			tuto=Instantiate (Resources.Load ("Tutorial"))as GameObject;
			tuto.transform.position=btnUpgrade.transform.position;
			tuto.GetComponent<Tutorial>().CharacterController=gameObject;
		}

	}
	/// <summary>
	/// Price is read at the current level before the increment, so a level-0 hero pays price[id][0]
	/// in gems to become level 1.
	/// </summary>
	public void OnclickUgrade(){
		AudioController.Instance.SoundbuttonAll ();
		if (GameManager.levelCharacter [idBtn] < 20) {
			// Level 0 (buying) and levels 10 to 19 charge gems; levels 1 to 9 charge coins.
			if(GameManager.levelCharacter [idBtn]==0 || GameManager.levelCharacter [idBtn] >= 10){
				if(GameManager.totalGem>=price[idBtn][GameManager.levelCharacter [idBtn]]){
					GameManager.totalGem-=price[idBtn][GameManager.levelCharacter [idBtn]];
					GameManager.levelCharacter[idBtn]+=1;
					SetInfoPlayer();
					// The stat popups play only for upgrades, not for the first purchase.
					if(GameManager.levelCharacter[idBtn]>1){
						StartCoroutine (EffSuccess ());
					}
				}else{
					// Not enough gems: the shop highlights the gem counter and nothing else
					// changes.
					shopController.GetComponent<ShopController>().ChangeColortextGem();
				}
			}else{
				if(GameManager.totalCoin>=price[idBtn][GameManager.levelCharacter [idBtn]]){
					GameManager.totalCoin-=price[idBtn][GameManager.levelCharacter [idBtn]];
					GameManager.levelCharacter[idBtn]+=1;
					SetInfoPlayer();
					if(GameManager.levelCharacter[idBtn]>1){
						StartCoroutine (EffSuccess ());
					}
				}else{
					shopController.GetComponent<ShopController>().ChangeColortextCoin();
				}
			}
			
		}
		// Mission progress is copied from all hero levels after every click, whether or not a
		// purchase happened.
		for (int i=0; i<GameManager.levelCharacter.Length; i++) {
			GameManager.progressMision[i]=GameManager.levelCharacter[i];
		}
		// At tutorial step 2 the pointer moves on to the close button.
		if(GameManager.Tutorial==2){
			tuto.transform.DOMove(btnClose.position,0.25f,false).SetEase(Ease.Linear);
		}
	}
	/// <summary>
	/// Rebuilds the panel for idBtn in one of three modes: maxed (level 20 or more), not owned
	/// (level 0) or upgradable.
	/// </summary>
	void SetInfoPlayer(){
		spriteSkill1.SetSprite(nameSpriteSkill1[idBtn]);
		spriteSkill2.SetSprite(nameSpriteSkill2[idBtn]);
		textMeshLevel.text = "Lv." + GameManager.levelCharacter [idBtn];
		textMeshLevel.Commit ();
		SetLevelCharacter ();
		SetBtnPick ();
		CheckArrow ();
		// Moves the selection frame onto the chosen hero's button.
		ImageSelect.transform.parent = allbtn [idBtn].transform;
		ImageSelect.transform.localPosition = Vector3.zero;
		ImageSelect.transform.localScale = Vector3.one;
		// Disables only the chosen hero's button collider, so it can't be clicked again while
		// selected.
		for(int i=0;i<3;i++){
			if(i==idBtn){
				allbtn[i].GetComponent<Collider>().enabled=false;
			}else{
				allbtn[i].GetComponent<Collider>().enabled=true;
			}
		}
		// At the cap the bars are full, the "+" labels are hidden, and the upgrade button
		// disappears.
		if(GameManager.levelCharacter [idBtn]>=20){
			for(int i=0;i<3;i++){
				InfoIncrease[i].SetActive(false);
				textMeshInfoCurrent[i].text=maxinfoPlayer[idBtn][i]+"";
				textMeshInfoCurrent[i].Commit();
				clipInfo[i].ClipRect=new Rect(0,0,1,1);
			}
			btnUpgrade.SetActive(false);

		}else if(GameManager.levelCharacter [idBtn]==0){
			// An unowned hero is previewed at its level-1 stats and labelled Lv.1 with a BUY
			// button.
			textMeshLevel.text="Lv.1";
			textMeshLevel.Commit();
			textMeshUpgrade.text="BUY";
			textMeshUpgrade.Commit();
			//info current 
			for(int i=0;i<3;i++){
				textMeshInfoIncrease[i].gameObject.SetActive(false);
				//set info player
				textMeshInfoCurrent[i].text=infoPlayer[idBtn][i]+"";
				textMeshInfoCurrent[i].Commit();
				// Clip x of -1 + value/max leaves value/max of each bar visible. For example,
				// 583/6226 gives about 0.094.
				clipInfo[i].ClipRect=new Rect(-1+(float)infoPlayer[idBtn][i]/maxinfoPlayer[idBtn][i],0,1,1);
			}
			//ccheck buton
			btnUpgrade.SetActive(true);
			textMeshPrice.text=price[idBtn][0]+"";
			textMeshPrice.Commit();
			spriteCoin.SetSprite("diamon");

		}else {
			textMeshUpgrade.text="Upgrade";
			textMeshUpgrade.Commit();
			//Set info player
			for(int i=0;i<3;i++){
				//info current 
				InfoIncrease[i].SetActive(true);
				textMeshInfoIncrease[i].gameObject.SetActive(true);
				textMeshInfoCurrent[i].text=(infoPlayer[idBtn][i]+(GameManager.levelCharacter [idBtn]-1)*IncreaseinfoPlayer[idBtn][i])+"";
				textMeshInfoCurrent[i].Commit();
				//set next info
				textMeshInfoIncrease[i].text="+ "+IncreaseinfoPlayer[idBtn][i].ToString();
				textMeshInfoIncrease[i].Commit();
				//clip info player
				clipInfo[i].ClipRect=new Rect(-1+(float)(infoPlayer[idBtn][i]+(GameManager.levelCharacter [idBtn]-1)*IncreaseinfoPlayer[idBtn][i])/maxinfoPlayer[idBtn][i],0,1,1);

			}
			btnUpgrade.SetActive(true);
			//check sprite coin
			if(GameManager.levelCharacter [idBtn]>=10){
				spriteCoin.SetSprite("diamon");
			}else{
				spriteCoin.SetSprite("coin");
			}
			textMeshPrice.text=price[idBtn][GameManager.levelCharacter[idBtn]]+"";
			textMeshPrice.Commit();		
		}
	}
	//check arrow
	void CheckArrow(){
		// With no next level to show, the arrow is hidden and the level text is centred; otherwise
		// it moves left to make room for the next level.
		if (GameManager.levelCharacter [idBtn] >= 20 || GameManager.levelCharacter[idBtn]==0) {
			Arrow.SetActive(false);
			textMeshLv.transform.localPosition=new Vector3(0,0,0);
		} else {
			Arrow.SetActive(true);
			textMeshLv.transform.localPosition=new Vector3(-0.55f,0,0);
			textMeshLevelNext.text=(GameManager.levelCharacter [idBtn]+1)+"";
			textMeshLevelNext.Commit();
		}
	}
	/// <summary>
	/// Updates the level badges of all three heroes, hiding them for heroes not yet owned.
	/// </summary>
	void SetLevelCharacter(){
		for (int i=0; i<3; i++) {
			if(GameManager.levelCharacter[i]>=1){
				allCharacText[i].SetActive(true);
				textMeshallCharac[i].text=GameManager.levelCharacter[i]+"";
				textMeshallCharac[i].Commit();
			}else{
				allCharacText[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Spawns one popup per stat, 0.1 s apart, each showing that hero's per-level gain.
	/// </summary>
	IEnumerator EffSuccess(){
		AudioController.Instance.SoundUpgradeSuccess ();
		// The upgraded hero, kept in case another is selected before the three effects spawn.
		int id = idBtn;
		GameObject it;
		for (int i=0; i<3; i++) {
			yield return new WaitForSeconds(0.1f);
			it=Instantiate (
				itemSuccess, 
				pointInstanceItem.position + new Vector3 (0, 0.5f, 0), 
				Quaternion.identity)as GameObject;
			it.GetComponent<InfoSuccess> ().type = i;
			it.GetComponent<InfoSuccess>().increase=IncreaseinfoPlayer [id] [i];
		}
	}
	/// <summary>
	/// The pick button shows only for an owned hero that isn't already the active one.
	/// </summary>
	void SetBtnPick(){
		if (GameManager.levelCharacter [idBtn] >= 1) {
			if(idBtn!=GameManager.idPlayer){
				btnPick.SetActive(true);
			}else{
				btnPick.SetActive(false);
			}
		} else {
			btnPick.SetActive(false);
		}
	}
	/// <summary>
	/// Shrinks the board and destroys the panel when the tween ends.
	/// </summary>
	public void OnclickClose(){
		AudioController.Instance.SoundbuttonAll ();
		board.transform.DOScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.25f).SetEase (Ease.Linear).OnComplete (Delete);
		// At tutorial step 2, closing hands the tutorial over to the shop's weapon step and
		// removes the pointer.
		if(GameManager.Tutorial==2){
			shopController.GetComponent<ShopController>().TutorialWeapon();
			if(tuto!=null){
				Destroy(tuto);
			}
		}
	}
	void Delete(){
		Destroy (gameObject);
	}
	/// <summary>
	/// After GameManager.idPlayer is set, SetBtnPick hides the pick button because the hero is now
	/// active.
	/// </summary>
	void OnclickPickHero(){
		AudioController.Instance.SoundbuttonAll ();
		GameManager.idPlayer = idBtn;
		shopController.GetComponent<ShopController> ().LoadCharacterShop ();
		SetBtnPick ();
	}
	void OnclickbtnCharac(tk2dUIItem uiitem){
		AudioController.Instance.SoundbuttonAll ();
		// The hero index comes from the IndexController on the clicked button.
		idBtn = uiitem.gameObject.GetComponent<IndexController> ().index;
		playerchild.GetComponent<CharacterAnimController> ().idPlayer = idBtn;
		switch (idBtn) {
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
		SetInfoPlayer ();
	}
	private Spine.Unity.SkeletonDataAsset SDAWeapon;
}
