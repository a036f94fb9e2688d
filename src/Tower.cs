/*
 * Runs a stationary turret that, while neither GameManager.isWin nor isLose is set, box-casts each
 * frame from pointRay and fires at the first collider it finds once that collider is within
 * distanceAttack of the tower. Start fixes the layer filters and the damage from typeOfTower and
 * GameManager's level data. Update passes the cast result to attack() through the hit field. Types
 * 0 and 1 scan rightward and type 2 scans leftward, and one timer gates firing and resets after
 * each shot.
 */
using UnityEngine;


public class Tower : MonoBehaviour
{
	// Raycast
	private RaycastHit2D hit;

	// Position pointRay
	public Transform pointRay, pointAttack;

	// Layermask
	private LayerMask LayerMask1, LayerMask2;

	// Distance
	public float distanceAttack;
	private float distance;

	// Timer
	private float current_time;

	// StatusPlayer
	private bool isAttacking;

	//Infomation
	public int typeOfTower;
	private int damageTower;

	//Level
	private int IncreaseTower3;
	/// <summary>
	/// Bonus damage indexed by level minus one, so level 1 adds 0 and valid levels run 1 to 10;
	/// type 0 reads IncreaseTower1, types 1 and 2 read IncreaseTower2.
	/// </summary>
	private int[] IncreaseTower1 = new int[] { 0, 220, 543, 1012, 1693, 2628, 3869, 5470, 7480, 9944 };
	private int[] IncreaseTower2 = new int[] { 0, 261, 653, 1232, 2054, 3175, 4653, 6542, 8901, 11785 };

