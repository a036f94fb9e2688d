/*
 * Drives one enemy with Unity, Spine and DOTween. Each frame Update adds to a cooldown timer and,
 * by typeOfEnemy, runs one of three routines. Each routine box-casts left for a target, walks
 * toward it, stands while the timer cools and then starts an attack animation. Spine callbacks
 * close the cycle: ActiveSkill spawns the hit effect or projectile when an attack fires its event,
 * and AnimationComplete resets the timer and clears isAttacking; after the dead animation it also
 * removes the enemy from GameManager.Enemy and destroys it. get_hitPlayer takes damage, moves the
 * health bar, may slow the enemy through Cold, and on death drops loot or, for bosses, wins the
 * stage. Start must run first, since it fetches the skeleton, sets stats from the stage tables and
 * builds the layer masks.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
    SkeletonAnimation skeletonEnemy;
    /// <summary>
    /// Indices used throughout: 0 walk (looped while moving), 1 stand (looped during cooldown or
    /// after a loss), 2 and 4 the two attacks, 3 death, whose completion destroys the object.
    /// </summary>
    private string[] AnimationEnemy = new string[] { "walk", "stand", "attack1", "dead1", "attack2", "hurt1" };
    public Transform attack;
    private Transform posPlayer;

    /// <summary>
    /// Seconds since the last attack finished. It starts at 3, so after the first frame's increment
    /// it already exceeds every cooldown (1.5, 2 and 3 s) and the first target in reach is attacked
    /// at once.
    /// </summary>
    private float current_time = 3f;

    /// <summary>
    /// Base damage per typeOfEnemy, so this table and healthAllEnemy both need an entry for each
    /// type from 0 to 17; SetDataEnemy scales it by the stage.
    /// </summary>
    private int[] damageAllEnemy = new int[]
    {
        140, 140, 140, //nhóm trâu
        200, 140, 150, 160, 150, //nhóm voi
        270, // con nai
        180, // con bọ
        250,  // con nhện
        500, // boss
        700, 600, 450, //nhóm 3 con boss hang 2
        400, 300, 0, //boss hang 4
    };
    private int[] healthAllEnemy = new int[]
    {
        500, 500, 400, //nhóm trâu
        700, 1500, 800, 800, 1000, //nhóm voi
        200,// con nai
        800, // con bọ
        1200, // con nhện
        600,// boss
        6000, 6000, 6000, //nhóm 3 con boss hang 2
        5000, 5000, 5000 //boss hang 4
    };
    /// <summary>
    /// Health multiplier indexed by GameManager.stage, which SetDataEnemy multiplies into the base
    /// health; for example, stage 3 gives 1.2.
    /// </summary>
    float[] hesoMau = new float[]
    {
        1, 1, 1.1f, 1.2f, 1.5f, 1.8f, 2f, 2.4f, 2.8f, 2.5f, 3f, 3.5f, 3.5f, 4f, 5f, 5.5f, 6f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 10, 10, 10, 11, 12, 13, 14, 15, 16, 17, 18, 20, 21, 22, 22, 23, 23, 24, 25, 26, 27, 28, 30, 32, 34, 36, 38, 40, 42, 44, 46, 48, 50, 60, 70, 90, 100, 130, 160, 200, 220, 250, 280, 300, 320, 350, 380, 420, 450, 480, 600, 500, 530, 550, 580, 600, 620, 650, 670, 700, 750, 800, 850, 900, 950, 1200
    };
    /// <summary>
    /// Damage multiplier indexed by GameManager.stage; the product is then divided by stage + 1 in
    /// integer math, and the leading zeros make damage 0 on the first stages.
    /// </summary>
    int[] hesoDamage = new int[]
    {
        0, 0, 0, 1, 2, 3, 4, 5, 6, 8, 10, 15, 18, 22, 25, 25, 26, 27, 28, 30, 32, 35, 38, 40, 40, 42, 46, 50, 55, 60, 70, 75, 80, 85, 90, 100, 100, 110, 120, 130, 140, 150, 155, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290, 300, 330, 360, 380, 400, 420, 440, 460, 480, 500, 520, 540, 560, 580, 600, 620, 640, 660, 680, 700, 730, 760, 800, 830, 860, 900, 950, 1000, 1050, 1100, 1200, 1300, 1400
    };

    private RaycastHit2D hit; // giúp bắn tia raycast2D
    private RaycastHit2D hit2;
    private LayerMask LayerMask1; //tao layer tu dữ liệu đánh
    private LayerMask LayerMask2; //tao layer tu dữ liệu thằng mồi chài
    private LayerMask LayerMask3; //tao layer tu dữ liệu thằng mồi chài
    private float distance; //khoảng cách  để có thể tấn công
    private float distanceCanAttackAll;

    /// <summary>
    /// Health bar; its ClipRect x grows by the fraction of starting health each hit removes and
    /// shrinks again in Buff.
    /// </summary>
    public tk2dClippedSprite clipHealthEnemy;
    /// <summary>
    /// This is the live health: hits subtract from it and death happens at 0 or below, while
    /// currentHealthEnemy keeps the starting value.
    /// </summary>
    public float HealthMaxEnemy; //máu tối đa đó

    public float distanceAttack;
    /// <summary>
    /// Base speed captured in SetDataEnemy; StartCold scales speed from it and restores it, so
    /// repeated slows never compound.
    /// </summary>
    private float currentspeed;  // tốc độ hiện tại
    /// <summary>
    /// Starting health, set once in SetDataEnemy and used as the bar's denominator and as the
    /// ceiling in Buff.
    /// </summary>
    private float currentHealthEnemy; //máu hiện tại
    public float speed;     // tốc độ di chuyển
    /// <summary>
    /// isDeath is set once when health runs out and stops all behaviour and further damage. isJump
    /// blocks a second leap for type 8 until an attack finishes. isAttacking keeps the enemy from
    /// walking during an attack or cooldown stand. isGhost makes non-bullet hits deal no damage.
    /// </summary>
    private bool isDeath, isJump, isAttacking, isGhost;
    /// <summary>
    /// Scaled damage from SetDataEnemy, copied into every spawned attack, bullet and area hit.
    /// </summary>
    private int damageEnemy; //dmg trừ máu; //setDmg

    /// <summary>
    /// Handle of the slow coroutine, so Cold can stop the running one before starting another.
    /// </summary>
    IEnumerator coroutine;
    private GameObject Effcd, _UIGamePlay, _Player;

    public GameObject SystemBlood; //kidsblood
    public GameObject SystemBlood2; // //kidsblood2

    public GameObject coin; // coin beo ra khi chết
    /// <summary>
    /// Selects stats, spawned attacks and routine: below 11 NormalEnemy, 11 NurseBuffHealth, above
    /// 11 Boss. Type 3 can turn ghostly, type 8 leaps, types 2 and 5 are hurt only by bullets, and
    /// types 12 and up win the stage on death.
    /// </summary>
    public int typeOfEnemy; //loại quái   

    /// <summary>
    /// Raised once, right after the death animation is started, with empty arguments.
    /// </summary>
    public event System.EventHandler EnemyKilled;

    void Start()
    {
        Instantiate(Resources.Load("EffShow"), transform.position, Quaternion.identity);
        skeletonEnemy = transform.GetComponentInChildren<SkeletonAnimation>();
        // Completion of any animation on this skeleton goes to AnimationComplete and timeline
        // events go to ActiveSkill; these two callbacks drive the attack cycle.
        skeletonEnemy.state.Complete += AnimationComplete;
        skeletonEnemy.state.Event += ActiveSkill;

        // Faces the skeleton left, the direction every move and box cast uses.
        skeletonEnemy.skeleton.flipX = true;

		// Type 3 starts translucent and immune to non-bullet damage; NormalEnemy later switches it
		// between this state and normal.
		if (typeOfEnemy == 3)
		{			
			skeletonEnemy.skeleton.a = 0.7f;
			isGhost = true;
		}

        // Stats are set before Update reads damage and speed, and they depend on typeOfEnemy
        // already being assigned.
        SetDataEnemy();

        // Creates the slow iterator without running it, so the first StopCoroutine in Cold has a
        // non-null handle.
        coroutine = StartCold(0);
        // Inverted mask: the casts in NormalEnemy and Boss see every layer except those listed, so
        // enemies, bullets, platforms and items never block the search for a target.
        LayerMask1 = ~(1 << LayerMask.NameToLayer("Enemy")
            | 1 << LayerMask.NameToLayer("Bullet")
            | 1 << LayerMask.NameToLayer("EnemyFly")
            | 1 << LayerMask.NameToLayer("MonsterHouse")
            | 1 << LayerMask.NameToLayer("Platform")
            | 1 << LayerMask.NameToLayer("Item"));

        // Inverted mask for type 11: it excludes player-side layers such as Unit, Player and
        // MyHouse, so that cast finds Enemy and EnemyFly objects instead.
        LayerMask2 = ~(1 << LayerMask.NameToLayer("Unit")
            | 1 << LayerMask.NameToLayer("Player")
            | 1 << LayerMask.NameToLayer("Bullet")
            | 1 << LayerMask.NameToLayer("MyHouse")
            | 1 << LayerMask.NameToLayer("UnitLight")
            | 1 << LayerMask.NameToLayer("Platform")
            | 1 << LayerMask.NameToLayer("Item")
            | 1 << LayerMask.NameToLayer("MonsterHouse"));

        // Inverted mask for the type 3 check: both sides and most props are excluded, so only
        // layers left off the list, such as UnitLight, can reveal the ghost.
        LayerMask3 = ~(1 << LayerMask.NameToLayer("Unit")
            | 1 << LayerMask.NameToLayer("Player")
            | 1 << LayerMask.NameToLayer("EnemyFly")
            | 1 << LayerMask.NameToLayer("Enemy")
            | 1 << LayerMask.NameToLayer("Bullet")
            | 1 << LayerMask.NameToLayer("MonsterHouse")
            | 1 << LayerMask.NameToLayer("MyHouse")
            | 1 << LayerMask.NameToLayer("Platform")
            | 1 << LayerMask.NameToLayer("Item"));

        // Only bosses need this object, since only their death calls WinStage; for lower types the
        // field stays null.
        if (typeOfEnemy >= 12)
        {
            _UIGamePlay = GameObject.FindGameObjectWithTag("UIGamePlay");
        }
        _Player = GameObject.FindGameObjectWithTag("Player");
    }

    void SetDataEnemy()
    {
        // Worked example for type 0 at stage 3: health 500 * 1.2 = 600, and damage 140 * 1 / 4 =
        // 35 in integer math.
        HealthMaxEnemy = healthAllEnemy[typeOfEnemy] * hesoMau[GameManager.stage];
        damageEnemy = damageAllEnemy[typeOfEnemy] * hesoDamage[GameManager.stage] / (GameManager.stage + 1);
        currentHealthEnemy = HealthMaxEnemy;
        // Saved before any slow, so StartCold can restore it.
        currentspeed = speed;
    }

    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // The track state is compared by its string form against the attack animation names.
        // Finishing either attack resets the cooldown timer, so the enemy stands before it attacks
        // again; type 8 may then jump again.
        if (state.ToString() == AnimationEnemy[2] || state.ToString() == AnimationEnemy[4])
        {
            // Zero here starts the stand phase; the routines stand until the timer passes 1.5, 2
            // or 3 seconds.
            current_time = 0;
            isJump = false;
        }
        // The death animation ends either after get_hitPlayer kills the enemy or after a won
        // stage; its completion is the only place the object leaves GameManager.Enemy and is
        // destroyed.
        if (state.ToString() == AnimationEnemy[3])
        {
            GameManager.Enemy.Remove(gameObject);
            Destroy(gameObject);
        }
        // Runs for every completion, including each loop end of a looping walk or stand, which
        // lets the routines move again and rerolls countAttack.
        isAttacking = false;
        // Random.Range with ints excludes 3, so 0 or 1 (two chances in three) pick attack1 in Boss
        // and 2 picks attack2.
        int RandomAttack = Random.Range(0, 3);
        if (RandomAttack < 2)
        {
            countAttack = 0;
        }
        else
        {
            countAttack = 1;
        }
    }

    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the event named attack1_1 spawns the hit, so damage lands at that frame of the
        // animation rather than when it starts.
        if (e.ToString() == "attack1_1")
        {
            // Offsets place each effect relative to this enemy; types 12 to 15 and 17 tell attack1
            // from attack2 by the string form of the state.
            switch (typeOfEnemy)
            {
                case 0:
                    {
                        LoadResource("atkEnemy0", Vector3.zero);
                    }
                    break;
                case 1:
                    {
                        // Type 1 spawns both an effect and a projectile pushed left with force
                        // 200.
                        LoadResource("atkEnemy1", new Vector3(-1f, 0.5f, 0));
                        LoadBulletResource("blEnemy1", new Vector3(-1.8f, 0.6f, 0), 200);

                    }
                    break;
                case 2:
                    {
                        LoadResource("atkEnemy2", new Vector3(-0.6f, 2.1f, 0));
                        // Types 2 and 5 fire a bullet that is handed the target transform.
                        LoadBullet("blEnemy2", new Vector3(-0.6f, 2.1f, 0));
                    }
                    break;
                case 3:
                    {
                        LoadResource("atkEnemy3", Vector3.zero);
                    }
                    break;
                case 4:
                    {
                        LoadResource("atkEnemy4", Vector3.zero);
                    }
                    break;
                case 5:
                    {
                        LoadBullet("blEnemy5", new Vector3(-1.8f, 2.1f, 0));
                    }
                    break;
                case 6:
                    {
                        LoadResource("atkEnemy6", new Vector3(-1.5f, 0.4f, 0));
                        // Type 6 also hits every unit within 2 units to its left and slows the
                        // player.
                        Kill(2f, true);
                    }
                    break;
                case 7:
                    {
                        LoadResource("atkEnemy7", new Vector3(-0.9f, 0.45f, 0));
                        // Spawned at the target's position, which NormalEnemy stored in posPlayer
                        // when it started the attack.
                        GameObject g = Instantiate(Resources.Load("Enemy/atkEnemy7_2"), new Vector3(posPlayer.position.x, posPlayer.position.y, 0), Quaternion.identity) as GameObject;
                        g.GetComponent<Bullet>().damageBl = damageEnemy;
                    }
                    break;
                case 8:
                    {
                        LoadResource("atkEnemy8", new Vector3(0, 0.8f, 0));
                    }
                    break;
                case 9:
                    {
                        LoadResource("atkEnemy9", new Vector3(-1f, 0.8f, 0f));
                        // Type 9 hits within 1.8 units to its left, without the slow.
                        Kill(1.8f, false);
                    }
                    break;
                case 10:
                    {
                        LoadResource("atkEnemy10", new Vector3(-1f, 0, 0));
                    }
                    break;
                case 11:
                    {
                        // The x offset equals the target's horizontal distance, so the effect
                        // lands at the ally found by the cast, at this enemy's height.
                        LoadResource("atkEnemy11", new Vector3(posPlayer.position.x - transform.position.x, 0));
                    }
                    break;
                // A state string of attack1 means the first attack; anything else, in practice
                // attack2 chosen in Boss, spawns the second effect.
                case 12:
                    if (state.ToString() == "attack1")
                    {
                        LoadResource("atkEnemy12_1", new Vector3(0, 0.8f, 0));
                    }
                    else
                    {
                        LoadResource("atkEnemy12_2", Vector3.zero);
                    }
                    break;
                case 13:
                    if (state.ToString() == "attack1")
                    {
                        LoadResource("atkEnemy13_1", new Vector3(-0.5f, 0f, 0f));
                    }
                    else
                    {
                        LoadResource("atkEnemy13_2", new Vector3(-0.8f, 0.5f, 0f));
                    }
                    break;
                case 14:
                    if (state.ToString() == "attack1")
                    {
                        // Like type 11, the first attack lands at the target's x.
                        LoadResource("atkEnemy14_1", new Vector3(posPlayer.position.x - transform.position.x, 0));
                    }
                    else
                    {
                        LoadResource("atkEnemy14_2", new Vector3(0, 0.3f, 0f));
                    }
                    break;
                case 15:
                    if (state.ToString() == "attack1")
                    {
                        LoadResource("atkEnemy15_1", new Vector3(-1, 0f, 0));
                    }
                    else
                    {
                        LoadResource("atkEnemy15_2", new Vector3(-1f, 1.4f, 0f));
                    }
                    break;
                // Single effect, matching Boss always playing attack1 for type 16.
                case 16:
                    {
                        LoadResource("atkEnemy16_1", Vector3.zero);
                    }
                    break;
                case 17:
                    if (state.ToString() == "attack1")
                    {
                        LoadResource("atkEnemy17", new Vector3(-4f, 0f, 0));
                    }
                    else
                    {
                        // The second attack of type 17 reuses the type 4 effect.
                        LoadResource("atkEnemy4", new Vector3(-1f, 0, 0));
                    }
                    break;
            }
        }
    }

    // kéo dán resource vào tùy theo vị trí
    void LoadResource(string name, Vector3 pos)
    {
        // Loaded from the Enemy folder under Resources; the prefab needs a CompleteAnimEnemy
        // component or the damage assignment throws.
        GameObject AttackEnemy = Instantiate(Resources.Load("Enemy/" + name), transform.position + pos, Quaternion.identity) as GameObject;
        // Mirrored on x to face left, and parented so it moves and is destroyed with this enemy.
        AttackEnemy.transform.localScale = new Vector3(-1, 1, 1);
        AttackEnemy.transform.parent = transform;
        AttackEnemy.GetComponent<CompleteAnimEnemy>().damage = damageEnemy;
    }

    /// <summary>
    /// Unparented projectile: flipped to face left, launched by one leftward force, and given this
    /// enemy's damage.
    /// </summary>
    void LoadBulletResource(string name, Vector3 pos, float force)
    {
        GameObject g = (GameObject)Instantiate(Resources.Load("Enemy/" + name), transform.position + pos, Quaternion.identity);

        g.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
        g.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
        g.GetComponent<Bullet>().damageBl = damageEnemy;
    }

    /// <summary>
    /// Unlike LoadBulletResource, this applies no force; it hands the bullet the target transform
    /// in posP along with the damage.
    /// </summary>
    void LoadBullet(string name, Vector3 pos)
    {
        GameObject g = (GameObject)Instantiate(Resources.Load("Enemy/" + name), transform.position + pos, Quaternion.identity);
        g.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
        g.GetComponent<Bullet>().posP = posPlayer;
        g.GetComponent<Bullet>().damageBl = damageEnemy;
    }

    void Update()
    {
        // The timer runs even while dead, walking or attacking; only AnimationComplete resets it.
        current_time += Time.deltaTime;
        if (!isDeath)
        {
			if(typeOfEnemy < 11)
			{
				NormalEnemy();
			}
			else if (typeOfEnemy == 11)
            {
                NurseBuffHealth();
            }
			else if (typeOfEnemy > 11)
			{
				Boss();
			}
        }
    }

    /// <summary>
    /// Moves left one frame's worth while drifting toward the height of the target in hit; callers
    /// only call it when hit.collider is set. It climbs only while below y = -1 and descends only
    /// while above y = -2.5, with slope 0.5 unless the gap is within 0.2. Example: at y = -2 with
    /// the target at -1.5, the gap is 0.5, so it moves by (-1, 0.5) * speed * deltaTime.
    /// </summary>
    void checkUpdown()
    {
        if (transform.position.y < hit.collider.transform.position.y)
        {
            if (transform.position.y < -1)
            {
                if (transform.position.y - hit.collider.transform.position.y >= -0.2f)
                {
                    transform.Translate(new Vector2(-1, 0.2f) * speed * Time.deltaTime);
                }
                else
                {
                    transform.Translate(new Vector2(-1, 0.5f) * speed * Time.deltaTime);
                }
            }
            else
            {
                transform.Translate(-Vector2.right * speed * Time.deltaTime);
            }
        }
        else if (transform.position.y > hit.collider.transform.position.y)
        {
            if (transform.position.y > -2.5f)
            {
                if (transform.position.y - hit.collider.transform.position.y <= 0.2f)
                {
                    transform.Translate(new Vector2(-1, -0.2f) * speed * Time.deltaTime);
                }
                else
                {
                    transform.Translate(new Vector2(-1, -0.5f) * speed * Time.deltaTime);
                }
            }
            else
            {
                transform.Translate(-Vector2.right * speed * Time.deltaTime);
            }
        }
        else
        {
            transform.Translate(-Vector2.right * speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Types 2 and 5 only take bullet damage and show the number 2.5 units up. Other types take any
    /// damage unless ghostly, and may be slowed for 1 s or give the player life steal even while
    /// ghostly. A roll over 80 (19 of 100 values) multiplies damage by 1.5 in integer math, so 35
    /// becomes 52. The crit text is chosen by comparing with the original d, so a damage of 1 never
    /// shows as a crit.
    /// </summary>
    public void get_hitPlayer(int damage, bool isBullet, bool isCold = false, bool LifeSteal = false)
    {
        int d = damage;
        int rd = Random.Range(0, 100); //chí mạng x1.5
        if (!isDeath)
        {
            if (typeOfEnemy == 5 || typeOfEnemy == 2)
            {
                if (isBullet)
                {
                    if (rd > 80)
                    {
                        damage = damage * 3 / 2;
                    }
                    HealthMaxEnemy -= damage;
                    // Shifts the bar by the lost fraction of starting health; 60 damage on 600
                    // moves x by 0.1, and dividing the int by a float keeps the fraction.
                    clipHealthEnemy.ClipRect = new Rect(clipHealthEnemy.ClipRect.x + damage / currentHealthEnemy, 0, 1, 1);

                    if (damage > d)
                    {
                        GameObject BlE = Instantiate(SystemBlood2, transform.position + new Vector3(0f, 2.5f), Quaternion.identity) as GameObject;
                        BlE.GetComponent<TextmeshBlood>().Blood = damage;
                        BlE.GetComponent<TextmeshBlood>().isCrit = true;
                    }
                    else
                    {
                        GameObject BlE = Instantiate(SystemBlood, transform.position + new Vector3(0f, 2.5f), Quaternion.identity) as GameObject;
                        BlE.GetComponent<TextmeshBlood>().Blood = damage;
                    }
                }
            }
            else
            {
				if(!isGhost)
				{
	                if (rd > 80)
	                {
	                    damage = damage * 3 / 2;
	                }
	                HealthMaxEnemy -= damage;
	                clipHealthEnemy.ClipRect = new Rect(clipHealthEnemy.ClipRect.x + damage / currentHealthEnemy, 0, 1, 1);

	                if (damage > d)
	                {
	                    GameObject BlE = Instantiate(SystemBlood2, transform.position + new Vector3(0f, 0.5f), Quaternion.identity) as GameObject;
	                    BlE.GetComponent<TextmeshBlood>().Blood = damage;
	                    BlE.GetComponent<TextmeshBlood>().isCrit = true;
	                }
	                else
	                {
	                    GameObject BlE = Instantiate(SystemBlood, transform.position + new Vector3(0f, 0.5f), Quaternion.identity) as GameObject;
	                    BlE.GetComponent<TextmeshBlood>().Blood = damage;
	                }
				}
                if (isCold)
                {
                    Cold(1f);
                }
                if (LifeSteal)
                {
                    _Player.GetComponent<Player>().LifeStealEnemy();
                }
            }
        }

        // Checked outside the !isDeath block but guarded again, so death handling runs once.
        if (HealthMaxEnemy <= 0 && !isDeath)
        {
            isDeath = true;
            GameManager.countEnemy++;

            if (typeOfEnemy < 12)
            {
                // r runs from 0 to 99: 0 to 45 drops items (46 chances), 46 to 79 drops coins
                // (34), and 80 to 99 drops nothing; r = 45 goes to items because the first test
                // wins.
                int r = Random.Range(0, 100);
                if (r <= 45)
                {
                    InstanceItemDrop();
                }
                else if (r >= 45 && r < 80)
                {
                    StartCoroutine(InstanceCoinDrop());
                }
            }
            else
            {
                // Once this is set, NormalEnemy, NurseBuffHealth and Boss make every other enemy
                // play its dead animation.
                GameManager.isWin = true;
                _UIGamePlay.GetComponent<UIGamePlay>().WinStage();
                //Win game
            }

            // Collider off, so no further hits or casts find the body while the death animation
            // plays.
            GetComponent<Collider2D>().enabled = false;

            // Clears any slow, so the dead animation runs at normal speed until its completion
            // destroys the object.
            GetComponentInChildren<SkeletonAnimation>().timeScale = 1;
            GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, AnimationEnemy[3], false);

            if (EnemyKilled != null)
            {
                EnemyKilled(this, System.EventArgs.Empty);
            }
        }
    }

    // sinh ra ba loại item
    void InstanceItemDrop()
    {
        // Three drops, each told the enemy type and its index 0 to 2; the tall types 2 and 5 spawn
        // them higher.
        for (int index = 0; index < 3; index++)
        {
            GameObject itemDrop;
            if (typeOfEnemy == 2 || typeOfEnemy == 5)
            {
                itemDrop = Instantiate(Resources.Load("itemDrop"), transform.position + new Vector3(0f, 2f), Quaternion.identity) as GameObject;
            }
            else
            {
                itemDrop = Instantiate(Resources.Load("itemDrop"), transform.position + new Vector3(0f, 0.4f), Quaternion.identity) as GameObject;
            }
            itemDrop.GetComponent<ItemDrop>().type = typeOfEnemy;
            itemDrop.GetComponent<ItemDrop>().index = index;
        }
    }

    // sinh ra coin
    IEnumerator InstanceCoinDrop()
    {
        // Four coins, each thrown upward with a small random sideways push scaled by 350, such as
        // (0, 1.4) * 350 = (0, 490), and spaced by a short wait.
        Vector3 posInstance;
        if (typeOfEnemy == 2 || typeOfEnemy == 5)
        {
            posInstance = transform.position + new Vector3(0f, 2.5f);
        }
        else
        {
            posInstance = transform.position + new Vector3(0f, 0.5f);
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject cc = (GameObject)Instantiate(coin, posInstance, Quaternion.identity);
            cc.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(1.2f, 1.6f)) * 350);
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Xử lí nhảy
    /// </summary>
    void BombJump()
    {
        // Leaps to the target's position with height 3, one jump, over 0.4 s on a linear ease,
        // then calls Explode; posPlayer must be set first, as NormalEnemy does.
        transform.DOJump(posPlayer.position, 3, 1, 0.4f).SetEase(Ease.Linear).OnComplete(Explode);
    }

    /// <summary>
    /// Plays attack1 on landing; its attack1_1 event spawns the type 8 effect and its completion
    /// clears isJump, so the enemy can leap again.
    /// </summary>
    void Explode()
    {
        if (skeletonEnemy.AnimationName != AnimationEnemy[2])
        {
            skeletonEnemy.state.SetAnimation(0, AnimationEnemy[2], false);
            isAttacking = true;
        }
    }

    /// <summary>
    /// Routine for types below 11. While the stage is neither won nor lost, it casts a 0.1 by 5 box
    /// 50 units left. A target closer than distanceAttack and within 0.2 in height is attacked once
    /// the timer passes 1.5 s; before that the enemy stands. A target out of reach or at another
    /// height is approached through checkUpdown unless an attack is under way, and with no target
    /// the enemy walks straight left.
    /// </summary>
    void NormalEnemy()
    {
        if (!GameManager.isWin)
        {
            if (!GameManager.isLose)
            {
                hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, -Vector2.right, 50, LayerMask1);

				// Type 3 stays solid and visible left of x = 3; further right it becomes visible
				// only while something on a LayerMask3 layer lies within 4 units ahead.
				if(typeOfEnemy == 3)
				{
					if (transform.position.x > 3)
	                {
	                    hit2 = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, -Vector2.right, 4, LayerMask3);
	                    if (hit2.collider != null)
	                    {	                    	
	                        returnNormal();
	                    }
	                    else
	                    {
	                        returnGhost();
	                    }
	                }
	                else
	                {
	                    returnNormal();
	                }
				}

                if (hit.collider != null)
                {
                    distance = Vector3.Distance(hit.collider.transform.position, transform.position);
                    if (distance < distanceAttack)
                    {
                        if (Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
                        {
                            // A timer of exactly 1.5 matches neither branch and leaves the current
                            // animation for that frame.
                            if (current_time > 1.5f)
                            {
                                if (typeOfEnemy == 8)
                                {
                                    // isJump keeps the tween from restarting every frame;
                                    // AnimationComplete clears it after the attack.
                                    if (!isJump)
                                    {
                                        posPlayer = hit.collider.transform;
                                        isJump = true;
                                        BombJump();
                                    }

                                }
                                else
                                {
                                    isAttacking = true;
                                    // Starting attack1 only when it isn't already playing keeps
                                    // the animation from restarting on each frame while the timer
                                    // stays above 1.5.
                                    if (skeletonEnemy.AnimationName != AnimationEnemy[2])
                                    {
                                        posPlayer = hit.collider.transform;
                                        skeletonEnemy.state.SetAnimation(0, AnimationEnemy[2], false);
                                    }
                                }

                            }
                            else if (current_time < 1.5f)
                            {
                                // Setting isAttacking during the stand keeps the enemy in place
                                // between attacks instead of walking.
                                isAttacking = true;
                                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                                }
                            }
                        }
                        else
                        {
                            if (!isAttacking)
                            {
                                if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                                }
                                //trỏng xuống
                                checkUpdown();
                            }
                        }
                    }
                    else
                    {
                        if (!isAttacking)
                        {
                            if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                            {
                                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                            }
                            
                            checkUpdown();
                        }
                    }
                }
                else
                {
                    if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                    {
                        skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                    }
                    transform.Translate(-Vector2.right * speed * Time.deltaTime);
                }
            }
            else
            {
                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                {
                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                }
            }
        }//Win
        else
        {
            if (skeletonEnemy.AnimationName != AnimationEnemy[3])
            {
                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[3], false);
            }
        }
    }

    /// <summary>
    /// Same cycle as NormalEnemy for type 11, but the cast uses LayerMask2 and a box 3 units tall,
    /// so the target is another enemy; the cooldown here is 2 s.
    /// </summary>
    void NurseBuffHealth()
    {
        if (!GameManager.isWin)
        {
            if (!GameManager.isLose)
            {
                hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 3f), 0, -Vector2.right, 50, LayerMask2);
                if (hit.collider != null)
                {
                    distance = Vector3.Distance(hit.collider.transform.position, transform.position);
                    if (distance < distanceAttack)
                    {
                        if (Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
                        {
                            if (current_time > 2)
                            {
                                if (skeletonEnemy.AnimationName != AnimationEnemy[2])
                                {
                                    posPlayer = hit.collider.transform;
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[2], false);
                                    isAttacking = true;
                                }

                            }
                            else if (current_time < 2)
                            {
                                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                                    // Here isAttacking is set only when the stand starts, whereas
                                    // NormalEnemy sets it on every frame of the cooldown.
                                    isAttacking = true;
                                }

                            }
                        }
                        else
                        {
                            if (!isAttacking)
                            {
                                if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                                }

                                //trỏng xuống
                                checkUpdown();
                            }
                        }
                    }
                    else
                    {
                        if (!isAttacking)
                        {
                            if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                            {
                                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                            }
                            
                            checkUpdown();

                        }
                    }
                }
                else
                {
                    if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                    {
                        skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                    }
                    transform.Translate(-Vector2.right * speed * Time.deltaTime);
                }
            }
            else
            {
                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                {
                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                }
            }
        }//Win
        else
        {
            if (skeletonEnemy.AnimationName != AnimationEnemy[3])
            {
                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[3], false);
            }
        }
    }

    /// <summary>
    /// Same cycle for types above 11 with a 3 s cooldown; countAttack, rolled in AnimationComplete,
    /// chooses attack1 or attack2, and type 16 always uses attack1.
    /// </summary>
    void Boss()
    {
        if (!GameManager.isWin)
        {
            if (!GameManager.isLose)
            {
                hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, -Vector2.right, 50, LayerMask1);
                if (hit.collider != null)
                {
                    distance = Vector3.Distance(hit.collider.transform.position, transform.position);
                    if (distance < distanceAttack)
                    {
                        if (Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
                        {
                            if (current_time > 3)
                            {
                                isAttacking = true;
                                if (countAttack == 0)
                                {
                                    if (skeletonEnemy.AnimationName != AnimationEnemy[2])
                                    {
                                        posPlayer = hit.collider.transform;
                                        skeletonEnemy.state.SetAnimation(0, AnimationEnemy[2], false);
                                    }

                                }
                                else
                                {
                                    if (typeOfEnemy == 16)
                                    {
                                        if (skeletonEnemy.AnimationName != AnimationEnemy[2])
                                        {
                                            posPlayer = hit.collider.transform;
                                            skeletonEnemy.state.SetAnimation(0, AnimationEnemy[2], false);
                                        }
                                    }
                                    else
                                    {
                                        if (skeletonEnemy.AnimationName != AnimationEnemy[4])
                                        {
                                            posPlayer = hit.collider.transform;
                                            skeletonEnemy.state.SetAnimation(0, AnimationEnemy[4], false);
                                        }
                                    }

                                }

                            }
                            else if (current_time < 3)
                            {
                                isAttacking = true;
                                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                                }

                            }
                        }
                        else
                        {
                            if (!isAttacking)
                            {
                                if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                                {
                                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                                }
                                //trỏng xuống
                                checkUpdown();
                            }
                        }
                    }
                    else
                    {
                        if (!isAttacking)
                        {
                            if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                            {
                                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);
                            }
                            
                            checkUpdown();
                        }
                    }
                }
                else
                {
                    if (skeletonEnemy.AnimationName != AnimationEnemy[0])
                    {
                        skeletonEnemy.state.SetAnimation(0, AnimationEnemy[0], true);

                    }
                    transform.Translate(-Vector2.right * speed * Time.deltaTime);
                }
            }
            else
            {
                if (skeletonEnemy.AnimationName != AnimationEnemy[1])
                {
                    skeletonEnemy.state.SetAnimation(0, AnimationEnemy[1], true);
                }
            }
        }//Win
        else
        {
            if (skeletonEnemy.AnimationName != AnimationEnemy[3])
            {
                skeletonEnemy.state.SetAnimation(0, AnimationEnemy[3], false);
            }
        }
    }



    //Gây sát thương 1 lượt

    void Kill(float distanceAttack, bool isCold)
    {
        // Area hit for types 6 and 9: each live entry of GameManager.AllUnit closer than the
        // radius and with a smaller x takes damageEnemy through the handler for its tag. The
        // parameter hides the field of the same name, and the shared distance field is
        // overwritten.
        for (int i = 0; i < GameManager.AllUnit.Count; i++)
        {
            // Unity's bool test skips destroyed units still in the list.
            if (GameManager.AllUnit[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.AllUnit[i].transform.position);
                if (distance < distanceAttack)
                {
                    if (GameManager.AllUnit[i].transform.position.x < transform.position.x)
                    {
                        // Tags other than Player, Unit and MyHouse are ignored, and only the
                        // player receives the isCold slow.
                        if (GameManager.AllUnit[i].gameObject.tag == "Player")
                        {
                            GameManager.AllUnit[i].gameObject.GetComponent<Player>().get_hitEnemy(damageEnemy, isCold, false);
                        }
                        else if (GameManager.AllUnit[i].gameObject.tag == "Unit")
                        {
                            GameManager.AllUnit[i].gameObject.GetComponent<Unit>().get_hit(damageEnemy, false);
                        }
                        else if (GameManager.AllUnit[i].gameObject.tag == "MyHouse")
                        {
                            GameManager.AllUnit[i].gameObject.GetComponent<MyHouse>().get_hitEnemy(damageEnemy);
                        }
                    }

                }
            }

        }
    }

    /// <summary>
    /// Heals the live health, capped at the starting value. With a start of 800 and health 500, a
    /// buff of 200 gives 700, so the bar moves back by 0.25. A buff of 400 would exceed 800, so
    /// health is set to 800 and the bar reset to full.
    /// </summary>
    public void Buff(int HealthBuff)
    {
        HealthMaxEnemy += HealthBuff;

        if (HealthMaxEnemy < currentHealthEnemy)
        {
            clipHealthEnemy.ClipRect = new Rect(clipHealthEnemy.ClipRect.x - HealthBuff / currentHealthEnemy, 0, 1, 1);
        }
        else
        {
            HealthMaxEnemy = currentHealthEnemy;
            clipHealthEnemy.ClipRect = new Rect(0, 0, 1, 1);
        }
    }

	/// <summary>
	/// Makes type 3 solid and opaque; with its collider on, casts and hits reach it again.
	/// </summary>
	void returnNormal()
	{
		isGhost = false;
        GetComponent<Collider2D>().enabled = true;
        skeletonEnemy.skeleton.a = 1;
	}

	/// <summary>
	/// Ghost state: collider off so nothing finds or hits it, and alpha 0.7 as in Start.
	/// </summary>
	void returnGhost()
	{
        isGhost = true;
        GetComponent<Collider2D>().enabled = false;
        skeletonEnemy.skeleton.a = 0.7f;
        
	}

    /// <summary>
    /// 0 plays attack1 and 1 plays attack2 in Boss; the value is rerolled after every animation
    /// completion.
    /// </summary>
    int countAttack;
    /// <summary>
    /// Stopping the previous coroutine first means a new hit replaces the old timer; two Cold(1)
    /// calls 0.5 s apart keep the enemy slowed until 1 s after the second.
    /// </summary>
    public void Cold(float _t)
    {
        StopCoroutine(coroutine);
        coroutine = StartCold(_t);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Cuts move and animation speed to a tenth for the given time and keeps one EffCold child at
    /// 0.4 up, destroying any effect from an earlier call first. Afterwards both speeds return to
    /// their base values.
    /// </summary>
    IEnumerator StartCold(float time)
    {
        speed = currentspeed * 0.1f;
        if (Effcd != null)
        {
            Destroy(Effcd);
        }

        Effcd = Instantiate(Resources.Load("EffCold")) as GameObject;
        Effcd.transform.parent = transform;
        Effcd.transform.localPosition = new Vector3(0, 0.4f);
        skeletonEnemy.timeScale = 0.1f;
        yield return new WaitForSeconds(time);
        if (Effcd != null)
        {
            Destroy(Effcd);
        }
        skeletonEnemy.timeScale = 1f;
        speed = currentspeed;
    }
}
