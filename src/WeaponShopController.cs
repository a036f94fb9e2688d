/*
 * Drives a weapon shop panel for the current character, with twelve weapons: indices 0–5 are
 * swords and 6–11 are guns, and each weapon's level is stored in GameManager.levelWeapon. Start
 * scales the board in, reads the equipped sword and the character from GameManager, and shows the
 * preview. The button handlers change idbtnWeapon, reload the preview sprite through
 * CharacterAnimController, and call SetInfoWeapon, which redraws the level, attack, price,
 * selection frame and pick button from the shared level array. Upgrading costs gems at level 0 and
 * from level 5 up, costs coins at levels 1–4, and stops at level 10.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

public class WeaponShopController : MonoBehaviour {
    /// <summary>
    /// Tab pairs indexed 0 for swords and 1 for guns; OnclickBtnOff activates the pair matching the
    /// pressed tab.
    /// </summary>
    public GameObject[] SwordAndGun;
    public GameObject[] btnOn;
    public GameObject[] btnOFF;
    public GameObject btnUpgrade;
    public GameObject playerchild;
    public GameObject Arrow;
    public GameObject textMeshLv;
    public GameObject ImageSelect;
    public GameObject board;
    /// <summary>
    /// One button per weapon index 0–11; SetInfoWeapon moves ImageSelect under the selected one and
    /// disables its collider so it can't be pressed again.
    /// </summary>
    public GameObject[] allbtn;
    /// <summary>
    /// Per-weapon objects: iconBuy shows while the level is 0, and allCharacText, which shows the
    /// level number, shows from level 1.
    /// </summary>
    public GameObject[] iconBuy;
    public GameObject[] allCharacText;
    public GameObject itemSuccess;
    public GameObject btnPick;
    public GameObject shopController;
    public Transform pointInstance;
    public Transform btnClose;
    private SkeletonDataAsset SDAWeapon;
    public tk2dSprite spriteCoinAndGem;
    public tk2dClippedSprite clipInfoWeapon;
    public tk2dTextMesh textMeshLevel;
    public tk2dTextMesh textMeshLevelNext;
    public tk2dTextMesh textMeshPrice;
    public tk2dTextMesh textMeshAttack;
    public tk2dTextMesh textMeshInfoIncrease;
    public tk2dTextMesh[] textMeshallWeapon;
    public tk2dTextMesh[] textMeshNameallWeapon;
    public tk2dTextMesh textMeshUpgrade;
    /// <summary>
    /// The selected weapon, in the 0–11 range shared by all per-weapon arrays; guns are 6–11 here
    /// but 0–5 in GameManager.idGun and in LoadCharacterWeapon calls, hence the -6 conversions.
    /// </summary>
    private int idbtnWeapon;
    /// <summary>
    /// Character index that picks the folder in namefolderSword and namefolderGun, so it must be
    /// 0–2.
    /// </summary>
    private int idPlayer;
    /// <summary>
    /// Names by weapon index; Start writes entry i into textMeshNameallWeapon[i], so that array can
    /// hold at most twelve labels.
    /// </summary>
    private string[] nameAllWeapon = new string[] { "Stinger", "Frozen", "Firesoul", "Storm", "Convergence", "Godslayer", "Cosmos", "Shark", "Tremor", "Fury", "Tiger", "Peacekeeper" };
    private string[] namefolderSword = new string[] { "Charac1Sword/", "Charac2Sword/", "Charac3Sword/" };
    private string[] namefolderGun = new string[] { "Charac1Gun/", "Charac2Gun/", "Charac3Gun/" };
    /// <summary>
    /// Base attack at level 1, with IncreaseWeapon added for each further level; Stinger (index 0)
    /// at level 3 shows 55 + 2*132 = 319.
    /// </summary>
    private int[] attackWeapon = new int[] { 55, 990, 1980, 3850, 7480, 11000, 49, 891, 1782, 3465, 6732, 8800 };
    /// <summary>
    /// Shown in place of the formula at level 10 and used as the bar's full length; for index 0, 55
    /// + 9*132 = 1243, which matches this entry.
    /// </summary>
    private int[] maxAttackWeapon = new int[] { 1243, 2376, 3960, 7810, 12430, 30800, 1118, 2138, 3564, 7029, 11187, 24640 };
    private int[] IncreaseWeapon = new int[] { 132, 138, 220, 440, 550, 2200, 119, 138, 198, 396, 495, 1760 };
    /// <summary>
    /// One row per weapon and one column per current level; entry [w][level] is the cost of going
    /// from that level to the next. Column 0 and columns 5–9 are paid in gems, and columns 1–4 in
    /// coins.
    /// </summary>
    private int[][] price = new int[][] {
        new int[]{0,3500,5700,10000,14000,36,54,78,96,110,128},
        new int[]{220,4100,6800,12000,18000,42,66,90,110,130,150},
        new int[]{300,7900,16000,24000,36000,84,120,160,210,250,300},
        new int[]{500,13000,24000,40000,58000,120,210,280,360,430,500},
        new int[]{800,15000,26000,50000,70000,180,270,360,450,540,630},
        new int[]{1600,19000,32000,58000,85000,180,320,430,540,640,750},
        new int[]{0,2900,4800,8400,12000,30,45,65,80,95,115},
        new int[]{200,4100,6800,11000,16000,42,66,90,110,130,150},
        new int[]{280,7900,12000,20000,30000,84,120,160,210,250,300},
        new int[]{400,13000,20000,36000,52000,120,210,280,360,430,500},
        new int[]{750,15000,24000,48000,68000,180,270,360,450,540,630},
        new int[]{1500,18000,30000,54000,80000,180,320,430,540,640,750},
    };
    /// <summary>
    /// Tutorial marker created in SetTutorial when Tutorial is 2; otherwise it stays null.
    /// </summary>
    GameObject tuto;

    // Use this for initialization
    void Start () {
        // The board starts at a tenth of its size and grows to full size over 0.5 s; the tutorial
        // marker is placed only once that tween completes.
        board.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
        board.transform.DOScale(Vector3.one,0.5f).SetEase(Ease.Linear).OnComplete(SetTutorial);
        // Opens on the equipped sword, an index in 0–5 that is valid directly as idbtnWeapon.
        idbtnWeapon = GameManager.idSword;
        idPlayer = GameManager.idPlayer;
        for (int i = 0; i < textMeshNameallWeapon.Length; i++)
        {
            textMeshNameallWeapon[i].text = nameAllWeapon[i];
            textMeshNameallWeapon[i].Commit();
        }
        // Sets the character on the preview, then loads its sprite from that character's sword
        // folder.
        playerchild.GetComponent<CharacterAnimController>().idPlayer = idPlayer;
        playerchild.GetComponent<CharacterAnimController>().LoadCharacterWeapon(namefolderSword[idPlayer],idbtnWeapon);
        SetInfoWeapon();
    }
    void SetTutorial(){
        if(GameManager.Tutorial == 2){
            // Loads the Tutorial prefab from Resources, places it on the upgrade button and hands
            // it this object as WeaponController.
            tuto = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tuto.transform.position = btnUpgrade.transform.position;
            tuto.GetComponent<Tutorial>().WeaponController = this.gameObject;
        }
    }

    public void OnclickClose(){
        AudioController.Instance.SoundbuttonAll();
        // Shrinks the board over 0.25 s; then Delete destroys the whole panel.
        board.transform.DOScale(new Vector3(0.1f,0.1f,0.1f),0.25f).SetEase(Ease.Linear).OnComplete(Delete);
        // In tutorial step 3, the shop is told to go on to its unit step and the marker is
        // removed.
        if(GameManager.Tutorial == 3){
            shopController.GetComponent<ShopController>().TutorialUnit();
            if(tuto != null){
                Destroy(tuto);
            }
        }
    }
    void Delete(){
        Destroy(this.gameObject);
    }

    void OnclickBtnOff(tk2dUIItem uiitem){
        AudioController.Instance.SoundbuttonAll();
        // The index here is the tab: 0 selects swords and 1 selects guns. Any other value skips
        // the switch but still turns every tab off in the loop below.
        int index = uiitem.gameObject.GetComponent<IndexController>().index;
        switch(index){
            case 0:
                playerchild.GetComponent<CharacterAnimController>().idPlayer = idPlayer;
                playerchild.GetComponent<CharacterAnimController>().isGun= false;
                playerchild.GetComponent<CharacterAnimController>().LoadCharacterWeapon(namefolderSword[idPlayer], 0);
                idbtnWeapon = 0;
                SetInfoWeapon();
                break;
             case 1:
                playerchild.GetComponent<CharacterAnimController>().idPlayer = idPlayer;
                playerchild.GetComponent<CharacterAnimController>().isGun= true;
                playerchild.GetComponent<CharacterAnimController>().LoadCharacterWeapon(namefolderGun[idPlayer], 0);
                // Switching to guns selects index 6, the first gun, while the preview loads gun 0
                // from the gun folder.
                idbtnWeapon = 6;
                SetInfoWeapon();
                break;
        }
        for(int i=0;i<2;i++){
            if(i == index){
                SwordAndGun[i].SetActive(true);
                btnOn[i].SetActive(true);
                btnOFF[i].SetActive(false);
            }else{
                SwordAndGun[i].SetActive(false);
                btnOn[i].SetActive(false);
                btnOFF[i].SetActive(true);
            }
        }
    }

    void OnclickWeaponSword (tk2dUIItem uiitem){
        AudioController.Instance.SoundbuttonAll();
        // Sword buttons carry indices 0–5, used both as idbtnWeapon and as the sprite index.
        idbtnWeapon = uiitem.gameObject.GetComponent<IndexController>().index;
        playerchild.GetComponent<CharacterAnimController>().isGun= false;
        playerchild.GetComponent<CharacterAnimController>().LoadCharacterWeapon(namefolderSword[idPlayer],idbtnWeapon);
        SetInfoWeapon();
    }

    void OnclickWeaponGun (tk2dUIItem uiitem){
        AudioController.Instance.SoundbuttonAll();
        // Gun buttons carry indices 6–11, and the sprite loader gets index - 6, so 8 loads gun 2.
        idbtnWeapon = uiitem.gameObject.GetComponent<IndexController>().index;
        playerchild.GetComponent<CharacterAnimController>().isGun = true;
        playerchild.GetComponent<CharacterAnimController>().LoadCharacterWeapon(namefolderGun[idPlayer],idbtnWeapon-6);
        SetInfoWeapon();
    }

    public void OnclickUpgradeWeapon(){
        AudioController.Instance.SoundbuttonAll();
        // Level 10 is the cap; at 10 nothing is bought.
        if(GameManager.levelWeapon[idbtnWeapon] < 10){
        // Buying from level 0 and upgrading from levels 5–9 cost gems: Stinger at level 5 costs
        // price[0][5] = 36 gems. Levels 1–4 cost coins: Stinger from level 1 to 2 costs 3500
        // coins.
        if(GameManager.levelWeapon[idbtnWeapon] == 0 || GameManager.levelWeapon[idbtnWeapon] >= 5){
            if(GameManager.totalGem >= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]]){
                GameManager.totalGem -= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]];
                GameManager.levelWeapon[idbtnWeapon] += 1;
                SetInfoWeapon();
                // The effect plays only on upgrades; the first purchase takes the level from 0 to
                // 1 and shows none.
                if(GameManager.levelWeapon[idbtnWeapon] > 1){
                    EffSuccess();
                }
            }else{
                // Not enough gems, so the shop flags its gem counter instead.
                shopController.GetComponent<ShopController>().ChangeColortextGem();
            }
        }else{
            if(GameManager.totalCoin >= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]]){
                GameManager.totalCoin -= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]];
                GameManager.levelWeapon[idbtnWeapon] += 1;
                SetInfoWeapon();
                if(GameManager.levelWeapon[idbtnWeapon] > 1){
                    EffSuccess();
                }
            }else{
                shopController.GetComponent<ShopController>().ChangeColortextCoin();
            }
        }
    }
        // During tutorial step 3, the marker slides to the close button after any press of
        // upgrade.
        if(GameManager.Tutorial == 3){
            tuto.transform.DOMove(btnClose.position,0.25f).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Redraws every display tied to idbtnWeapon; call it after changing idbtnWeapon or a level, as
    /// every handler here does.
    /// </summary>
    void SetInfoWeapon(){
        textMeshLevel.text = "Lv."+GameManager.levelWeapon[idbtnWeapon];
        textMeshLevel.Commit();
        SetLevelWeapon();
        SetBtnPick();
        CheckArrow();

        // Moves the selection frame under the chosen weapon's button and resets its local
        // transform so it sits exactly on it.
        ImageSelect.transform.parent = allbtn[idbtnWeapon].transform;
        ImageSelect.transform.localPosition = Vector3.zero;
        ImageSelect.transform.localScale = Vector3.one;
        for(int i=0;i<allbtn.Length;i++){
            if(i == idbtnWeapon){
                allbtn[i].GetComponent<Collider>().enabled = false;
            }else{
                allbtn[i].GetComponent<Collider>().enabled = true;
            }
        }
        // Three display states: maxed (level 10 or more) shows max attack, a full bar and no
        // upgrade button; unbought (level 0) shows level-1 stats and a gem price; any other level
        // shows current attack, the per-level increase and the next price.
        if(GameManager.levelWeapon[idbtnWeapon] >= 10){
            textMeshInfoIncrease.gameObject.SetActive(false);
            textMeshAttack.text = maxAttackWeapon[idbtnWeapon].ToString();
            textMeshAttack.Commit();
            clipInfoWeapon.ClipRect = new Rect(0,0,1,1);
            btnUpgrade.SetActive(false);
        }else if(GameManager.levelWeapon[idbtnWeapon]==0){
            // An unbought weapon is labelled level 1, the level it gets when bought.
            textMeshLevel.text = "Lv.1";
            textMeshLevel.Commit();
            textMeshUpgrade.text = "BUY";
            textMeshUpgrade.Commit();
            textMeshInfoIncrease.gameObject.SetActive(false);
            // With level 0, this is just the base attack.
            textMeshAttack.text = (attackWeapon[idbtnWeapon]+(GameManager.levelWeapon[idbtnWeapon])*IncreaseWeapon[idbtnWeapon]).ToString();
            textMeshAttack.Commit();
            // The clip rect is shifted left by 1 - attack/max, so its right edge sits at the
            // attack/max fraction; unbought Stinger gives x = -1 + 55/1243 ≈ -0.956, with the
            // right edge at about 0.044.
            clipInfoWeapon.ClipRect = new Rect(-1+(float)attackWeapon[idbtnWeapon]/maxAttackWeapon[idbtnWeapon],0,1,1);
            btnUpgrade.SetActive(true);
            textMeshPrice.text = price[idbtnWeapon][0].ToString();
            textMeshPrice.Commit();
            // The purchase price is paid in gems, matching the gem branch for level 0 in
            // OnclickUpgradeWeapon.
            spriteCoinAndGem.SetSprite("diamon");
        }else{
            textMeshUpgrade.text = "Upgrade";
            textMeshUpgrade.Commit();
            textMeshInfoIncrease.gameObject.SetActive(true);
            // Level n shows base + (n-1)*increase, so level 1 shows the base.
            textMeshAttack.text = (attackWeapon[idbtnWeapon]+(GameManager.levelWeapon[idbtnWeapon]-1)*IncreaseWeapon[idbtnWeapon]).ToString();
            textMeshAttack.Commit();
            textMeshInfoIncrease.text = "+ "+IncreaseWeapon[idbtnWeapon];
            textMeshInfoIncrease.Commit();
            clipInfoWeapon.ClipRect = new Rect(-1+(float)(attackWeapon[idbtnWeapon]+(GameManager.levelWeapon[idbtnWeapon]-1)*IncreaseWeapon[idbtnWeapon])/maxAttackWeapon[idbtnWeapon],0,1,1);
            btnUpgrade.SetActive(true);
            // The icon matches the currency OnclickUpgradeWeapon charges at this level: gems from
            // level 5, coins for levels 1–4.
            if(GameManager.levelWeapon[idbtnWeapon]>=5){
                spriteCoinAndGem.SetSprite("diamon");
            }else{
                spriteCoinAndGem.SetSprite("coin");
            }
            textMeshPrice.text = price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]].ToString();
            textMeshPrice.Commit();
        }
    }

    void CheckArrow(){
        // The arrow and next-level number show only for an owned weapon below level 10; otherwise
        // the level text is centred.
        if(GameManager.levelWeapon[idbtnWeapon]>=10 ||GameManager.levelWeapon[idbtnWeapon] == 0){
            Arrow.SetActive(false);
            textMeshLv.transform.localPosition = new Vector3(0,0,0);
        }else{
            Arrow.SetActive(true);
            textMeshLv.transform.localPosition = new Vector3(-0.55f,0,0);
            textMeshLevelNext.text = (GameManager.levelWeapon[idbtnWeapon] + 1).ToString();
            textMeshLevelNext.Commit();
        }
    }

    void SetLevelWeapon(){
        // Walks every weapon, not just the selected one, so the grid shows levels for all owned
        // weapons; textMeshallWeapon, allCharacText and iconBuy share indices.
        for(int i=0;i<textMeshallWeapon.Length;i++){
            if(GameManager.levelWeapon[i] >= 1){
                allCharacText[i].SetActive(true);
                iconBuy[i].SetActive(false);
                textMeshallWeapon[i].text = GameManager.levelWeapon[i].ToString();
                textMeshallWeapon[i].Commit();
            }else{
                allCharacText[i].SetActive(false);
                iconBuy[i].SetActive(true);
            }
        }
    }

    void SetBtnPick(){
        // The pick button shows only for an owned weapon that isn't already equipped in its slot;
        // guns are compared as idbtnWeapon - 6 against idGun.
        if(GameManager.levelWeapon[idbtnWeapon]>=1){
            if(idbtnWeapon < 6){
                if(idbtnWeapon != GameManager.idSword){
                    btnPick.SetActive(true);
                }else{
                    btnPick.SetActive(false);
                }
            }else{
                if(idbtnWeapon-6 != GameManager.idGun){
                    btnPick.SetActive(true);
                }else{
                    btnPick.SetActive(false);
                }
            }
        }else{
            btnPick.SetActive(false);
        }
    }

    void OnclickPick(){
        AudioController.Instance.SoundbuttonAll();
        // Swords and guns have separate equipped slots, and only a sword change reloads the shop's
        // character preview.
        if(idbtnWeapon < 6){
            GameManager.idSword = idbtnWeapon;
            shopController.GetComponent<ShopController>().LoadCharacterShop();
        }else{
            GameManager.idGun = idbtnWeapon-6;
        }
        // The refresh hides the pick button now that this weapon is equipped.
        SetBtnPick();
    }

    void EffSuccess(){
        AudioController.Instance.SoundUpgradeSuccess();
        // Spawns the success popup half a unit above pointInstance, carrying this weapon's
        // per-level increase and type 1.
        GameObject a = Instantiate(itemSuccess,pointInstance.position+new Vector3(0,0.5f,0), Quaternion.identity) as GameObject;
        a.GetComponent<InfoSuccess>().increase = IncreaseWeapon[idbtnWeapon];
        a.GetComponent<InfoSuccess>().type = 1;
    }

}