	// Use this for initialization
	void Start()
	{
		// Each mask is the complement of the listed layers, so the cast reports colliders on every
		// layer except these.
		LayerMask1 = ~((1 << LayerMask.NameToLayer("Unit"))
						| (1 << LayerMask.NameToLayer("Player"))
						| (1 << LayerMask.NameToLayer("Bullet"))
						| (1 << LayerMask.NameToLayer("UnitLight"))
						| (1 << LayerMask.NameToLayer("MyHouse"))
						| (1 << LayerMask.NameToLayer("Platform"))
						| (1 << LayerMask.NameToLayer("Item")));
		LayerMask2 = ~((1 << LayerMask.NameToLayer("Enemy"))
						| (1 << LayerMask.NameToLayer("Bullet"))
						| (1 << LayerMask.NameToLayer("EnemyFly"))
						| (1 << LayerMask.NameToLayer("MonsterHouse"))
						| (1 << LayerMask.NameToLayer("Platform"))
						| (1 << LayerMask.NameToLayer("Item")));

		// Integer division raises the type-2 bonus once every 40 stages: key_stage 79 gives 80 /
		// 40 = 2, so damage is 200 + 653 = 853. The index stays in range only while key_stage is
		// below 399.
		IncreaseTower3 = (GameManager.key_stage + 1) / 40;

		switch (typeOfTower)
		{
			case 0:
				// Example: levelTower[1] = 3 gives 346 + IncreaseTower1[2] = 346 + 543 = 889.
				damageTower = 346 + IncreaseTower1[(GameManager.levelTower[1] - 1)];
				break;
			case 1:
				damageTower = 550 + IncreaseTower2[(GameManager.levelTower[2] - 1)];
				break;
			case 2:
				damageTower = 200 + IncreaseTower2[IncreaseTower3];
				break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The timer runs every frame, even with no target, so an idle tower fires as soon as
		// something enters range.
		current_time += Time.deltaTime;
		if (!GameManager.isWin && !GameManager.isLose)
		{
			if (typeOfTower < 2)
			{
				// A 0.1 by 5 box is swept 50 units, and only the first collider counts; the range
				// check below measures from the tower's transform, not from pointRay.
				hit = Physics2D.BoxCast(pointRay.position, new Vector2(0.1f, 5), 0, Vector2.right, 50, LayerMask1);
			}
			else
			{
				hit = Physics2D.BoxCast(pointRay.position, new Vector2(0.1f, 5), 0, -Vector2.right, 50, LayerMask2);
			}
			if (hit.collider != null)
			{
				distance = Vector3.Distance(hit.collider.transform.position, this.transform.position);
				if (distance < distanceAttack)
				{
					attack();
				}
			}
		}
	}

	public void attack()
	{
		// Reads the hit stored by Update, so it needs a cast that found a collider. Cooldown is 1
		// second for type 0 and 2 seconds otherwise, counted from the last shot.
		if (typeOfTower == 0)
		{
			if (current_time > 1f)
			{
				if (hit.collider.tag == "EnemyFly")
				{
					// Flying targets are aimed 2 units above their position. The force is the raw
					// offset times 700, so farther targets get a harder push: offset (4, 1) gives
					// force (2800, 700) at about 14 degrees.
					Vector3 pos = ((hit.collider.transform.position + new Vector3(0, 2f, 0)) - pointAttack.position);
					float angle = (Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg);
					Instantiate(Resources.Load("Unit/atkUnit2"), pointAttack.position, Quaternion.Euler(0f, 0f, angle));
					GameObject clone = Instantiate(Resources.Load("Tower/bulletTower1"), pointAttack.position, Quaternion.Euler(0f, 0f, angle)) as GameObject;
					clone.GetComponent<Bullet>().damageBl = damageTower;
					clone.GetComponent<Rigidbody2D>().AddForce((pos * 700));
				}
				else
				{
					Vector3 pos = ((hit.collider.transform.position) - pointAttack.position);
					float angle = (Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg);
					Instantiate(Resources.Load("Unit/atkUnit2"), pointAttack.position, Quaternion.Euler(0f, 0f, angle));
					GameObject clone = Instantiate(Resources.Load("Tower/bulletTower1"), pointAttack.position, Quaternion.Euler(0f, 0f, angle)) as GameObject;
					clone.GetComponent<Bullet>().damageBl = damageTower;
					clone.GetComponent<Rigidbody2D>().AddForce((pos * 700));
				}
				current_time = 0f;
			}
		}
		else if (typeOfTower == 1)
		{
			if (current_time > 2f)
			{
				if (hit.collider.tag == "EnemyFly")
				{
					Vector3 pos = ((hit.collider.transform.position + new Vector3(0, 2f, 0)) - pointAttack.position);
					float angle = (Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg);
					// Type 1 spawns an attack effect rather than a physics bullet, and its damage
					// goes to the spawned FinishAnim.
					GameObject clone = Instantiate(Resources.Load("Tower/atkTower2"), pointAttack.position, Quaternion.Euler(0f, 0f, angle)) as GameObject;
					clone.GetComponent<FinishAnim>().damage = damageTower;
				}
				else
				{
					Vector3 pos = ((hit.collider.transform.position) - pointAttack.position);
					float angle = (Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg);
					GameObject clone = Instantiate(Resources.Load("Tower/atkTower2"), pointAttack.position, Quaternion.Euler(0f, 0f, angle)) as GameObject;
					clone.GetComponent<FinishAnim>().damage = damageTower;
				}
				current_time = 0f;
			}
		}
		else
		{
			if (current_time > 2f)
			{
				Vector3 pos = ((hit.collider.transform.position) - pointAttack.position);
				// Subtracting 180 turns the sprite around for the leftward shot: a target straight
				// left gives atan2 = 180 and a rotation of 0.
				float angle = ((Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg) - 180);
				GameObject clone = Instantiate(Resources.Load("Tower/atkTower3"), pointAttack.position, Quaternion.Euler(0f, 0f, angle)) as GameObject;
				clone.GetComponent<CompleteAnimEnemy>().damage = damageTower;
				current_time = 0f;
			}
		}
	}
}
