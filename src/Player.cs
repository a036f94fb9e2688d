/*
 * Runs the playable hero. It reads the chosen character, sword and gun from GameManager, loads
 * their Spine skeletons and works out health, armor and damage from level tables. Joystick and
 * button calls become velocity, animations and spawned attack prefabs. Update picks movement and
 * animation each frame from shared flags such as Run, UpandDown, isGun, isAttack and the skill
 * flags. Spine callbacks then act on those choices: ActiveSkill spawns hits on animation events,
 * and AnimationComplete clears the flags through CheckFinish. Ammo refills on a self-rescheduling
 * Invoke, hits, poison and buffs move the health bar, and coroutines time cooldowns, shield, cold,
 * power-up and the 30-second weapon swap after an ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;

/// <summary>
/// Needs a Rigidbody2D and a Collider2D on the same object, because every movement and death path
/// fetches them with GetComponent, and the SkeletonAnimation components under playerchild.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Points at whichever skeleton is active, so it changes on every sword/gun switch; any other
    /// reference to the old one goes stale once ChangeSDA runs.
    /// </summary>
    private SkeletonAnimation skeletonPlayer;
    /// <summary>
    /// Index 0 holds the sword skeleton and index 1 the gun skeleton. Index 2 is a second gun
    /// skeleton that Update turns on to play walkattack or walkback while shooting on the move.
    /// Every loop here runs over exactly three entries.
    /// </summary>
    public GameObject[] playerchild;//--------------------------------Mảng 3 skeleton để load đường dẫn skeleton vào đây
    /// <summary>
    /// Checkbangdan switches these on from index 0 upward to show ammo in tenths and always touches
    /// indices 0 to 9, so ten entries are needed.
    /// </summary>
    public GameObject[] bulletGunAll;//--------------------------------Mảng 10 bullet để hiển thị số bullet lên
    public GameObject EffCold;//--=-------------------------OBj chứa hiệu ứng cold
    public GameObject Effpoison;//-------------------------------obj chứa hiệu ứng doc độc 

    /// <summary>
    /// Shown only in gun mode: OnclickGun turns it on and OnclickAttack turns it off when leaving
    /// gun mode.
    /// </summary>
    public GameObject systemBullet;
    /// <summary>
    /// Joystick object copied from UIGamePlay in Start. It is hidden on death, during the special
    /// item's two seconds and while the ad prompt is open.
    /// </summary>
    private GameObject _systemJt;
    /// <summary>
    /// Prefab spawned half a unit above the hero for each damage tick; the amount is written into
    /// its TextmeshBlood component.
    /// </summary>
    public GameObject SystemBlood;


    /// <summary>
    /// The BoxCollider on this button is disabled for 30 seconds by CoolDownSkill1, which is what
    /// enforces the cooldown.
    /// </summary>
    public GameObject skill1;
    public GameObject skill2;

    /// <summary>
    /// Turned on when the matching skill starts; nothing here turns it off.
    /// </summary>
    public GameObject layermaskblack1;
    public GameObject layermaskblack2;

    /// <summary>
    /// Warning overlay shown while remaining health is below 30% of starting health; get_hitEnemy
    /// and Buff both re-check it.
    /// </summary>
    public GameObject NotiRed;
    public GameObject UiQuestionAdsvideo;



    /// <summary>
    /// Written by the BoxCast in Update's gun branch and read later by ActiveSkill for aimed shots,
    /// so the aimed path depends on the cast made in an earlier frame.
    /// </summary>
    private RaycastHit2D hit;
    /// <summary>
    /// Built in Start as every layer except the five named ones, so the gun cast only reports
    /// objects on other layers.
    /// </summary>
    private LayerMask LayerMask1;

    public FollowPlayer _CMR;

    /// <summary>
    /// Origin of the gun BoxCast that looks for a target ahead.
    /// </summary>
    public Transform point; //kiểm tra lên xuống để quăng đạn

    /// <summary>
    /// Holds the current cold coroutine so Cold can stop it before starting a fresh one. Start
    /// fills it with an unstarted instance so the first StopCoroutine has something to act on.
    /// </summary>
    private IEnumerator coroutine;

    /// <summary>
    /// The health bar: clip x moves left by the fraction of starting health lost and right by the
    /// fraction healed.
    /// </summary>
    public tk2dClippedSprite clipHealth;
    public tk2dTextMesh textMeshmaxBullet;
    public tk2dTextMesh textMeshCountBullet;

    public UIGamePlay _UIGamePlay;
    private Transform PointMiddle;



    /// <summary>
    /// Slot 0 holds the sword asset; slots 1 and 2 both hold the same gun asset.
    /// </summary>
    private SkeletonDataAsset[] SDAWeapon = new SkeletonDataAsset[3];

    /// <summary>
    /// Holds remaining health. Hits, poison and buffs change it, and zero or below means death.
    /// </summary>
    public float healthMax = 100;
    /// <summary>
    /// Starting health, copied in SetDataPlayer and used as the full-bar reference: the 30%
    /// warning, the clip fractions and the Buff cap.
    /// </summary>
    public float currentHealth;
    /// <summary>
    /// Velocity multiplier read by checkUpdown. Cold cuts it to 30% and shield or the cold timer
    /// put it back to currenSpeed.
    /// </summary>
    private float speed = 3;
    /// <summary>
    /// Base speed saved once in SetDataPlayer so speed changes can be undone.
    /// </summary>
    private float currenSpeed;
    

    /// <summary>
    /// -1 idle, 0 left, 1 right, 2 vertical only. OnMoveJoy and OnStopPlayer set it; Update reads
    /// it.
    /// </summary>
    private int Run = -1;
    /// <summary>
    /// 1 moving up, -1 moving down, 0 no vertical input. It picks the velocity branch in
    /// checkUpdown.
    /// </summary>
    private int UpandDown = 0;
    /// <summary>
    /// Gun id 0 to 5. It indexes maxBulletGun directly and the weapon tables at +6.
    /// </summary>
    private int idGun;
    private int idSword;

    /// <summary>
    /// Sword combo step, raised by the attack1_change/attack2_change events and reset by
    /// CheckFinish or OnclickGun.
    /// </summary>
    private int countAttack;
    private int typeOfPlayer;
    private int armorPlayer;
    private int damagePlayer; //damage lúc đầu của player
    private int damagePlayerGun; //damage sau khi attack với súng
    private int damagePlayerSword; //damage sau khi attack vs kiếm
    /// <summary>
    /// Current ammo. Regen caps it at maxBulletGun[idGun]; it is spent only while isPower is false.
    /// </summary>
    private int countBullet;
    /// <summary>
    /// One percent of starting health as an integer. It is the least damage a hit can do and the
    /// amount LifeStealEnemy heals.
    /// </summary>
    private int damageRate;
    //------------------ máu , chỉ số tốt(tăng max lên)--------------------
    private float[] maxBulletGun = { 60, 70, 80, 100, 120, 150 };

    /// <summary>
    /// Level-1 base stats per character id, columns read as health, damage and armor by
    /// SetDataPlayer.
    /// </summary>
    private int[][] infoPlayer = new int[][]
    {
        new int []{583,247,55},
        new int []{2310,1485,220},
        new int []{3465, 2475, 330 }
    };

    /// <summary>
    /// Twelve entries: the first six are read by sword id, the last six by gun id + 6.
    /// </summary>
    private int[] attackWeapon = new int[]{
        //idSword
        55,990,1980,3850,7480,11000,
        //idGun
        49,891,1782,3465,6732,8800
    };

    /// <summary>
    /// Per-level weapon increase in the same twelve-slot layout as attackWeapon.
    /// </summary>
    private int[] IncreaseWeapon = new int[]{
        //idSword
        132,138,220,440,550,2200,
        //idGun
        119,138,198,396,495,1760
    };

    /// <summary>
    /// Per-level character increase, one row per character id, columns matching infoPlayer.
    /// </summary>
    private int[][] IncreaseinfoPlayer = new int[][]
    {
        new int []{297,127,28},
        new int []{528,202,35 },
        new int []{803, 432, 45 }
    };

    //-----------------------------------

    #region bool
    private bool isright = true;
    /// <summary>
    /// Set by OnclickAttack and OnclickGun, cleared by CheckFinish. While it is set Update plays
    /// attack animations instead of idle.
    /// </summary>
    private bool isAttack;
    private bool isSkill1;
    private bool isSkill2;
    /// <summary>
    /// True while the gun skeleton is active. It chooses between the sword and gun branches in
    /// Update, ActiveSkill, AnimationComplete and FlipPlayer.
    /// </summary>
    private bool isGun;
    private bool isDeath;
    /// <summary>
    /// In the sword combo this turns true once the current step's animation has been requested.
    /// OnclickAttack clears it, so a new press is what lets the next step play.
    /// </summary>
    private bool isComplete;
    /// <summary>
    /// Set by a combo-change event to mark that the next sword step may now start.
    /// </summary>
    private bool chuyen;
    /// <summary>
    /// True while the hero moves. In gun mode it chooses the upper-body shooting animations plus
    /// the walking overlay.
    /// </summary>
    private bool isMove;
    /// <summary>
    /// True when the last horizontal move was to the left. It selects the mirrored offsets in
    /// ActiveSkill's gun branch and flips the overlay skeleton.
    /// </summary>
    private bool isMoveAttack;
    /// <summary>
    /// While true, get_hitEnemy skips all damage, poison and cold.
    /// </summary>
    private bool isShield;
    /// <summary>
    /// While true the bullet loaders do not spend ammo; OnclickMana sets it and EndPower clears it
    /// after 10 seconds.
    /// </summary>
    private bool isPower;
    /// <summary>
    /// Guards against stacking: a second poisoning hit is ignored until the running Poison
    /// coroutine ends.
    /// </summary>
    private bool isPoison;

    #endregion

    /// <summary>
    /// Registers this instance in the static AdsVideoController field so the ad code can reach the
    /// player.
    /// </summary>
    private void Awake()
    {
        AdsVideoController._Player = this;
    }

    // Use this for initialization
    void Start()
    {

        // Ids are read first because SetskeletonData, SetDataPlayer and the ammo setup below all
        // index by them.
        idGun = GameManager.idGun;
        idSword = GameManager.idSword;
        typeOfPlayer = GameManager.idPlayer;
        // Created but not started, so Cold's first StopCoroutine has an instance to stop.
        coroutine = StartCold();
        // The skeletons are loaded and initialized before OnPlayer, so the handlers attach to the
        // animation states those Initialize calls build.
        SetskeletonData();
        OnPlayer();
        SetDataPlayer();
        // Inverts a mask of the five named layers, so the gun BoxCast can hit anything except
        // units, the player, bullets, platforms and items.
        LayerMask1 = ~(1 << LayerMask.NameToLayer("Unit") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Bullet") | 1 << LayerMask.NameToLayer("Platform") | 1 << LayerMask.NameToLayer("Item"));

        textMeshmaxBullet.text = "/" + maxBulletGun[idGun].ToString();
        textMeshmaxBullet.Commit();
        // The hero starts each stage with a full magazine.
        countBullet = (int)maxBulletGun[idGun];
        // Ammo regen starts one second in and then reschedules itself.
        Invoke("TinhBullet", 1);

        // Requires _UIGamePlay to be assigned in the inspector; the joystick and PointMiddle come
        // from it.
        _systemJt = _UIGamePlay._systemJoytick;
        PointMiddle = _UIGamePlay.point;
    }

    /// <summary>
    /// Resets the max display and refills ammo to the current gun's capacity; the ad weapon swap
    /// calls it after changing idGun.
    /// </summary>
    private void TinhLaiBullet()
    {
        textMeshmaxBullet.text = "/" + maxBulletGun[idGun].ToString();
        textMeshmaxBullet.Commit();
        countBullet = (int)maxBulletGun[idGun];
    }

    /// <summary>
    /// Adds one round every 1.5 seconds up to the gun's capacity. It reschedules itself with
    /// Invoke, so regen never stops while this component lives, including after death.
    /// </summary>
    private void TinhBullet()
    {
        if (countBullet < maxBulletGun[idGun])
        {
            countBullet++;
        }
        Checkbangdan();
        Invoke("TinhBullet", 1.5f);
    }

    /// <summary>
    /// Maps the ammo ratio to how many of the ten icons to show, counting down in tenths. Example:
    /// capacity 60 and 45 rounds gives 0.75, which passes the 0.7 test and lights 7 icons; 6 rounds
    /// gives exactly 0.1, which fails the 0.1 test and lights none.
    /// </summary>
    private void Checkbangdan()
    {
        float countCheck;
        int number = 0;
        // countBullet is an int but the divisor is a float, so this is float division and not
        // truncated to 0.
        countCheck = countBullet / maxBulletGun[idGun];
        // Only an exactly full magazine reaches 10 icons; anything below falls through to the
        // tenths tests.
        if (countCheck == 1)
        {
            number = 10;
        }
        else if (countCheck > 0.9f)
        {
            number = 9;
        }
        else if (countCheck > 0.8f)
        {
            number = 8;
        }
        else if (countCheck > 0.7f)
        {
            number = 7;
        }
        else if (countCheck > 0.6f)
        {
            number = 6;
        }
        else if (countCheck > 0.5f)
        {
            number = 5;
        }
        else if (countCheck > 0.4f)
        {
            number = 4;
        }
        else if (countCheck > 0.3f)
        {
            number = 3;
        }
        else if (countCheck > 0.2f)
        {
            number = 2;
        }
        else if (countCheck > 0.1f)
        {
            number = 1;
        }
        else
        {
            number = 0;
        }

        // Every icon is written on each call, so lowering the count also hides icons that were lit
        // before.
        for (int i = 0; i < 10; i++)
        {
            if (i < number)
            {
                bulletGunAll[i].SetActive(true);
            }
            else
            {
                bulletGunAll[i].SetActive(false);
            }

        }
    }

    /// <summary>
    /// Level scaling is linear: base + (level - 1) * increase. Example for character 0 at level 3:
    /// health 583 + 2*297 = 1177, damage 247 + 2*127 = 501, armor 55 + 2*28 = 111. With gun 0 and
    /// sword 0 at weapon level 1, the gun gives 501 + 49 = 550 and the sword 501 + 55 = 556.
    /// </summary>
    private void SetDataPlayer()
    {
        healthMax = infoPlayer[typeOfPlayer][0] + (GameManager.levelCharacter[typeOfPlayer] - 1) * IncreaseinfoPlayer[typeOfPlayer][0];
        damagePlayer = infoPlayer[typeOfPlayer][1] + (GameManager.levelCharacter[typeOfPlayer] - 1) * IncreaseinfoPlayer[typeOfPlayer][1];
        armorPlayer = infoPlayer[typeOfPlayer][2] + (GameManager.levelCharacter[typeOfPlayer] - 1) * IncreaseinfoPlayer[typeOfPlayer][2];
        // Gun ids are offset by 6 because the weapon tables list six swords before the six guns.
        damagePlayerGun = damagePlayer + attackWeapon[idGun + 6] + (GameManager.levelWeapon[idGun + 6] - 1) * IncreaseWeapon[idGun + 6];
        damagePlayerSword = damagePlayer + attackWeapon[idSword] + (GameManager.levelWeapon[idSword] - 1) * IncreaseWeapon[idSword];

        currentHealth = healthMax;
        currenSpeed = speed;
        // The cast binds to currentHealth before the division, so this is integer division: 1177
        // gives 11.
        damageRate = (int)currentHealth / 100;
    }


    /// <summary>
    /// Chooses the resource folders by character id. An id outside 0 to 2 leaves SDAWeapon empty
    /// for the loop below.
    /// </summary>
    private void SetskeletonData()
    {
        switch (typeOfPlayer)
        {
            case 0:
                LoadCharacter("Charac1Sword/", "Charac1Gun/");
                break;
            case 1:
                LoadCharacter("Charac2Sword/", "Charac2Gun/");
                break;
            case 2:
                LoadCharacter("Charac3Sword/", "Charac3Gun/");
                break;

        }

        //Load file cho 3 skeleton của player theo idWeapon
        for (int i = 0; i < 3; i++)
        {
            // Assign, Reset, then Initialize(true): the new asset only takes effect after the
            // skeleton is rebuilt from it.
            playerchild[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = SDAWeapon[i];
            playerchild[i].GetComponent<SkeletonAnimation>().skeletonDataAsset.Reset();
            playerchild[i].GetComponent<SkeletonAnimation>().Initialize(true);
        }
    }

    /// <summary>
    /// Resources paths are the folder plus the weapon id, for example sword 2 of character 0 loads
    /// "Charac1Sword/2".
    /// </summary>
    private void LoadCharacter(string folder1, string folder2)
    {
        SDAWeapon[0] = (SkeletonDataAsset)Resources.Load(folder1 + idSword);
        SDAWeapon[1] = (SkeletonDataAsset)Resources.Load(folder2 + idGun);
        // Both gun skeletons share one asset: the overlay in slot 2 is the same rig playing only
        // leg animations.
        SDAWeapon[2] = (SkeletonDataAsset)Resources.Load(folder2 + idGun);
    }

    void Update()
    {
        // The ammo text is refreshed every frame, even after death or once the stage ends.
        textMeshCountBullet.text = countBullet.ToString();
        textMeshCountBullet.Commit();
        // No movement or attack logic runs once the hero is dead or the stage is won or lost; the
        // ammo text above still updates.
        if (!isDeath && !GameManager.isWin && !GameManager.isLose)
        {
            // Clamps the hero to the playfield: x between -5 and 26.5, y between -1 and -2.5. z is
            // forced to 0.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -5, 26.5f), Mathf.Clamp(transform.position.y, -2.5f, -1), 0);
            //------------------check player nhấn nút di chuyển--------------------
            if (Run == 1 && !isSkill2 && !isSkill1)
            {
                // In sword mode the hero cannot move while attacking. In gun mode movement
                // continues during a shot, and only the walk animation and the facing are held
                // back.
                if (!isGun)
                {
                    if (!isAttack)
                    {
                        skeletonPlayer.skeleton.flipX = false;//chiều của skeleton player
                        isMoveAttack = false;
                        SetAnim("walk", true);
                        checkUpdown(0);
                        isMove = true;
                    }
                }
                else
                {
                    if (!isAttack)
                    {
                        skeletonPlayer.skeleton.flipX = false;//chiều của skeleton player
                        isMoveAttack = false;
                        SetAnim("walk", true);
                    }
                    // Called outside the isAttack test, so a gun user keeps the joystick velocity
                    // while shooting.
                    checkUpdown(0);
                    isMove = true;
                }
            }
            else if (Run == 0 && !isSkill2 && !isSkill1)
            {
                if (!isGun)
                {
                    if (!isAttack)
                    {
                        // flipX true makes the skeleton face left; isMoveAttack records the left
                        // move for the mirrored gun offsets.
                        skeletonPlayer.skeleton.flipX = true;//chiều của skeleton player
                        isMoveAttack = true;
                        checkUpdown(1);
                        SetAnim("walk", true);
                        isMove = true;
                    }
                }
                else
                {
                    if (!isAttack)
                    {
                        SetAnim("walk", true);
                        skeletonPlayer.skeleton.flipX = true;//chiều của skeleton player
                        isMoveAttack = true;
                    }
                    checkUpdown(1);
                    isMove = true;
                }
            }
            else if (Run == 2 && !isSkill2 && !isSkill1)
            {
                if (!isGun)
                {
                    if (!isAttack)
                    {
                        // Vertical-only input always sets flipX false here, whatever isright
                        // currently holds.
                        skeletonPlayer.skeleton.flipX = false;//chiều của skeleton player
                        isMoveAttack = false;
                        SetAnim("walk", true);
                        checkUpdown(2);
                        isMove = true;
                    }
                }
                else
                {
                    if (!isAttack)
                    {
                        skeletonPlayer.skeleton.flipX = false;//chiều của skeleton player
                        isMoveAttack = false;
                        SetAnim("walk", true);
                    }
                    checkUpdown(2);
                    isMove = true;
                }
            }
            else if (Run == -1 && !isAttack && !isSkill2 && !isSkill1)//----------chạy animation đứng nếu không di chuyển và tấn công
            {
                // Idle only when there is no input, no attack and no skill; the velocity is zeroed
                // so the body stops immediately.
                SetAnim("stand", true);
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            //-------------------------------------------------------------------
            //--------------------check bắt đầu tấn công------------------------
            if (isAttack && !isSkill1 && !isSkill2)
            {
                if (!isGun)
                {
                    // Sword attacks always turn to match isright, even mid-combo.
                    FlipPlayer();
                    // Combo flow: a press plays attack1, an attack1_change event raises
                    // countAttack to 1 and sets chuyen, and only a new press (which clears
                    // isComplete) then lets attack2 play. If no press comes, attack1 finishes and
                    // CheckFinish resets the combo.
                    if (countAttack == 0 && !chuyen)
                    {
                        SetAnim("attack1", false);
                        isComplete = true;
                    }
                    else if (countAttack == 1 && chuyen && !isComplete)
                    {
                        SetAnim("attack2", false);
                        isComplete = true;
                    }
                    else if (countAttack == 2 && chuyen && !isComplete)
                    {
                        SetAnim("attack3", false);
                        isComplete = true;
                    }
                    else if (countAttack == 3 && chuyen && !isComplete)
                    {
                        SetAnim("attack4", false);
                        isComplete = true;
                    }
                    else if (!isComplete)
                    {
                        // Any other state where the current step has not been requested yet falls
                        // back to attack1.
                        SetAnim("attack1", false);
                    }
                }
                else
                {
                    if (isright)
                    {
                        // A box 0.1 wide and 5 tall is swept 5 units ahead of point to look for a
                        // target in any lane.
                        hit = Physics2D.BoxCast(point.position, new Vector2(0.1f, 5), 0, Vector2.right, 5, LayerMask1);
                    }
                    else
                    {
                        hit = Physics2D.BoxCast(point.position, new Vector2(0.1f, 5), 0, -Vector2.right, 5, LayerMask1);

                    }
                    // In gun mode FlipPlayer leaves the facing alone while attacking, so the hero
                    // can back away while still shooting forward.
                    FlipPlayer();
                    //Ban khi dung yen va co muc tieu
                    if (!isMove)
                    {
                        // The leg overlay is hidden while shooting in place because the main
                        // skeleton plays a full-body animation.
                        playerchild[2].SetActive(false);
                        if (hit.collider != null)
                        {
                            if (hit.collider.gameObject.tag == "EnemyFly")
                            {
                                // A flying target selects the angled animation. Its name is not
                                // attack1 or attack_body, so ActiveSkill takes the aimed branch
                                // for it.
                                SetAnim("attack145", false);
                            }
                            else
                            {
                                SetAnim("attack1", false);
                            }
                        }
                        else
                        {
                            SetAnim("attack1", false);
                        }
                    }
                    //Ban khi chay va co muc tieu hoac khong
                    else if (isMove)
                    {
                        if (hit.collider != null)
                        {
                            if (hit.collider.gameObject.tag == "EnemyFly")
                            {
                                // While moving, the upper-body animations are used and the overlay
                                // skeleton plays the legs.
                                SetAnim("attack_body45", true);
                            }
                            else
                            {
                                SetAnim("attack_body", false);
                            }

                        }
                        else
                        {
                            SetAnim("attack_body", true);
                        }
                        playerchild[2].SetActive(true);
                        if (isMoveAttack)
                        {
                            // The overlay follows the direction of movement, not isright, so legs
                            // can walk one way while the gun points the other.
                            playerchild[2].GetComponent<SkeletonAnimation>().skeleton.flipX = true;
                        }
                        else
                        {
                            playerchild[2].GetComponent<SkeletonAnimation>().skeleton.flipX = false;
                        }

                        if (isright)
                        {
                            // Facing right plays walkattack and facing left plays walkback on the
                            // overlay.
                            SetAnimPlayer2("walkattack", true);
                        }
                        else
                        {
                            SetAnimPlayer2("walkback", true);
                        }
                    }
                }
            }//---------tan cong thuong---------------
            // Each skill animation plays only when it is the only action flag set;
            // AnimationComplete clears it afterwards.
            if (isSkill1 && !isSkill2 && !isAttack)
            {
                SetAnim("skill1", false);
            }
            if (isSkill2 && !isSkill1 && !isAttack)
            {
                SetAnim("skill2", false);
            }

        }

    }

    /// <summary>
    /// Sets velocity for a move direction: 0 right, 1 left, 2 vertical only. Diagonals use (±1,
    /// ±0.4) times speed, so at speed 3 an up-right move is (3, 1.2). At the lane edge (y -1 top,
    /// -2.5 bottom) the vertical part is dropped and the move stays horizontal.
    /// </summary>
    private void checkUpdown(int a)
    {
        if (a == 0)
        {
            if (UpandDown == 1)
            {
                if (transform.position.y < -1)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0.4f) * speed;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
                }

            }
            else if (UpandDown == -1)
            {
                if (transform.position.y > -2.5f)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(1, -0.4f) * speed;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
                }

            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
            }
        }
        else if (a == 1)
        {
            if (UpandDown == 1)
            {
                if (transform.position.y < -1)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 0.4f) * speed;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = -Vector2.right * speed;
                }

            }
            else if (UpandDown == -1)
            {
                if (transform.position.y > -2.5f)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-1, -0.4f) * speed;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = -Vector2.right * speed;
                }
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = -Vector2.right * speed;
            }
        }
        else if (a == 2)
        {
            if (UpandDown == 1)
            {
                // Vertical-only moves stop at -1.4 and -2.2, inside the clamp range, and use two
                // thirds of speed: 2 at the base speed of 3.
                if (transform.position.y < -1.4f)
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.up * speed * 2 / 3;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
            }
            else if (UpandDown == -1)
            {
                if (transform.position.y > -2.2f)
                {
                    GetComponent<Rigidbody2D>().velocity = -Vector2.up * speed * 2 / 3;
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
            }

        }
    }

    /// <summary>
    /// Only changes the animation when the name differs, so Update can call it every frame without
    /// restarting the clip that is playing.
    /// </summary>
    private void SetAnim(string nameAnim, bool loop)
    {
        if (skeletonPlayer.AnimationName != nameAnim)
        {
            skeletonPlayer.state.SetAnimation(0, nameAnim, loop);
        }
    }

    /// <summary>
    /// Same guard as SetAnim, applied to the leg overlay in playerchild[2].
    /// </summary>
    private void SetAnimPlayer2(string nameAnim, bool loop)
    {
        if (playerchild[2].GetComponent<SkeletonAnimation>().AnimationName != nameAnim)
        {
            playerchild[2].GetComponent<SkeletonAnimation>().state.SetAnimation(0, nameAnim, loop);
        }
    }

    /// <summary>
    /// Ends any attack or skill in one step: it clears the combo and action flags, hides the leg
    /// overlay and stops the body, so the next Update falls back to idle or movement.
    /// </summary>
    private void CheckFinish()
    {
        isAttack = false;
        countAttack = 0;
        isComplete = true;
        chuyen = false;
        isSkill1 = false;
        isSkill2 = false;
        isMove = false;
        playerchild[2].SetActive(false);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    /// <summary>
    /// Handles the Spine Complete callback. In sword mode a completion resets the state unless the
    /// state's string form is stand or walk; in gun mode only stand is exempt, so a completed walk
    /// also resets it.
    /// </summary>
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        if (!isGun)
        {
            if (state.ToString() != "stand" && state.ToString() != "walk")
            {
                CheckFinish();
            }
        }
        else
        {
            if (state.ToString() != "stand")
                CheckFinish();
        }
    }

    /// <summary>
    /// Handles Spine animation events. For the sword these advance the combo or spawn hit prefabs;
    /// for the gun the attack1_1 event fires the shot.
    /// </summary>
    private void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        //kiem
        if (!isGun)
        {
            // These two events open the window for the next combo step that Update waits for.
            if (e.ToString() == "attack1_change" || e.ToString() == "attack2_change")
            {
                countAttack += 1;
                chuyen = true;
            }
            else if (e.ToString() == "attack1_1")
            {
                // The first hit event spawns per-character prefabs; which one depends on the
                // state's string form (attack1, skill1 or skill2).
                switch (GameManager.idPlayer)
                {
                    case 0:
                        if (state.ToString() == "attack1")
                        {
                            AudioController.Instance.SoundPlayer1();
                            if (idSword == 0)
                            {
                                LoadResource("attack1_p1", Vector3.zero);
                            }
                            else
                            {
                                // Swords other than id 0 spawn their hit 0.6 units further ahead;
                                // LoadResource mirrors this offset when facing left.
                                LoadResource("attack1_p1", new Vector3(0.6f, 0, 0));
                            }
                        }
                        else if (state.ToString() == "skill1")
                        {
                            LoadResource("skill1_p1", new Vector3(0.6f, 0, 0));
                        }
                        else if (state.ToString() == "skill2")
                        {
                            LoadResource("skill2_p1", Vector3.zero);
                            // Character 0's second skill also starts an 8-second shield.
                            StartCoroutine(StartShield());
                        }
                        break;
                    case 1:
                        if (state.ToString() == "attack1")
                        {
                            AudioController.Instance.SoundPlayer2();
                            if (idSword == 0)
                            {
                                LoadResource("attack1_p2", Vector3.zero);
                            }
                            else
                            {
                                LoadResource("attack1_p2", new Vector3(0.6f, 0, 0));
                            }
                        }
                        else if (state.ToString() == "skill1")
                        {
                            LoadResource("skill1_p2", new Vector3(4, 0, 0));
                        }
                        else if (state.ToString() == "skill2")
                        {
                            LoadResource("skill2_p2", Vector3.zero);
                            // Character 1's second skill spawns two copies, one at the hero and
                            // one 2 units behind (mirrored when facing left).
                            LoadResource("skill2_p2", new Vector3(-2, 0, 0));
                        }
                        break;
                    case 2:
                        if (state.ToString() == "attack1")
                        {
                            AudioController.Instance.SoundPlayer3();
                            if (idSword == 0)
                            {
                                LoadResource("attack1_p3", Vector3.zero);
                            }
                            else
                            {
                                LoadResource("attack1_p3", new Vector3(0.6f, 0, 0));
                            }

                        }
                        else if (state.ToString() == "skill1")
                        {
                            StartCoroutine(Skill1P3());
                        }
                        else if (state.ToString() == "skill2")
                        {
                            StartCoroutine(Skill2P3());
                        }
                        break;

                }
            }
            else if (e.ToString() == "attack1_2")
            {
                switch (GameManager.idPlayer)
                {
                    case 0:
                        AudioController.Instance.SoundPlayer1();
                        if (idSword == 0)
                        {
                            LoadResource("attack2_p1", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack2_p1", new Vector3(0.6f, 0, 0));
                        }
                        break;
                    case 1:
                        AudioController.Instance.SoundPlayer2();
                        if (idSword == 0)
                        {
                            LoadResource("attack2_p2", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack2_p2", new Vector3(0.6f, 0, 0));
                        }
                        break;
                    case 2:
                        AudioController.Instance.SoundPlayer3();
                        if (idSword == 0)
                        {
                            LoadResource("attack2_p3", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack2_p3", new Vector3(0.6f, 0, 0));
                        }
                        break;
                }

            }
            else if (e.ToString() == "attack1_3")
            {
                // There is no case for character 1 here. The attack1_4 event below spawns
                // attack3_p2 whatever the character.
                switch (GameManager.idPlayer)
                {
                    case 0:
                        AudioController.Instance.SoundPlayer1_1();
                        if (idSword == 0)
                        {
                            LoadResource("attack3_p1", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack3_p1", new Vector3(0.6f, 0, 0));
                        }
                        break;
                    case 2:
                        AudioController.Instance.SoundPlayer3();
                        if (idSword == 0)
                        {
                            LoadResource("attack3_p3", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack3_p3", new Vector3(0.6f, 0, 0));
                        }
                        break;
                }
            }
            else if (e.ToString() == "attack1_4")
            {
                AudioController.Instance.SoundPlayer2();
                if (idSword == 0)
                {
                    LoadResource("attack3_p2", Vector3.zero);
                }
                else
                {
                    LoadResource("attack3_p2", new Vector3(0.6f, 0, 0));
                }
            }

        }
        //-------------------------------------------Gun--------------------------------------------------
        else
        {
            if (e.ToString() == "attack1_1")
            {
                // Straight shots for the plain and upper-body animations; any other animation
                // state, such as the angled ones, takes the aimed branch.
                if (state.ToString() == "attack1" || state.ToString() == "attack_body")
                {
                    if (!isMoveAttack)
                    {
                        switch (idGun)
                        {
                            // Each case pairs a muzzle effect with a bullet at the same offset.
                            // Gun 0 pushes with 800, the others with 1000.
                            case 0:
                                LoadEffGun("atkGun1", new Vector3(1.1f, 0.75f, 0), false);
                                LoadBulletRight("bullet1", new Vector3(1.1f, 0.75f, 0), 800);
                                break;
                            case 1:
                                LoadEffGun("atkGun2", new Vector3(0.8f, 0.35f, 0), false);
                                LoadBulletRight("bullet2", new Vector3(0.8f, 0.35f, 0), 1000);
                                break;
                            case 2:
                                LoadEffGun("atkGun3", new Vector3(1.0f, 0.4f, 0), false);
                                LoadBulletRight("bullet3", new Vector3(1.0f, 0.4f, 0), 1000);
                                break;
                            case 3:
                                LoadEffGun("atkGun4", new Vector3(0.8f, 0.35f, 0), false);
                                LoadBulletRight("bullet4", new Vector3(0.8f, 0.35f, 0), 1000);
                                break;
                            case 4:
                                LoadEffGun("atkGun5", new Vector3(0.7f, 0.25f, 0), false);
                                LoadBulletRight("bullet5", new Vector3(0.7f, 0.25f, 0), 1000);
                                break;
                            // Gun 5 spawns only the effect prefab, which carries the damage and
                            // spends the ammo inside LoadEffGun.
                            case 5:
                                LoadEffGun("atkGun6", new Vector3(0.5f, 0.35f, 0), false);
                                break;
                        }

                    }
                    else
                    {
                        switch (idGun)
                        {
                            case 0:
                                LoadEffGun("atkGun1", new Vector3(-1.1f, 0.75f, 0), true);
                                LoadBulletLeft("bullet1", new Vector3(-1.1f, 0.75f, 0), 800);
                                break;
                            case 1:
                                LoadEffGun("atkGun2", new Vector3(-0.8f, 0.35f, 0), true);
                                LoadBulletLeft("bullet2", new Vector3(-0.8f, 0.35f, 0), 1000);
                                break;
                            case 2:
                                LoadEffGun("atkGun3", new Vector3(-1, 0.4f, 0), true);
                                LoadBulletLeft("bullet3", new Vector3(-1, 0.4f, 0), 1000);
                                break;
                            case 3:
                                LoadEffGun("atkGun4", new Vector3(-0.8f, 0.35f, 0), true);
                                LoadBulletLeft("bullet4", new Vector3(-0.8f, 0.35f, 0), 1000);
                                break;
                            case 4:
                                LoadEffGun("atkGun5", new Vector3(-0.7f, 0.25f, 0), true);
                                LoadBulletLeft("bullet5", new Vector3(-0.7f, 0.25f, 0), 1000);
                                break;
                            case 5:
                                LoadEffGun("atkGun6", new Vector3(-0.5f, 0.35f, 0), true);
                                break;
                        }
                    }
                }
                else
                {
                    // Aims at a point 1.8 above the stored target. Example: hero at (0, -2) and
                    // target at (4, -2.2) give _Pos (4, 1.6) and an angle of about 21.8 degrees.
                    // This reads the last BoxCast result in hit.
                    Vector3 _Pos = hit.collider.transform.position + new Vector3(0.0f, 1.8f, 0.0f) - transform.position;
                    float _angle = Mathf.Atan2(_Pos.y, _Pos.x) * Mathf.Rad2Deg;
                    if (!isMoveAttack)
                    {
                        switch (idGun)
                        {
                            case 0:
                                LoadEffGunUp("atkGun1", new Vector3(0.6f, 1.2f, 0), false, 30);
                                LoadBulletUp("bullet1", new Vector3(0.5f, 1f, 0), 800, _angle, _Pos);
                                break;
                            case 1:
                                LoadEffGunUp("atkGun2", new Vector3(0.8f, 0.45f, 0), false, 30);
                                LoadBulletUp("bullet2", new Vector3(0.8f, 0.45f, 0), 1000, _angle, _Pos);
                                break;
                            case 2:
                                LoadEffGunUp("atkGun3", new Vector3(1.0f, 0.4f, 0), false, 30);
                                LoadBulletUp("bullet3", new Vector3(1f, 0.4f, 0), 1000, _angle, _Pos);
                                break;
                            case 3:
                                LoadEffGunUp("atkGun4", new Vector3(0.8f, 0.5f, 0), false, 30);
                                LoadBulletUp("bullet4", new Vector3(0.8f, 0.5f, 0), 1000, _angle, _Pos);
                                break;
                            case 4:
                                LoadEffGunUp("atkGun5", new Vector3(0.7f, 0.35f, 0), false, 30);
                                LoadBulletUp("bullet5", new Vector3(0.7f, 0.35f, 0), 1000, _angle, _Pos);
                                break;
                            case 5:
                                LoadEffGunUp("atkGun6", new Vector3(0.5f, 0.35f, 0), false, 30);
                                break;
                        }
                    }
                    else
                    {
                        switch (idGun)
                        {
                            case 0:
                                LoadEffGunUp("atkGun1", new Vector3(-0.6f, 1.2f, 0), true, -30);
                                LoadBulletUp("bullet1", new Vector3(-0.5f, 1f, 0), 800, _angle, _Pos);
                                break;
                            case 1:
                                LoadEffGunUp("atkGun2", new Vector3(-0.8f, 0.45f, 0), true, -30);
                                LoadBulletUp("bullet2", new Vector3(-0.8f, 0.45f, 0), 1000, _angle, _Pos);
                                break;
                            case 2:
                                LoadEffGunUp("atkGun3", new Vector3(-1, 0.4f, 0), true, -30);
                                LoadBulletUp("bullet3", new Vector3(-1, 0.4f, 0), 1000, _angle, _Pos);
                                break;
                            case 3:
                                LoadEffGunUp("atkGun4", new Vector3(-0.8f, 0.5f, 0), true, -30);
                                LoadBulletUp("bullet4", new Vector3(-0.8f, 0.5f, 0), 1000, _angle, _Pos);
                                break;
                            case 4:
                                LoadEffGunUp("atkGun5", new Vector3(-0.7f, 0.35f, 0), true, -30);
                                LoadBulletUp("bullet5", new Vector3(-0.7f, 0.35f, 0), 1000, _angle, _Pos);
                                break;
                            case 5:
                                LoadEffGunUp("atkGun6", new Vector3(-0.5f, 0.35f, 0), true, -30);
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies an enemy hit. The armor-reduced damage is floored at damageRate, then health,
    /// warning, poison, health bar, floating number and cold are updated in that order, and the
    /// death check runs last.
    /// </summary>
    public void get_hitEnemy(int damage, bool iscold, bool isPs = false)
    {
        if (!isShield)
        {
            //giam mau cua player
            int dameceive = damage - armorPlayer;
            // Example: a 200 hit against armor 111 deals 89, but a 100 hit would give -11 and is
            // raised to the floor, 11 at 1177 starting health.
            if (dameceive < damageRate)
            {
                dameceive = damageRate;
            }
            healthMax -= dameceive;
            #region check show Noti tu vong
            // Warns below 30% of starting health: at 1177 that is below 353.1.
            if (healthMax < currentHealth * 3 / 10)
            {
                NotiRed.SetActive(true);
            }
            else
            {
                NotiRed.SetActive(false);
            }
            #endregion
            #region check chất độc
            // Poison starts only when none is running, and its ticks are based on this hit's final
            // damage.
            if (!isPoison && isPs && !isDeath)
            {
                isPoison = true;
                StartCoroutine(Poison(dameceive));
            }
            #endregion
            // The int over a float health value gives a float fraction: 89 out of 1177 moves the
            // clip about 0.076 left.
            clipHealth.ClipRect = new Rect(clipHealth.ClipRect.x - dameceive / currentHealth, 0, 1, 1);
            //hiển thị số máu mất
            GameObject blood = Instantiate(SystemBlood, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity) as GameObject;
            blood.GetComponent<TextmeshBlood>().Blood = dameceive;
            //check hiệu ứng cold
            if (iscold && !isDeath)
            {
                Cold();
            }
        }
        //check máu của player qua giới hạn
        if (healthMax <= 0 && !isDeath)
        {
            // Flags are set before the animation so Update and new hits stop acting on the hero at
            // once.
            isDeath = true;
            GameManager.isLose = true;
            _systemJt.SetActive(false);
            GetComponent<Collider2D>().enabled = false;
            StartCoroutine(Superdead());
            skeletonPlayer.state.SetAnimation(0, "dead", false);
        }
    }

    /// <summary>
    /// Heals by the given amount, capped at starting health. Below the cap the bar moves right by
    /// amount / starting health; at or above it health is set to the cap and the bar is reset full.
    /// </summary>
    public void Buff(int HealthBuff)
    {
        healthMax += HealthBuff;
        #region check show Noti tu vong
        if (healthMax < currentHealth * 3 / 10)
        {
            NotiRed.SetActive(true);
        }
        else
        {
            NotiRed.SetActive(false);
        }
        #endregion
        // Example: 1000 of 1177 plus a heal of 100 gives 1100, which stays below the cap, so the
        // clip moves right by about 0.085.
        if (healthMax < currentHealth)
        {
            clipHealth.ClipRect = new Rect(clipHealth.ClipRect.x + HealthBuff / currentHealth, 0, 1, 1);
        }
        else
        {
            healthMax = currentHealth;
            clipHealth.ClipRect = new Rect(0, 0, 1, 1);
        }
    }

    /// <summary>
    /// Spawns the muzzle effect as a child so it follows the hero. With no ammo it plays the empty
    /// sound and spawns nothing.
    /// </summary>
    private void LoadEffGun(string name, Vector3 Pos, bool flip)
    {
        if (countBullet > 0)
        { GameObject effGun = Instantiate(Resources.Load("Charac1Atk/" + name), transform.position + Pos, Quaternion.identity) as GameObject;
        effGun.GetComponent<SkeletonAnimation>().skeleton.flipX = flip;
        effGun.transform.parent = transform;
        // Only gun 5 spends ammo and sets damage here; the other guns do both in their bullet
        // loaders.
        if (idGun == 5)
        {
            AudioController.Instance.SoundGun6();
            if (!isPower)
            {
                countBullet -= 1;
            }
            effGun.GetComponent<FinishAnim>().damage = damagePlayerGun;
        }
        if (isright)
        {
            effGun.GetComponent<FinishAnim>().isright = true;
        }
        else
        {
            effGun.GetComponent<FinishAnim>().isright = false;
        }
    }
        else
        {
            AudioController.Instance.SoundEndBullet();
        }
    }

    /// <summary>
    /// Gun 5 has no case because its sound plays in the effect loaders.
    /// </summary>
    private void CheckSound()
    {
        switch (idGun)
        {
            case 0:
                AudioController.Instance.SoundGun1();
                break;
            case 1:
                AudioController.Instance.SoundGun2();
                break;
            case 2:
                AudioController.Instance.SoundGun3();
                break;
            case 3:
                AudioController.Instance.SoundGun4();
                break;
            case 4:
                AudioController.Instance.SoundGun5();
                break;

        }
    }

    //-----------------------------Load bullet----------------------------------
    private void LoadBulletRight(string name, Vector3 Pos, float force)
    {
        // Spawns a bullet pushed right with the given force, carrying the gun damage, and destroys
        // it after 0.35 seconds, which caps its range. It then spends a round unless power is
        // active and refreshes the icons.
        if (countBullet > 0)
        {
            CheckSound();
            GameObject bullet = Instantiate(Resources.Load("Bullet/" + name), transform.position + Pos, Quaternion.identity) as GameObject;
            bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * force);
            bullet.GetComponent<Bullet>().damageBl = damagePlayerGun;
            Destroy(bullet, 0.35f);

            if (!isPower)
            {
                countBullet -= 1;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundEndBullet();
        }
    }
    private void LoadBulletLeft(string name, Vector3 Pos, float force)
    {
        if (countBullet > 0)
        {
            CheckSound();
            GameObject bullet = Instantiate(Resources.Load("Bullet/" + name), transform.position + Pos, Quaternion.identity) as GameObject;
            // Negative x scale mirrors the bullet sprite for leftward shots.
            bullet.transform.localScale = new Vector3(-1, 1, 1);
            bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
            bullet.GetComponent<Bullet>().damageBl = damagePlayerGun;
            Destroy(bullet, 0.35f);
            if (!isPower)
            {
                countBullet -= 1;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundEndBullet();
        }
    }


    //------------------Load hiệu ứng Attack của gun khi bắn lên--------------
    private void LoadEffGunUp(string name, Vector3 Pos, bool flip, float angle)
    {
        // Same as LoadEffGun, but rotated by the given angle for upward shots.
        if (countBullet > 0)
        {
            GameObject effGunUp = Instantiate(Resources.Load("Charac1Atk/" + name), transform.position + Pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
            effGunUp.GetComponent<SkeletonAnimation>().skeleton.flipX = flip;
            effGunUp.transform.parent = transform;
            if (idGun == 5)
            {
                AudioController.Instance.SoundGun6();
                if (!isPower)
                {
                    countBullet -= 1;
                }
                effGunUp.GetComponent<FinishAnim>().damage = damagePlayerGun;
            }
            if (isright)
            {
                effGunUp.GetComponent<FinishAnim>().isright = true;
            }
            else
            {
                effGunUp.GetComponent<FinishAnim>().isright = false;
            }
        }
        else
        {
            AudioController.Instance.SoundEndBullet();
        }
    }
    /// <summary>
    /// The force is dir times force, and dir is the unnormalized offset to the target, so a farther
    /// target gets a harder push. The (4, 1.6) example with force 1000 gives about 4310.
    /// </summary>
    private void LoadBulletUp(string name, Vector3 Pos, float force, float angle, Vector2 dir)
    {
        if (countBullet > 0)
        {
            CheckSound();
            GameObject bullet = Instantiate(Resources.Load("Bullet/" + name), transform.position + Pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
            bullet.GetComponent<Rigidbody2D>().AddForce(dir * force);
            bullet.GetComponent<Bullet>().damageBl = damagePlayerGun;
            Destroy(bullet, 0.35f);
            if (!isPower)
            {
                countBullet -= 1;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundEndBullet();
        }
    }
    //-----------------------------Load Effect Sword----------------------------------
    private void LoadResource(string name, Vector3 pos)
    {
        // Sword hit prefabs get the sword damage and the camera reference. When facing left the
        // offset is subtracted, so a 0.6 offset lands 0.6 units behind in world x, which is still
        // in front of the hero.
        if (isright)
        {
            GameObject obj = Instantiate(Resources.Load("Charac1Atk/" + name), transform.position + pos, Quaternion.identity) as GameObject;
            obj.GetComponent<FinishAnim>().isright = true;
            obj.GetComponent<FinishAnim>().damage = damagePlayerSword;
            obj.GetComponent<FinishAnim>()._CMR = _CMR;
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("Charac1Atk/" + name), transform.position - pos, Quaternion.identity) as GameObject;
            obj.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            obj.GetComponent<FinishAnim>().isright = false;
            obj.GetComponent<FinishAnim>().damage = damagePlayerSword;
            obj.GetComponent<FinishAnim>()._CMR = _CMR;
        }

    }

    /// <summary>
    /// Fetches the first active SkeletonAnimation on this object or its children and attaches the
    /// three Spine handlers to its state.
    /// </summary>
    private void OnPlayer()
    {
        // Inactive children are skipped, so which skeleton this finds depends on which child
        // ChangeSDA has left active.
        skeletonPlayer = GetComponentInChildren<SkeletonAnimation>();
        skeletonPlayer.state.Start += SetupPose;
        skeletonPlayer.state.Complete += AnimationComplete;
        skeletonPlayer.state.Event += ActiveSkill;
    }

    /// <summary>
    /// Each new animation starts from the setup pose, so bones left by the previous clip do not
    /// carry over.
    /// </summary>
    private void SetupPose(Spine.AnimationState arg1, int arg2)
    {
        skeletonPlayer.skeleton.SetToSetupPose();
    }

    /// <summary>
    /// Each call heals one percent of starting health through Buff.
    /// </summary>
    public void LifeStealEnemy()
    {
        Buff(damageRate);
    }

    /// <summary>
    /// Must run before OnPlayer reassigns skeletonPlayer, or the old state keeps calling these
    /// handlers.
    /// </summary>
    private void DisPlayer()
    {
        skeletonPlayer.state.Start -= SetupPose;
        skeletonPlayer.state.Complete -= AnimationComplete;
        skeletonPlayer.state.Event -= ActiveSkill;
    }

    /// <summary>
    /// Disables the button's collider for 30 seconds of scaled time, so a paused game also pauses
    /// the cooldown.
    /// </summary>
    IEnumerator CoolDownSkill1()
    {
        skill1.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(30);
        skill1.GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator CoolDownSkill2()
    {
        skill2.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(30);
        skill2.GetComponent<BoxCollider>().enabled = true;
    }



    /// <summary>
    /// Skills run only with the sword skeleton, so gun mode is left first. Starting is blocked
    /// during the other skill, an attack or after death.
    /// </summary>
    public void OnclickSkill1()
    {
        if (!isSkill2 && !isAttack && !isDeath)
        {
            if (isGun)
            {
                isGun = false;
                ChangeSDA();
            }
            isSkill1 = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            layermaskblack1.SetActive(true);
            StartCoroutine(CoolDownSkill1());
        }
    }

    private void OnclickSkill2()
    {
        if (!isSkill1 && !isAttack && !isDeath)
        {
            if (isGun)
            {
                isGun = false;
                ChangeSDA();
            }
            isSkill2 = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            layermaskblack2.SetActive(true);
            StartCoroutine(CoolDownSkill2());
        }
    }


    /// <summary>
    /// Clears all input direction, hides the leg overlay and stops the body.
    /// </summary>
    public void OnStopPlayer()
    {
        Run = -1;
        UpandDown = 0;
        isMove = false;
        playerchild[2].SetActive(false);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
    /// <summary>
    /// Turns joystick input into Run and UpandDown. Input is ignored during skills, so Run keeps
    /// its last value. With the gun and while attacking, facing is not updated, which lets the hero
    /// retreat while still shooting forward.
    /// </summary>
    public void OnMoveJoy(Vector2 _vec)
    {
        if (_vec.x < 0f && !isSkill1 && !isSkill2)
        {
            Run = 0;
            if (_vec.y > 0)
            {
                UpandDown = 1;
            }
            else if (_vec.y < 0)
            {
                UpandDown = -1;
            }
            else
            {
                UpandDown = 0;
            }
            //check quay người tùy theo run values
            if (!isGun)
            {
                isright = false;
            }
            else
            {
                if (!isAttack)
                {
                    isright = false;
                }
            }
        }
        else if (_vec.x > 0f && !isSkill1 && !isSkill2)
        {
            Run = 1;
            if (_vec.y > 0)
            {
                UpandDown = 1;
            }
            else if (_vec.y < 0)
            {
                UpandDown = -1;
            }
            else
            {
                UpandDown = 0;
            }
            //check quay người tùy theo run values
            if (!isGun)
            {
                isright = true;
            }
            else
            {
                if (!isAttack)
                {
                    isright = true;
                }
            }
        }
        else if (_vec.x == 0 && !isSkill1 && !isSkill2)
        {
            Run = 2;
            if (_vec.y > 0)
            {
                UpandDown = 1;
            }
            else if (_vec.y < 0)
            {
                UpandDown = -1;
            }
            else
            {
                UpandDown = 0;
            }
        }
    }

    #region hieu ung cold, poison, shield
    /// <summary>
    /// A new cold hit restarts the 2-second slow instead of stacking a second one.
    /// </summary>
    public void Cold()
    {
        StopCoroutine(coroutine);
        coroutine = StartCold();
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Eight ticks, 0.5 s apart, each a quarter of the triggering hit, which doubles that hit over
    /// 4 s. Example: 89 gives 22 per tick, 176 in total. Ticks stop once health reaches 0, and the
    /// tick that takes the last health kills the hero as a hit does.
    /// </summary>
    private IEnumerator Poison(int damage)
    {
        int crrdamage = damage / 4;
        Effpoison.SetActive(true);
        for (int i = 0; i < 8; i++)
        {
            yield return new WaitForSeconds(0.5f);
            if (healthMax > 0)
            {
                healthMax -= crrdamage;
                clipHealth.ClipRect = new Rect(clipHealth.ClipRect.x - crrdamage / currentHealth, 0, 1, 1);
                GameObject blood = Instantiate(SystemBlood, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity) as GameObject;
                blood.GetComponent<TextmeshBlood>().Blood = crrdamage;
                if (healthMax <= 0 && !isDeath)
                {
                    isDeath = true;
                    GameManager.isLose = true;
                    _systemJt.SetActive(false);
                    GetComponent<Collider2D>().enabled = false;
                    StartCoroutine(Superdead());
                    skeletonPlayer.state.SetAnimation(0, "dead", false);
                }
            }
        }
        // Cleared only after all eight ticks, so poisoning hits during this window do not start
        // another run.
        isPoison = false;
        Effpoison.SetActive(false);
    }

    /// <summary>
    /// Blocks damage for 8 seconds. Resetting speed ends any slow early, though the cold effect
    /// stays visible until its own timer ends.
    /// </summary>
    IEnumerator StartShield()
    {
        isShield = true;
        speed = currenSpeed;
        yield return new WaitForSeconds(8);
        isShield = false;
    }


    /// <summary>
    /// Slows to 30% of base speed for 2 seconds: 3 becomes 0.9.
    /// </summary>
    private IEnumerator StartCold()
    {
        speed = currenSpeed * 0.3f;
        EffCold.SetActive(true);//------------=-------------------hiện effect cold

        yield return new WaitForSeconds(2f);
        EffCold.SetActive(false);
        speed = currenSpeed;
    }
    #endregion
    #region Sword and Gun attack
    //Sword ****************************************************************
    public void OnclickAttack()
    {
        // Switching from the gun to the sword goes through ChangeSDA. Clearing isComplete is what
        // lets Update request the next combo step.
        if (!isSkill1 && !isSkill2)
        {
            if (isGun)
            {
                isGun = false;
                systemBullet.SetActive(false);
                ChangeSDA();
            }
            isAttack = true;

            isComplete = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
    //Gun **********************************************************************
    public void OnclickGun()
    {
        // Gun presses reset the combo counter so a later sword attack starts at step one.
        if (!isSkill1 && !isSkill2)
        {
            if (!isGun)//check dang cầm dao hay chưa
            {
                isGun = true;
                systemBullet.SetActive(true);
                ChangeSDA();
            }
            countAttack = 0;
            isAttack = true;
        }
    }

    /// <summary>
    /// Swaps which skeleton is active and then rebinds the event handlers to it. Activation has to
    /// come before DisPlayer/OnPlayer so that GetComponentInChildren finds the new skeleton.
    /// </summary>
    private void ChangeSDA()
    {
        if (!isGun)
        {
            playerchild[0].SetActive(true);
            playerchild[1].SetActive(false);
            playerchild[2].SetActive(false);
            isGun = false;
        }
        else
        {
            playerchild[1].SetActive(true);
            playerchild[0].SetActive(false);
            isGun = true;
        }
        DisPlayer();
        OnPlayer();
        FlipPlayer();
        // The new skeleton is started in a looping attack1 immediately.
        SetAnim("attack1", true);
    }

    /// <summary>
    /// Faces the skeleton along isright. With the gun during an attack the facing is kept, matching
    /// OnMoveJoy.
    /// </summary>
    private void FlipPlayer()
    {
        if (isright)
        {
            if (!isGun)
            {
                skeletonPlayer.skeleton.flipX = false;
            }
            else
            {
                if (!isAttack)
                {
                    skeletonPlayer.skeleton.flipX = false;
                }
            }
        }
        else
        {
            if (!isGun)
            {
                skeletonPlayer.skeleton.flipX = true;
            }
            else
            {
                if (!isAttack)
                {
                    skeletonPlayer.skeleton.flipX = true;
                }
            }
        }
    }
    #endregion


    #region Item
    /// <summary>
    /// Uses a stored item to start the 10-second infinite-ammo power-up; it cannot stack while one
    /// is active.
    /// </summary>
    private void OnclickMana()
    {
        if (GameManager.numberItems[2] > 0 && !isPower)
        {
            GameManager.numberItems[2] -= 1;
            GameManager.progressMision[17] += 1;
            isPower = true;
            StartCoroutine(EndPower());
            _UIGamePlay.checktextSpecialItem();
        }
    }

    private void OnclickHealth()
    {
        if (GameManager.numberItems[1] > 0)
        {
            GameManager.numberItems[1] -= 1;
            GameManager.progressMision[16] += 1;
            // A heal this large always hits the Buff cap, so it refills to full starting health.
            Buff(30000);
            _UIGamePlay.checktextSpecialItem();
        }
    }

    private void OnclickSkillSpecial()
    {
        if (GameManager.numberItems[0] > 0)
        {
            GameManager.numberItems[0] -= 1;
            GameManager.progressMision[19] += 1;
            // Spawns the special effect at the screen point from UIGamePlay and destroys it after
            // 2 seconds, when FinishSpecial deals its damage.
            GameObject obj = Instantiate(Resources.Load("Special")) as GameObject;
            obj.transform.parent = PointMiddle.transform;
            obj.transform.localPosition = Vector3.zero;
            StartCoroutine(FinishSpecial());
            Destroy(obj, 2f);
            _UIGamePlay.checktextSpecialItem();
        }
    }

    /// <summary>
    /// Tints all three skeletons red and plays them 1.5 times faster for 10 seconds, then restores
    /// white and normal speed.
    /// </summary>
    IEnumerator EndPower()
    {
        for (int i = 0; i < 3; i++)
        {
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.r = 0.7f;
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.g = 0f;
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.b = 0f;
            playerchild[i].GetComponent<SkeletonAnimation>().timeScale = 1.5f;
        }
        yield return new WaitForSeconds(10);
        isPower = false;
        for (int i = 0; i < 3; i++)
        {
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.r = 1f;
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.g = 1f;
            playerchild[i].GetComponent<SkeletonAnimation>().skeleton.b = 1f;
            playerchild[i].GetComponent<SkeletonAnimation>().timeScale = 1f;
        }
    }
    /// <summary>
    /// Hides the joystick for the 2-second effect, then deals 50000 to every enemy listed in
    /// GameManager.Enemy.
    /// </summary>
    IEnumerator FinishSpecial()
    {
        _systemJt.SetActive(false);
        yield return new WaitForSeconds(2f);
        _systemJt.SetActive(true);
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            GameManager.Enemy[i].GetComponent<Enemy>().get_hitPlayer(50000, true, false, false);
        }
    }

    /// <summary>
    /// Fifteen strikes, 0.1 seconds apart, shaking the camera each time. Each lands at a random x
    /// between 5.5 units ahead and 5.5 behind, and at y between -2.5 and -1.2.
    /// </summary>
    IEnumerator Skill2P3()
    {
        for (int i = 0; i < 15; i++)
        {
            _CMR.ShakeCamera();
            GameObject bl = Instantiate(Resources.Load("Charac1Atk/skill2_p3"), new Vector3(Random.Range(transform.position.x + 5.5f, transform.position.x - 5.5f), Random.Range(-2.5f, -1.2f), 0), Quaternion.identity) as GameObject;
            bl.GetComponent<Bullet>().damageBl = damagePlayerSword;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Spawns five numbered prefabs from 0 to 4 at the hero, 0.1 seconds apart, each facing along
    /// isright at the moment it spawns.
    /// </summary>
    IEnumerator Skill1P3()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject bl = Instantiate(Resources.Load("Charac1Atk/skill1_p3_" + i), new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity) as GameObject;
            bl.GetComponent<FinishAnim>().damage = damagePlayerSword;
            bl.GetComponent<FinishAnim>()._CMR = _CMR;
            if (isright)
            {
                bl.GetComponent<FinishAnim>().isright = true;
                bl.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            }
            else
            {
                bl.GetComponent<FinishAnim>().isright = false;
                bl.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    #region addsVideo

    /// <summary>
    /// Pauses the game with timeScale 0 while the ad prompt is open.
    /// </summary>
    public void ShowUI()
    {
        UiQuestionAdsvideo.SetActive(true);
        _systemJt.SetActive(false);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Requests the ad and then unpauses and closes the prompt.
    /// </summary>
    private void OnclickOK()
    {
        AdsVideoController.ShowAds();
        Time.timeScale = 1f;
        UiQuestionAdsvideo.SetActive(false);
        _systemJt.SetActive(true);
    }

    public void ContinueFailAds()
    {
        Time.timeScale = 1f;
        UiQuestionAdsvideo.SetActive(false);
        _systemJt.SetActive(true);
    }

    /// <summary>
    /// After a watched ad, a BonusGift value of 2 swaps the sword; any other value swaps the gun.
    /// </summary>
    public void ContinueSuccessAds()
    {
        if (GameManager.BonusGift == 2)
        {
            StartCoroutine(changePlayerSDASword());
        }
        else
        {
            StartCoroutine(changePlayerSDAGun());
        }
    }

    private void OnclickNo()
    {
        Time.timeScale = 1f;
        UiQuestionAdsvideo.SetActive(false);
        _systemJt.SetActive(true);
    }

    // đổi kiếm
    private IEnumerator changePlayerSDASword()
    {
        // Setting isGun means the next OnclickAttack goes through ChangeSDA, which re-fetches the
        // reloaded sword skeleton and rebinds its handlers.
        isGun = true;
        idSword = GameManager.FakeIdSword;
        CheckLoadGunandSword(0);
        // Same sword damage formula as SetDataPlayer, applied to the temporary sword id.
        damagePlayerSword = damagePlayer + attackWeapon[idSword] + (GameManager.levelWeapon[idSword] - 1) * IncreaseWeapon[idSword];
        // After 30 seconds of scaled time the saved sword id and its damage are restored the same
        // way.
        yield return new WaitForSeconds(30);
        isGun = true;
        idSword = GameManager.idSword;
        CheckLoadGunandSword(0);
        damagePlayerSword = damagePlayer + attackWeapon[idSword] + (GameManager.levelWeapon[idSword] - 1) * IncreaseWeapon[idSword];
    }

    /// <summary>
    /// Loads one sword asset into slot 0, rebuilds that skeleton and sets attack1 as its current
    /// animation.
    /// </summary>
    private void LoadSword(string folder1)
    {
        SDAWeapon[0] = (SkeletonDataAsset)Resources.Load(folder1 + idSword);
        playerchild[0].GetComponent<SkeletonAnimation>().skeletonDataAsset = SDAWeapon[0];
        playerchild[0].GetComponent<SkeletonAnimation>().skeletonDataAsset.Reset();
        playerchild[0].GetComponent<SkeletonAnimation>().Initialize(true);
        playerchild[0].GetComponent<SkeletonAnimation>().AnimationName = "attack1";
    }
    // đổi súng
    private IEnumerator changePlayerSDAGun()
    {
        // Clearing isGun means the next OnclickGun goes through ChangeSDA and rebinds handlers to
        // the reloaded gun skeleton. The magazine is refilled to the new gun's capacity.
        isGun = false;
        idGun = GameManager.FakeIdGun;
        CheckLoadGunandSword(1);
        TinhLaiBullet();
        damagePlayerGun = damagePlayer + attackWeapon[idGun + 6] + (GameManager.levelWeapon[idGun + 6] - 1) * IncreaseWeapon[idGun + 6];
        yield return new WaitForSeconds(30);
        isGun = false;
        idGun = GameManager.idGun;
        CheckLoadGunandSword(1);
        TinhLaiBullet();
        damagePlayerGun = damagePlayer + attackWeapon[idGun + 6] + (GameManager.levelWeapon[idGun + 6] - 1) * IncreaseWeapon[idGun + 6];
    }

    /// <summary>
    /// 0 reloads the sword skeleton and any other value the two gun skeletons, each from the
    /// current character's folder.
    /// </summary>
    private void CheckLoadGunandSword(int typeWPGS)
    {
        if (typeWPGS == 0)
        {
            switch (typeOfPlayer)
            {
                case 0:
                    LoadSword("Charac1Sword/");
                    break;
                case 1:
                    LoadSword("Charac2Sword/");
                    break;
                case 2:
                    LoadSword("Charac3Sword/");
                    break;

            }
        }
        else
        {
            switch (typeOfPlayer)
            {
                case 0:
                    LoadGun("Charac1Gun/");
                    break;
                case 1:
                    LoadGun("Charac2Gun/");
                    break;
                case 2:
                    LoadGun("Charac3Gun/");
                    break;

            }
        }
    }


    /// <summary>
    /// Reloads both gun slots (1 and 2) from the same path and restarts them on attack1.
    /// </summary>
    private void LoadGun(string folder1)
    {
        for (int i = 1; i < 3; i++)
        {
            SDAWeapon[i] = (SkeletonDataAsset)Resources.Load(folder1 + idGun);
            playerchild[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = SDAWeapon[i];
            playerchild[i].GetComponent<SkeletonAnimation>().skeletonDataAsset.Reset();
            playerchild[i].GetComponent<SkeletonAnimation>().Initialize(true);
            playerchild[i].GetComponent<SkeletonAnimation>().AnimationName = "attack1";
        }
    }
    #endregion

    /// <summary>
    /// Waits one second so the dead animation can play before the lose screen is shown.
    /// </summary>
    private IEnumerator Superdead()
    {
        yield return new WaitForSeconds(1);
        _UIGamePlay.LoseStage();
    }
}
