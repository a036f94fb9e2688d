/*
 * Runs the unit shop panel: the player picks a unit, sees its level, three stats with bars and the
 * next price, and buys or upgrades it. The selection lives in idBtn, while levels, coins, gems,
 * the tutorial step and milestone counts are read from and written to GameManager statics. A unit
 * button sets idBtn, restarts the preview through UnitShopAnimController and calls SetInfoUnit,
 * which redraws everything from the tables below; OnclickUgrade charges the matching currency,
 * raises the level and redraws. Tutorial steps 3 and 4 move a pointer object across the unit,
 * upgrade and close buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tk2dRuntime.TileMap;
using DG.Tweening;

public class UnitShopController : MonoBehaviour {
    [Header("-------Attribute--------")]
    public GameObject unit;
    public GameObject board;
    public GameObject btnUpgrade;
    public GameObject Arrow;
    public GameObject textMeshLv;
    public GameObject ImageSelect;
    public GameObject[] allCharacText;
    public GameObject[] allbtn;
    public GameObject itemSuccess;
    public GameObject[] iconBuy;
    public GameObject shopController;
    GameObject tuto;
    public Transform btnClose;
    public Transform btnUnit2;
    public Transform pointInstanceItem;
    public tk2dSprite spriteCoin;
    public tk2dClippedSprite[] clipInfo;
    public tk2dTextMesh[] textMeshInfoCurrent;
    public tk2dTextMesh[] textMeshInfoIncrease;
    public tk2dTextMesh[] textMeshallUnit;
    public tk2dTextMesh[] textmeshnameUnit;
    public tk2dTextMesh textMeshLevel;
    public tk2dTextMesh textMeshLevelNext;
    public tk2dTextMesh textMeshPrice;
    public tk2dTextMesh textMeshUpgrade;
    /// <summary>
    /// Index of the selected unit into every table and into GameManager.levelUnit; it starts at 0,
    /// so the panel opens on the first unit.
    /// </summary>
    int idBtn;
    /// <summary>
    /// Cost indexed [unit][current level]: index 0 is the buy price and 1 to 9 the upgrade to the
    /// next level. Levels 0 and 5 to 9 are paid in gems, 1 to 4 in coins; the first unit at level 2
    /// costs 6800 coins, at level 5 it costs 45 gems.
    /// </summary>
    int[][] price = {   new[] { 10   ,   3850,  6800,  11500, 17000 ,45  ,  65 ,90  ,100 ,135 }, //meat
                        new[] { 20   ,   4400,  7150,  11000, 18000   , 50  ,  75 ,100  ,125 ,150}, //Crystal
                        new[] { 20   ,   4950,  7700,  11000, 16500 ,50  ,  80 ,100  ,135 ,160 }, //Historic
                        new[] { 100  ,   5500,  9350,  16500, 22000 ,65  ,  95 ,130  ,160 ,195 }, //Spy
                        new[] { 250  ,   6050,  9900,  16500, 22000 ,65  ,  100 ,135  ,170 ,205 }, //Shinobi
                        new[] { 500  ,   11000,  16500,  33000, 49500 ,140  ,  200 ,250  ,350 ,400 }, //PunkGirl
                        new[] { 2500  ,   16500,  22000,  44000, 66000 ,150  ,  250 ,350  ,450 ,550 } //Ninja
    };

    /// <summary>
    /// Stats at level 1, three per unit, in the same stat order as the rows of IncreaseinfoUnit.
    /// </summary>
    int[][] infoUnit = {
        new[] {
             990 ,
             88,
             132,
        }, // Meat
        new[] {
             473 ,
             207,
             51,
        }, // Crystal
        new[] {
            387,
            118,
            41,
        },//Historic
        new[] {
            440,
            449,
            55,
        }, //Spy
        new[] {
            550,
            633,
            66
        }, //Shinobi
        new[] {
            1650,
            11385,
            50
        }, //PunkGirl
        new[] {
            15345,
            19305,
            880
        } //Ninja
    };

    /// <summary>
    /// Stats shown at level 10, also used as the full length of each stat bar.
    /// </summary>
    int[][] maxinfoUnit = {
        new[] {
             5445 ,
             2940,
             605,
        }, // Meat
        new[] {
             3025 ,
             8820,
             302,
        }, // Crystal
        new[] {
            2420,
            4409,
            326,
        },//Historic
        new[] {
            3327,
            10290,
            363,
        }, //Spy
        new[] {
            3630,
            6050,
            423
        }, //Shinobi
        new[] {
            3828,
            26730,
            110
        }, //PunkGirl
        new[] {
            31185,
            40095,
            1652
        } //Ninja
    };

    /// <summary>
    /// Cumulative bonus per [unit][stat][index]: a unit at level L shows base plus entry L-1, and
    /// its "+" text is entry L minus entry L-1. Example: the first unit at level 3 shows 990 + 297
    /// = 1287 for its first stat and "+ 297" (594 - 297) for the next level.
    /// </summary>
    int [][][] IncreaseinfoUnit = {
        new [] {
            new[] {  0, 99, 297, 594, 990, 1485, 2079, 2772, 3564, 4455, 4455 }, //Atk
            new[] {  0, 62, 155, 290, 484, 751,  1107, 1565, 2142, 2852, 4455 }, //Health
            new[] {  0, 9, 33, 67, 112, 167, 231, 303, 385, 473, 4455}  //Def
        },//Meat
        new int[][]
        {
            new[] {  0, 56, 163, 324, 541, 816, 1151, 1551, 2017, 2552, 4455 }, //Atk
            new[] {  0, 192, 466, 896, 1476, 2278, 3348, 4734, 6483, 8640, 4455}, //Health
            new[] {  0, 6, 16, 32, 54, 82, 115, 154, 199, 251, 4455}  //Def
        }, //Crystal
        new int[][]
        {
            new[] {  0, 45, 131, 259, 433, 653, 922, 1239, 1609, 2033, 4455 }, //Atk
            new[] {  0, 95, 232, 436, 726, 1127, 1661, 2351, 3221, 4291, 4455}, //Health
            new[] {  0, 6, 18, 34, 58, 87, 124, 169, 223, 285, 4455}  //Def
        }, //Historic
        new int[][]
        {
            new[] {  0, 63, 179, 352, 586, 888, 1265, 1719, 2258, 2887, 4455 }, //Atk
            new[] {  0, 218,545, 1028, 1713, 2648, 3882, 5460, 7431, 9841, 4455}, //Health
            new[] {  0, 6, 18, 38, 63, 96, 137, 185, 242, 308, 4455}  //Def
        }, //Spy
        new int[][]
        {
            new[] {  0, 68, 195, 388, 646, 976, 1381, 1864, 2428, 3080, 4455 }, //Atk
            new[] {  0, 120,325, 628, 1047, 1597, 2294, 3152, 4188, 5417, 4455}, //Health
            new[] {  0, 7, 22, 45, 74, 113, 160, 216, 281, 357, 4455}  //Def
        }, //Shinobi
        new int[][]
        {
            new[] {  0, 242, 484, 726, 968, 1210, 1452, 1694, 1936, 2178, 4455 }, //Atk
            new[] {  0, 1705,3410, 5115, 6820, 8525, 10230, 11935, 13640, 15345, 4455}, //Health
            new[] {  0, 7, 13, 20, 26, 33, 40, 46, 53, 60, 4455}  //Def
        }, //Punkgirl
        new int[][]
        {
            new[] {  0, 1760, 3520, 5280, 7040, 8800, 10560, 12320, 14080, 15840, 4455 }, //Atk
            new[] {  0, 2310,4620, 6930, 9240, 11550, 13860, 16170, 18480, 20790, 4455}, //Health
            new[] {  0, 85, 171, 257, 343, 429, 514, 600, 686, 772, 4455}  //Def
        } //Ninja
    };
    // Use this for initialization
    void Start () {
        // The board grows from a tenth to full size in 0.5 s, and the tutorial check waits until
        // it finishes.
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear).OnComplete(SetTutorial);
        // GameManager.nameUnit needs at least as many entries as textmeshnameUnit.
        for (int i = 0; i < textmeshnameUnit.Length; i++)
        {
            textmeshnameUnit[i].text = GameManager.nameUnit[i];
            textmeshnameUnit[i].Commit();
        }
        // Shows unit 0's stats; the preview animation is not changed here.
        SetInfoUnit();

    }

    void SetTutorial()
    {
        // Only at tutorial step 3 is a pointer spawned on the second unit's button and handed this
        // panel's GameObject.
        if (GameManager.Tutorial == 3)
        {
            tuto = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tuto.transform.position = btnUnit2.position;
            tuto.GetComponent<Tutorial>().UnitController = gameObject;
        }        
    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundbuttonAll();
        // The panel shrinks for 0.25 s and only then destroys itself through Delete.
        board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.25f).SetEase(Ease.Linear).OnComplete(Delete);
        // At step 4 the shop controller moves on to its attack tutorial and the pointer is
        // removed.
        if (GameManager.Tutorial == 4)
        {
            shopController.GetComponent<ShopController>().TutorialAttack();
            if (tuto != null)
            {
                Destroy(tuto);
            }
        }
    }

    void Delete()
    {
        // Destroys the whole panel, this component included.
        Destroy(gameObject);
    }

    void OnclickbtnUnit(tk2dUIItem uiitem)
    {
        // Each unit button carries an IndexController whose index is the unit id used by every
        // table.
        idBtn = uiitem.gameObject.GetComponent<IndexController>().index;
        unit.GetComponent<UnitShopAnimController>().SetAnimationUnit("UnitSkeleton/", idBtn);
        SetInfoUnit();

    }

    /// <summary>
    /// Tutorial version of a unit click that then moves the pointer to the upgrade button, so tuto
    /// must already exist from SetTutorial.
    /// </summary>
    public void ShowInfoUnitTutorial(int id)
    {
        idBtn = id;
        unit.GetComponent<UnitShopAnimController>().SetAnimationUnit("UnitSkeleton/", idBtn);
        SetInfoUnit();
        tuto.transform.DOMove(btnUpgrade.transform.position, 0.25f).SetEase(Ease.Linear);
    }
    public void OnclickUgrade()
    {
        AudioController.Instance.SoundbuttonAll();
        // Level 10 is the cap; at the cap nothing is charged.
        if (GameManager.levelUnit[idBtn] < 10)
        {
            // Same currency rule as in price: gems to buy and from level 5, coins for levels 1 to
            // 4. A shortfall only asks ShopController to flag the matching balance.
            if (GameManager.levelUnit[idBtn] == 0 || GameManager.levelUnit[idBtn] >= 5)
            {
                if (GameManager.totalGem >= price[idBtn][GameManager.levelUnit[idBtn]])
                {
                    GameManager.totalGem -= price[idBtn][GameManager.levelUnit[idBtn]];
                    GameManager.levelUnit[idBtn]++;
                    SetInfoUnit();
                    // The gain shown by EffSuccess needs two filled levels, so it plays on
                    // upgrades but not on the first purchase.
                    if (GameManager.levelUnit[idBtn] > 1)
                    {
                        StartCoroutine(EffSuccess());
                    }
                    CheckMaxUnit();
                }
                else
                {
                    shopController.GetComponent<ShopController>().ChangeColortextGem();
                }
            }
            else
            {
                if (GameManager.totalCoin >= price[idBtn][GameManager.levelUnit[idBtn]])
                {
                    GameManager.totalCoin -= price[idBtn][GameManager.levelUnit[idBtn]];
                    GameManager.levelUnit[idBtn]++;
                    SetInfoUnit();
                    if (GameManager.levelUnit[idBtn] > 1)
                    {
                        StartCoroutine(EffSuccess());
                    }
                    CheckMaxUnit();
                }
                else
                {
                    shopController.GetComponent<ShopController>().ChangeColortextCoin();
                }
            }

        }
        // At step 4 the pointer moves to the close button whether or not the purchase went
        // through.
        if(GameManager.Tutorial == 4)
        {
            tuto.transform.DOMove(btnClose.position, 0.25f).SetEase(Ease.Linear);
        }

        
    }

    void SetInfoUnit()
    {
        textMeshLevel.text = "Lv." + GameManager.levelUnit[idBtn];
		textMeshLevel.Commit ();
        SetLevelUnit();
        CheckArrow();
        // The selection frame is reparented onto the chosen button and reset to sit exactly on it.
        ImageSelect.transform.parent = allbtn[idBtn].transform;
        ImageSelect.transform.localPosition = Vector3.zero;
        ImageSelect.transform.localScale = Vector3.one;
        // The selected button's collider is turned off so it cannot be picked again while shown;
        // all others are turned on.
        for (int i = 0; i < allbtn.Length; i++)
        {
            if (i == idBtn)
            {
                allbtn[i].GetComponent<Collider>().enabled = false;
            }
            else
            {
                allbtn[i].GetComponent<Collider>().enabled = true;
            }
        }

        // At level 10 or more: max stats, full bars, no gain text and no upgrade button.
        if (GameManager.levelUnit[idBtn] >= 10)
        {
            for (int i = 0; i < 3; i++)
            {
                textMeshInfoIncrease[i].gameObject.SetActive(false);
                textMeshInfoCurrent[i].text = maxinfoUnit[idBtn][i].ToString();
                textMeshInfoCurrent[i].Commit();
                clipInfo[i].ClipRect = new Rect(0, 0, 1, 1);
            }
            btnUpgrade.SetActive(false);
        }
        else
        {
            // Not owned yet: level 1 values and the gem buy price are shown as a preview of what
            // buying gives.
            if (GameManager.levelUnit[idBtn] == 0)
            {
                textMeshLevel.text = "Lv.1";
                textMeshLevel.Commit();
                textMeshUpgrade.text = "BUY";
                textMeshUpgrade.Commit();
                for (int i = 0; i < 3; i++)
                {
                    textMeshInfoIncrease[i].gameObject.SetActive(false);
                    textMeshInfoCurrent[i].text = infoUnit[idBtn][i].ToString();
                    textMeshInfoCurrent[i].Commit();
                    // Bar fill: x is -1 + value/max with width 1, so the rect's right edge lands
                    // at value/max; for the first unit 990/5445 is about 0.18.
                    clipInfo[i].ClipRect = new Rect(-1 + (float)infoUnit[idBtn][i] / maxinfoUnit[idBtn][i], 0, 1, 1);
                }
                btnUpgrade.SetActive(true);
                textMeshPrice.text = price[idBtn][0].ToString();
                textMeshPrice.Commit();
                spriteCoin.SetSprite("diamon");
                
                

            }
            else
            {
                textMeshUpgrade.text = "Upgrade";
                textMeshUpgrade.Commit();
                for (int i = 0; i < 3; i++)
                {
                    textMeshInfoIncrease[i].gameObject.SetActive(true);
                    // Current stat is the base plus the cumulative bonus at index L-1, where L is
                    // the owned level.
                    textMeshInfoCurrent[i].text = (infoUnit[idBtn][i] +
                        IncreaseinfoUnit[idBtn][i][GameManager.levelUnit[idBtn] - 1]).ToString();
                    textMeshInfoCurrent[i].Commit();
                    // Gain of the next level, the difference between indices L and L-1.
                    textMeshInfoIncrease[i].text = "+ " + (IncreaseinfoUnit[idBtn][i][GameManager.levelUnit[idBtn]] - IncreaseinfoUnit[idBtn][i][GameManager.levelUnit[idBtn] - 1]).ToString();
                    textMeshInfoIncrease[i].Commit();
                    clipInfo[i].ClipRect = new Rect(-1 + (float)(infoUnit[idBtn][i] + IncreaseinfoUnit[idBtn][i][GameManager.levelUnit[idBtn] - 1]) / maxinfoUnit[idBtn][i], 0, 1, 1);
                }
                btnUpgrade.SetActive(true);
                textMeshPrice.text = price[idBtn][GameManager.levelUnit[idBtn]].ToString();
                textMeshPrice.Commit();
                // The price sprite matches the currency OnclickUgrade will charge at this level.
                if (GameManager.levelUnit[idBtn] >= 5)
                {
                    spriteCoin.SetSprite("diamon");
                }
                else
                {
                    spriteCoin.SetSprite("coin");
                }
                
            }
            



        }


    }

    /// <summary>
    /// Counts milestones in GameManager.numberMaxUnit after a level-up: units 0 to 3 at levels 3, 6
    /// and 10, unit 4 only at 6, higher ids at 6 and 10. It is called once per increment, right
    /// after it.
    /// </summary>
    void CheckMaxUnit()
    {
       if(idBtn < 4)
        {
            if (GameManager.levelUnit[idBtn] == 3 || GameManager.levelUnit[idBtn] == 6 || GameManager.levelUnit[idBtn] == 10)
            {
                GameManager.numberMaxUnit[idBtn]++;
            }
        }
        else
        {
            if (idBtn == 4)
            {
                if (GameManager.levelUnit[idBtn] == 6)
                {
                    GameManager.numberMaxUnit[idBtn]++;
                }
            }
            else
            {
                if (GameManager.levelUnit[idBtn] == 6 || GameManager.levelUnit[idBtn] == 10)
                {
                    GameManager.numberMaxUnit[idBtn]++;
                }
            }
        }
    }

    void CheckArrow()
    {
        // The arrow and next-level number appear only for levels 1 to 9; otherwise the level text
        // is centred.
        if (GameManager.levelUnit[idBtn] >= 10 || GameManager.levelUnit[idBtn] == 0)
        {
            Arrow.SetActive(false);
            textMeshLv.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            Arrow.SetActive(true);
            textMeshLv.transform.localPosition = new Vector3(-0.55f, 0, 0);
            textMeshLevelNext.text = (GameManager.levelUnit[idBtn] + 1).ToString();
			textMeshLevelNext.Commit();
        }
    }

    /// <summary>
    /// Refreshes every unit button: owned units show their level, unowned ones the buy icon.
    /// allCharacText and iconBuy must be at least as long as textMeshallUnit.
    /// </summary>
    void SetLevelUnit()
    {
        for (int i = 0; i < textMeshallUnit.Length; i++)
        {
            if (GameManager.levelUnit[i] >= 1)
            {
                allCharacText[i].SetActive(true);
                iconBuy[i].SetActive(false);
                textMeshallUnit[i].text = GameManager.levelUnit[i].ToString();
				textMeshallUnit[i].Commit();
            }
            else
            {
                allCharacText[i].SetActive(false);
                iconBuy[i].SetActive(true);
            }
        }
    }



    /// <summary>
    /// Spawns three success items 0.1 s apart, one per stat, each given the gain of the level just
    /// reached: entry L-1 minus entry L-2. Example: the first unit going from 2 to 3 shows 297 - 99
    /// = 198 for its first stat.
    /// </summary>
    IEnumerator EffSuccess()
    {
        AudioController.Instance.SoundUpgradeSuccess();
        // The upgraded unit, kept in case another is selected before the three effects spawn.
        int id = idBtn;
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject it = Instantiate(itemSuccess, pointInstanceItem.position + new Vector3(0, 0.5f, 0), Quaternion.identity) as GameObject;
            it.GetComponent<InfoSuccess>().type = i;
            // levelUnit is read as each item spawns, not when the coroutine starts.
            it.GetComponent<InfoSuccess>().increase = IncreaseinfoUnit[id][i][GameManager.levelUnit[id] - 1] - IncreaseinfoUnit[id][i][GameManager.levelUnit[id] - 2];
        }
    }
}
