/*
 * Drives a Spine-animated fighter that registers itself in GameManager.AllUnit, takes its stats
 * from its type and GameManager.levelUnit, and each frame box-casts right to choose between
 * moving, idling and attacking. Update only picks animations. Damage is dealt when Spine raises
 * the "attack1_1" event (ActiveSkill), and the cooldown and attack flags are reset when an
 * animation completes (AnimationComplete). The hit, distance and posBuff fields carry the last
 * target from Update to these callbacks. Incoming damage arrives through get_hit, which may start
 * Poison, and Buff heals; both move a clipped health bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Unit : MonoBehaviour
{
	// Spine Skeleton
	private SkeletonAnimation skeletonUnit;
	/// <summary>
	/// Code refers to these by index (0 walk, 1 stand, 2 attack1, 3 dead1, 4 attack_45), so
	/// reordering changes behaviour.
	/// </summary>
	private string[] nameAnimation = new string[] { "walk", "stand", "attack1", "dead1", "attack_45" };

	// Position attack
	public Transform attack;

	// Layermask
	private LayerMask LayerMask1, LayerMask2, LayerMask3;

	// Raycast
	private RaycastHit2D hit;

	// Scale HealthBar
	public tk2dClippedSprite clipHealthUnit;

	// Save
	private Transform posBuff;

	public GameObject SystemBlood, EffPoison;
	public float healthMaxUnit, currentHealthUnit, distanceAttack;
	/// <summary>
	/// current_time starts at 3 so the first attack can begin at once, past both the 1.5 and 2
	/// second thresholds.
	/// </summary>
	private float distance, current_time = 3f, speed = 1f, currentspeed;

	// StatusPlayer
	private bool isDeath, isRun, isAnimFly, isAttacking, isPoison;


	//Infomation
	public int typeOfUnit;
	private int damageUnit, armorUnit, damageRate;

	/// <summary>
	/// One row per typeOfUnit, with columns for base HP, damage and armor, as read by SetDataUnit.
	/// </summary>
	private int[][] baseInfoUnit = new int[][]{
		new int[] { 990, 88, 132 }, 		//Unit0
		new int[] { 473, 207, 51 }, 		//Unit1
		new int[] { 387, 118, 41 }, 		//Unit2
		new int[] { 440, 449, 55 }, 		//Unit3
		new int[] { 550, 633, 66 }, 		//Unit4
		new int[] { 1650, 11385, 50 }, 		//Unit5
		new int[] { 15345, 19305, 880 } 	//Unit6
	};

	/// <summary>
	/// Indexed [type][stat][level - 1] with stats HP, damage and armor; 11 entries allow levels 1
	/// to 11. Example: unit 0 at level 3 gets HP 990 + 297 = 1287, damage 88 + 155 = 243 and armor
	/// 132 + 33 = 165.
	/// </summary>
	private int[][][] IncreaseinfoUnit = new int[][][] { 
		new int[][] {
			new int[] { 0, 99, 297, 594, 990, 1485, 2079, 2772, 3564, 4455, 4455}, 	//Unit 0 HP
			new int[] { 0, 62, 155, 290, 484, 751, 1107, 1565, 2142, 2852, 4455}, 	//Unit 0 Damage
			new int[] { 0, 9, 33, 67, 112, 167, 231, 303, 385, 473, 4455} 			//Unit 0 Armor
		},
		new int[][] {
			new int[] { 0, 56, 163, 324, 541, 816, 1151, 1551, 2017, 2552, 4455}, 	//Unit 1 HP
			new int[] { 0, 192, 466, 896, 1476, 2278, 3348, 4734, 6483, 8640, 4455}, //Unit 1 Damage
			new int[] { 0, 6, 16, 32, 54, 82, 115, 154, 199, 251, 4455} 			//Unit 1 Armor
		},
		new int[][] {
			new int[] { 0, 45, 131, 259, 433, 653, 922, 1239, 1609, 2033, 4455}, 	//Unit 2 HP
			new int[] { 0, 95, 232, 436, 726, 1127, 1661, 2351, 3221, 4291, 4455}, 	//Unit 2 Damage
			new int[] { 0, 6, 18, 34, 58, 87, 124, 169, 223, 285, 4455} 			//Unit 2 Armor
		},
		new int[][] {
			new int[] { 0, 63, 179, 352, 586, 888, 1265, 1719, 2258, 2887, 4455}, 	//Unit 3 HP
			new int[] { 0, 218, 545, 1028, 1713, 2648, 3882, 5460, 7431, 9841, 4455}, //Unit 3 Damage
			new int[] { 0, 6, 18, 38, 63, 96, 137, 185, 242, 308, 4455} 			//Unit 3 Armor
		},
		new int[][] {
			new int[] { 0, 68, 195, 388, 646, 976, 1381, 1864, 2428, 3080, 4455}, 	//Unit 4 HP
			new int[] { 0, 120, 325, 628, 1047, 1597, 2294, 3152, 4188, 5417, 4455}, //Unit 4 Damage
			new int[] { 0, 7, 22, 45, 74, 113, 160, 216, 281, 357, 4455} 			//Unit 4 Armor
		},
		new int[][] {
			new int[] { 0, 242, 484, 726, 968, 1210, 1452, 1694, 1936, 2178, 4455}, 	//Unit 5 HP
			new int[] { 0, 1705, 3410, 5115, 6820, 8525, 10230, 11935, 13640, 15345, 4455}, //Unit 5 Damage
			new int[] { 0, 7, 13, 20, 26, 33, 40, 46, 53, 60, 4455} 			        //Unit 5 Armor
		},
		new int[][] {
			new int[] { 0, 1760, 3520, 5280, 7040, 8800, 10560, 12320, 14080, 15840, 4455}, 	//Unit 6 HP
			new int[] { 0, 2310, 4620, 6930, 9240, 11550, 13860, 16170, 18480, 20790, 4455}, 	//Unit 6 Damage
			new int[] { 0, 85, 171, 257, 343, 429, 514, 600, 686, 772, 4455} 			        //Unit 6 Armor
		}
	};

	void OnEnable()
	{
		GameManager.AllUnit.Add(this.gameObject);
	}

	// Use this for initialization
	void Start()
	{
		skeletonUnit = GetComponent<SkeletonAnimation>();

		// Complete drives the cooldown and death cleanup, and Event drives the actual hit, so both
		// must be attached before Update starts attacks.
		skeletonUnit.state.Complete += AnimationComplete;
		skeletonUnit.state.Event += ActiveSkill;

		// LayerMask1 also drops EnemyFly, so types using it ignore that layer; LayerMask3 is the
		// same list without EnemyFly and serves types 1 and 2, which have an angled attack for it.
		// Each mask is the complement of the listed layers.
		LayerMask1 = ~((1 << LayerMask.NameToLayer("Unit"))
						| (1 << LayerMask.NameToLayer("Player"))
						| (1 << LayerMask.NameToLayer("EnemyFly"))
						| (1 << LayerMask.NameToLayer("Bullet"))
						| (1 << LayerMask.NameToLayer("UnitLight"))
						| (1 << LayerMask.NameToLayer("MyHouse"))
						| (1 << LayerMask.NameToLayer("Platform"))
						| (1 << LayerMask.NameToLayer("Item")));
		LayerMask2 = ~((1 << LayerMask.NameToLayer("Enemy"))
						| (1 << LayerMask.NameToLayer("Bullet"))
						| (1 << LayerMask.NameToLayer("MyHouse"))
						| (1 << LayerMask.NameToLayer("MonsterHouse"))
						| (1 << LayerMask.NameToLayer("Platform"))
						| (1 << LayerMask.NameToLayer("Item")));
		LayerMask3 = ~((1 << LayerMask.NameToLayer("Unit"))
						| (1 << LayerMask.NameToLayer("Player"))
						| (1 << LayerMask.NameToLayer("Bullet"))
						| (1 << LayerMask.NameToLayer("UnitLight"))
						| (1 << LayerMask.NameToLayer("MyHouse"))
						| (1 << LayerMask.NameToLayer("Platform"))
						| (1 << LayerMask.NameToLayer("Item")));

		// Types 2 and 4 skip the run-in phase; for other types isRun stays true until the appear2
		// animation completes.
		if (typeOfUnit == 4 || typeOfUnit == 2)
		{
			isRun = false;
			isAnimFly = true;
		}
		else
		{
			isRun = true;
		}

		SetDataUnit();
	}

	// Update is called once per frame
	void Update()
	{
		// Accumulates every frame, even while dead or attacking; AnimationComplete sets it back to
		// 0 after attack1.
		current_time += Time.deltaTime;

		if (!isDeath && !GameManager.isLose && !GameManager.isWin)
		{
			if (typeOfUnit != 4)
			{
				if (typeOfUnit == 1 || typeOfUnit == 2)
				{
					hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, Vector2.right, 50, LayerMask3);
				}
				else
				{
					hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, Vector2.right, 50, LayerMask1);
				}
				if (hit.collider != null)
				{
					distance = Vector3.Distance(hit.collider.transform.position, this.transform.position);
					// Triggered once, one unit before attack range: isAnimFly blocks repeats, and
					// isAttacking holds movement until appear2 finishes and clears isRun.
					if (!isAnimFly && distance < distanceAttack + 1)
					{
						if (skeletonUnit.AnimationName != "appear2")
						{
							skeletonUnit.state.SetAnimation(0, "appear2", false);
						}
						isAnimFly = true;
						isAttacking = true;
					}
					if (distance < distanceAttack)
					{
						// Attacks only when vertically aligned within 0.2; otherwise the unit
						// keeps moving toward the target's height.
						if (Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
						{
							if (!isRun)
							{
								// At exactly 1.5 seconds neither branch runs for that frame. The
								// AnimationName check keeps a running attack from restarting every
								// frame.
								if (current_time > 1.5f)
								{

									isAttacking = true;

									if (typeOfUnit == 1 || typeOfUnit == 2)
									{
										if (hit.collider.tag == "EnemyFly")
										{
											if (skeletonUnit.AnimationName != nameAnimation[4])
											{
												// posBuff keeps the target from when the attack
												// began; types 4 and 5 place their effect at its x
												// when the event fires.
												posBuff = hit.collider.transform;
												skeletonUnit.state.SetAnimation(0, nameAnimation[4], false);
											}
										}
										else
										{
											if (skeletonUnit.AnimationName != nameAnimation[2])
											{
												posBuff = hit.collider.transform;
												skeletonUnit.state.SetAnimation(0, nameAnimation[2], false);
											}
										}
									}
									else
									{
										if (skeletonUnit.AnimationName != nameAnimation[2])
										{
											posBuff = hit.collider.transform;
											skeletonUnit.state.SetAnimation(0, nameAnimation[2], false);
										}
									}
								}
								else if (current_time < 1.5f)
								{

									isAttacking = true;

									if (skeletonUnit.AnimationName != nameAnimation[1])
									{
										skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
									}
								}
							}
						}
						else
						{
							if (!isAttacking)
							{
								if (isRun)
								{
									if (skeletonUnit.AnimationName != "appear1")
									{
										skeletonUnit.state.SetAnimation(0, "appear1", true);
									}
									// During the run-in phase the unit moves at a fixed 5 units
									// per second instead of speed.
									transform.Translate(Vector2.right * 5f * Time.deltaTime);
								}
								else
								{
									if (skeletonUnit.AnimationName != nameAnimation[0])
									{
										skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
									}
									checkUpdown();
								}
							}
						}
					}
					else
					{
						if (!isAttacking)
						{
							if (isRun)
							{
								if (skeletonUnit.AnimationName != "appear1")
								{
									skeletonUnit.state.SetAnimation(0, "appear1", true);
								}
								transform.Translate(Vector2.right * 5f * Time.deltaTime);
							}
							else
							{
								if (skeletonUnit.AnimationName != nameAnimation[0])
								{
									skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
								}
								checkUpdown();
							}
						}
					}
				}
				else
				{
					// No target at all: walk straight right at speed, without the vertical
					// correction.
					if (skeletonUnit.AnimationName != nameAnimation[0])
					{
						skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
					}
					transform.Translate(Vector2.right * speed * Time.deltaTime);
				}
			}
			else
			{
				// Type 4 uses LayerMask2 and a 2 second cooldown, and sets isAttacking only when
				// the animation actually changes.
				hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5), 0, Vector2.right, 50, LayerMask2);
				if (hit.collider != null)
				{
					distance = Vector3.Distance(hit.collider.transform.position, this.transform.position);
					if (distance < distanceAttack)
					{
						if (Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
						{
							if (current_time > 2f)
							{
								if (skeletonUnit.AnimationName != nameAnimation[2])
								{
									posBuff = hit.collider.transform;
									skeletonUnit.state.SetAnimation(0, nameAnimation[2], false);
									isAttacking = true;
								}
							}
							else if (current_time < 2f)
							{
								if (skeletonUnit.AnimationName != nameAnimation[1])
								{
									skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
									isAttacking = true;
								}
							}
						}
						else
						{
							if (!isAttacking)
							{
								if (skeletonUnit.AnimationName != nameAnimation[0])
								{
									skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
								}
								checkUpdown();
							}
						}
					}
					else
					{
						if (!isAttacking)
						{
							if (skeletonUnit.AnimationName != nameAnimation[0])
							{
								skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
							}
							checkUpdown();
						}
					}
				}
				else
				{
					if (skeletonUnit.AnimationName != nameAnimation[0])
					{
						skeletonUnit.state.SetAnimation(0, nameAnimation[0], true);
					}
					transform.Translate(Vector2.right * speed * Time.deltaTime);
				}
			}
		}
		else if (GameManager.isWin || GameManager.isLose)
		{
			// After a win or loss only the stand loop plays; a dead unit matches neither branch,
			// so its death animation finishes.
			if (skeletonUnit.AnimationName != nameAnimation[1])
			{
				skeletonUnit.state.SetAnimation(0, nameAnimation[1], true);
			}
		}
	}

	void SetDataUnit()
	{
		// healthMaxUnit is the value that hits reduce, while currentHealthUnit keeps the starting
		// amount used for health-bar fractions and the Buff cap.
		healthMaxUnit = baseInfoUnit[typeOfUnit][0] + IncreaseinfoUnit[typeOfUnit][0][GameManager.levelUnit[typeOfUnit] - 1];
		damageUnit = baseInfoUnit[typeOfUnit][1] + IncreaseinfoUnit[typeOfUnit][1][GameManager.levelUnit[typeOfUnit] - 1];
		armorUnit = baseInfoUnit[typeOfUnit][2] + IncreaseinfoUnit[typeOfUnit][2][GameManager.levelUnit[typeOfUnit] - 1];

		currentHealthUnit = healthMaxUnit;
		currentspeed = speed;
		// One percent of starting HP, truncated, is the minimum damage of any hit: 1287 HP gives
		// 12.
		damageRate = (int)(currentHealthUnit / 100);
	}

	/// <summary>
	/// The state's string form is compared to animation names; any completion clears isAttacking,
	/// and completing dead1 removes the unit.
	/// </summary>
	void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
	{
		if (state.ToString() == nameAnimation[2])
		{
			current_time = 0;
		}
		else if (state.ToString() == "appear2")
		{
			isRun = false;
		}

		if (state.ToString() == nameAnimation[3])
		{
			Destroy(gameObject);
		}
		isAttacking = false;
	}

	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// Only this named event deals damage, so an attack animation without it does nothing.
		if (e.ToString() == "attack1_1")
		{
			switch (typeOfUnit)
			{
				case 0:
					AudioController.Instance.SoundUnit1();
					LoadResourceEffect("atkUnit0", new Vector3(1.25f, 0.5f, 0));
					// Anything other than an Enemy-tagged collider is assumed to carry
					// MonsterHouse, which is hit only within reach.
					if (hit.collider.gameObject.tag == "Enemy")
					{
						// Uses a fixed 2.2 radius rather than distanceAttack, and hits every enemy
						// in front within it, not just the cast target.
						KillEnemy(2.2f);
					}
					else if (distance < distanceAttack)
					{
						hit.collider.gameObject.GetComponent<MonsterHouse>().get_hit(damageUnit);
					}
					break;
				case 1:
					AudioController.Instance.SoundUnit2();
					if (state.ToString() == "attack1")
					{
						LoadResourceBulletEffect("atkUnit1", new Vector3(0.4f, 0.6f, 0), 0);
						StartCoroutine(bulletofUnit1(new Vector3(0.5f, 0.6f), 0, Vector2.right));
					}
					else
					{
						// Angled shots aim 1.8 above the target: an offset of (3, 3) gives 45
						// degrees.
						Vector3 direction = ((hit.collider.transform.position + new Vector3(0, 1.8f, 0)) - this.transform.position);
						float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
						LoadResourceBulletEffect("atkUnit1", new Vector3(0.4f, 0.85f, 0), 30f);
						StartCoroutine(bulletofUnit1(new Vector3(0.5f, 0.85f), angle, direction));
					}
					break;
				case 2:
					AudioController.Instance.SoundUnit3();
					if (state.ToString() == "attack1")
					{
						LoadResourceBulletEffect("atkUnit2", new Vector3(0.4f, 0.6f), 0);
						LoadBullet("bulletUnit", new Vector3(0.5f, 0.6f, 0), 400, 0, Vector2.right);
					}
					else
					{
						Vector3 direction = ((hit.collider.transform.position + new Vector3(0, 1.8f, 0)) - this.transform.position);
						float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
						LoadResourceBulletEffect("atkUnit2", new Vector3(0.4f, 0.85f), 30f);
						LoadBullet("bulletUnit", new Vector3(0.5f, 0.8f, 0), 400, angle, direction);
					}
					break;
				case 3:
					AudioController.Instance.SoundUnit4();
					LoadResourceEffect("atkUnit3", new Vector3(0.5f, 0.6f, 0));
					break;
				case 4:
					AudioController.Instance.SoundUnit5();
					// The effect keeps the unit's height and is shifted horizontally to the x
					// stored when the attack began.
					LoadResourceEffect("atkUnit4", new Vector3(posBuff.transform.position.x - transform.position.x, 0, 0));
					break;
				case 5:
					AudioController.Instance.SoundUnit6();
					LoadResourceEffect("atkUnit5", new Vector3(posBuff.transform.position.x - transform.position.x, 0, 0));
					break;
				case 6:
					AudioController.Instance.SoundUnit7();
					LoadResourceEffect("atkUnit6", Vector3.zero);
					break;
			}
		}
	}

	/// <summary>
	/// Fires three bullets 0.12 seconds apart, all with the direction captured when the event
	/// fired, so the burst does not follow a moving target.
	/// </summary>
	IEnumerator bulletofUnit1(Vector3 pos, float angle1, Vector2 dir1)
	{
		for (int i = 0; i < 3; i++)
		{
			LoadBullet("bulletUnit", pos, 450, angle1, dir1);
			yield return new WaitForSeconds(0.12f);
		}
	}

	void LoadResourceEffect(string name, Vector3 pos)
	{
		// The prefab must carry FinishAnim, since damage is handed to it here.
		GameObject clone = Instantiate(Resources.Load("Unit/" + name), this.transform.position + pos, Quaternion.identity) as GameObject;
		clone.GetComponent<FinishAnim>().isright = true;
		clone.GetComponent<FinishAnim>().damage = damageUnit;
	}

	void LoadResourceBulletEffect(string name, Vector3 pos, float angle)
	{
		Instantiate(Resources.Load("Unit/" + name), this.transform.position + pos, Quaternion.Euler(new Vector3(0, 0, angle)));
	}

	void LoadBullet(string name, Vector3 Pos, float force, float angle, Vector2 dir)
	{
		GameObject clone = Instantiate(Resources.Load("Bullet/" + name), this.transform.position + Pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
		// dir is not normalized, so angled shots push harder the farther the target is; every
		// bullet is destroyed 0.45 seconds after spawning.
		clone.GetComponent<Rigidbody2D>().AddForce(dir * force);
		clone.GetComponent<Bullet>().damageBl = damageUnit;
		Destroy(clone, 0.45f);
	}

	void checkUpdown()
	{
		// Always moves right, adding upward motion only below y = -1 and downward motion only
		// above y = -2.5; the slope is 0.2 within 0.2 of the target's height and 0.5 otherwise.
		// Example: y -2 with the target at -1.5 gives a difference of -0.5, so (1, 0.5) is used.
		if (transform.position.y < hit.collider.transform.position.y)
		{
			if (transform.position.y < -1)
			{
				if (transform.position.y - hit.collider.transform.position.y >= -0.2f)
				{
					transform.Translate(new Vector2(1f, 0.2f) * speed * Time.deltaTime);
				}
				else
				{
					transform.Translate(new Vector2(1f, 0.5f) * speed * Time.deltaTime);
				}
			}
			else
			{
				transform.Translate(Vector2.right * speed * Time.deltaTime);
			}
		}
		else if (transform.position.y > hit.collider.transform.position.y)
		{
			if (transform.position.y > -2.5f)
			{
				if (transform.position.y - hit.collider.transform.position.y <= 0.2f)
				{
					transform.Translate(new Vector2(1f, -0.2f) * speed * Time.deltaTime);
				}
				else
				{
					transform.Translate(new Vector2(1f, -0.5f) * speed * Time.deltaTime);
				}
			}
			else
			{
				transform.Translate(Vector2.right * speed * Time.deltaTime);
			}

		}
		else
		{
			transform.Translate(Vector2.right * speed * Time.deltaTime);
		}
	}

	public void get_hit(int damage, bool isPs = false)
	{
		// Example: damage 300 against armor 165 deals 135; damage 170 would deal 5, which is
		// raised to the 12 minimum.
		int resultdamage = (damage - armorUnit);
		if (resultdamage < damageRate)
		{
			resultdamage = damageRate;
		}

		healthMaxUnit -= resultdamage;
		// A poison hit starts only one Poison run at a time, and the tick damage is based on this
		// hit's reduced damage.
		if (!isPoison && isPs)
		{
			isPoison = true;
			StartCoroutine(Poison(resultdamage));
		}

		// The bar shifts left by the lost fraction of starting HP: 135 / 1287 moves it about
		// 0.105.
		clipHealthUnit.ClipRect = new Rect(clipHealthUnit.ClipRect.x - (resultdamage / currentHealthUnit), 0, 1, 1);
		GameObject blood = Instantiate(SystemBlood, this.transform.position + new Vector3(0f, 0.5f, 0), Quaternion.identity) as GameObject;
		blood.GetComponent<TextmeshBlood>().Blood = resultdamage;
		// isDeath makes this run once: the collider is turned off, dead1 plays, and
		// AnimationComplete destroys the object when it ends.
		if (healthMaxUnit <= 0 && !isDeath)
		{
			isDeath = true;
			GetComponent<Collider2D>().enabled = false;
			GetComponent<SkeletonAnimation>().state.SetAnimation(0, nameAnimation[3], false);
			GameManager.numberUnitBattle[typeOfUnit]--;
		}
	}

	/// <summary>
	/// The parameter hides the field of the same name. Null or destroyed entries are skipped, only
	/// enemies at or ahead of the unit's x are hit, and the shared distance field is overwritten.
	/// </summary>
	void KillEnemy(float distanceAttack)
	{
		for (int i = 0; i < GameManager.Enemy.Count; i++)
		{
			if (GameManager.Enemy[i])
			{
				distance = Vector3.Distance(this.transform.position, GameManager.Enemy[i].transform.position);
				if (distance < distanceAttack)
				{
					if (GameManager.Enemy[i].transform.position.x >= this.transform.position.x)
					{
						GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damageUnit, false, false, false);
					}
				}
			}
		}
	}

	public void Buff(int HealthBuff)
	{
		// Below the starting HP the bar grows by the healed fraction; at or above it HP is capped
		// and the bar is reset to full. Example: +200 HP with 1287 starting HP adds about 0.155.
		healthMaxUnit += HealthBuff;
		if (healthMaxUnit < currentHealthUnit)
		{
			clipHealthUnit.ClipRect = new Rect(clipHealthUnit.ClipRect.x + (HealthBuff / currentHealthUnit), 0, 1, 1);
		}
		else 
		{
			healthMaxUnit = currentHealthUnit;
			clipHealthUnit.ClipRect = new Rect(0, 0, 1, 1);
		}
	}

	IEnumerator Poison(int damage)
	{
		// Each tick deals a quarter of the triggering hit, 8 ticks 0.5s apart, so 200% of that hit
		// in total over 4s. The tick that takes the last HP kills the unit as a hit does.
		int crrdamage = damage / 4;
		EffPoison.SetActive(true);
		for (int i = 0; i < 8; i++)
		{
			yield return new WaitForSeconds(0.5f);
			// Ticks stop hurting once HP reaches 0, but the loop still waits out all 8 ticks
			// before clearing isPoison and hiding the effect.
			if (healthMaxUnit > 0)
			{
				healthMaxUnit -= crrdamage;

				clipHealthUnit.ClipRect = new Rect(clipHealthUnit.ClipRect.x - (crrdamage / currentHealthUnit), 0, 1, 1);
				GameObject blood = Instantiate(SystemBlood, this.transform.position + new Vector3(0f, 0.5f, 0), Quaternion.identity) as GameObject;
				blood.GetComponent<TextmeshBlood>().Blood = crrdamage;
				if (healthMaxUnit <= 0 && !isDeath)
				{
					isDeath = true;
					GetComponent<Collider2D>().enabled = false;
					GetComponent<SkeletonAnimation>().state.SetAnimation(0, nameAnimation[3], false);
					GameManager.numberUnitBattle[typeOfUnit]--;
				}
			}
		}

		isPoison = false;
		EffPoison.SetActive(false);
	}

}
