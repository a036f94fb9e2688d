/*
 * Projectile that damages what it touches according to typeOfbullet. Values below 10 hit Enemy,
 * EnemyFly and MonsterHouse objects, and values 10 and up hit Player, Unit and MyHouse. Every
 * bullet removes itself 0.8 seconds after Start. Some types are destroyed on contact, some pass
 * through, and types 5 and 6 hand their damage to a spawned explosion.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour {
	public int typeOfbullet = 0;
	public Transform posP;
	public int damageBl;
	void Start () {
		if (typeOfbullet == 10|| typeOfbullet == 12)
		{
			// posP must be assigned for types 10 and 12. The tween is speed-based, so 4.5 is units
			// per second and not a duration, aimed 1 unit left of posP and 0.3 units above it.
			transform.DOMove(posP.position+new Vector3(-1f,0.3f,0f),4.5f).SetEase(Ease.Linear).SetSpeedBased();
		}
		// The lifetime is fixed whatever the tween does: at 4.5 units per second the bullet covers
		// at most about 3.6 units.
		Destroy( gameObject, 0.8f);
	}

	void  OnTriggerEnter2D  ( Collider2D target  ){
		if (typeOfbullet < 10)
		{
			if ((target.gameObject.tag == "Enemy")||(target.gameObject.tag == "EnemyFly"))
			{
				if (typeOfbullet < 4)
				{
					target.gameObject.GetComponent<Enemy>().get_hitPlayer(damageBl, true, false, false);
					Destroy(gameObject);
				}else if (typeOfbullet == 4)
				{
					// Type 4 deals damage but stays alive, so it can hit several targets within
					// its lifetime; type 7 behaves the same.
					target.gameObject.GetComponent<Enemy>().get_hitPlayer(damageBl, true, false, false);
				}else if (typeOfbullet ==5|| typeOfbullet ==6)
				{
					target.gameObject.GetComponent<Enemy>().get_hitPlayer(damageBl, true, false, false);
					// LoadResource also destroys this bullet, so types 5 and 6 end here.
					LoadResource("atkExplode");
				}else if (typeOfbullet ==7)
				{
					target.gameObject.GetComponent<Enemy>().get_hitPlayer(damageBl, true, false, false);
				}
			}else if (target.gameObject.tag == "MonsterHouse")
			{
				if (typeOfbullet < 4)
				{
					target.gameObject.GetComponent<MonsterHouse>().get_hit(damageBl);
					Destroy(gameObject);
				}else if (typeOfbullet == 4)
				{
					target.gameObject.GetComponent<MonsterHouse>().get_hit(damageBl);
				}else if (typeOfbullet ==5|| typeOfbullet ==6)
				{
					target.gameObject.GetComponent<MonsterHouse>().get_hit(damageBl);
					LoadResource("atkExplode");
				}else if (typeOfbullet ==7)
				{
					target.gameObject.GetComponent<MonsterHouse>().get_hit(damageBl);
				}
			}
		}else{
			if (target.gameObject.tag == "Player")
			{
				// Types 13 and 14 pass true as the third argument and are the only bullets of 10
				// and above that survive contact.
				if ((typeOfbullet == 14)||(typeOfbullet == 13))
				{
					target.gameObject.GetComponent<Player>().get_hitEnemy(damageBl,false,true);
				}else{
					target.gameObject.GetComponent<Player>().get_hitEnemy(damageBl,false,false);
				}
				if ((typeOfbullet != 13)&&(typeOfbullet != 14))
				{
					Destroy(gameObject);
				}
			}else if (target.gameObject.tag == "Unit")
			{
				if ((typeOfbullet == 14)||(typeOfbullet == 13))
				{
					target.gameObject.GetComponent<Unit>().get_hit(damageBl,true);
				}else{
					target.gameObject.GetComponent<Unit>().get_hit(damageBl);
				}
				if ((typeOfbullet != 13)&&(typeOfbullet != 14))
				{
					Destroy(gameObject);
				}
			}else if (target.gameObject.tag == "MyHouse")
			{
				target.gameObject.GetComponent<MyHouse>().get_hitEnemy(damageBl);
				if ((typeOfbullet != 13)&&(typeOfbullet != 14))
				{
					Destroy(gameObject);
				}
			}
		}
	}
	void LoadResource(string name)
	{
		// Loads the prefab from Resources/Bullet/<name>. It must carry FinishAnim, which takes
		// this bullet's damage before the bullet is removed.
		GameObject _tmp = Instantiate(Resources.Load("Bullet/"+name), this.transform.position,Quaternion.identity) as GameObject;
		_tmp.GetComponent<FinishAnim>().damage = damageBl;
		Destroy(gameObject);
	}
}
