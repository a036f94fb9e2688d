/*
 * Runs a Spine effect that destroys its GameObject when an animation completes. When the animation
 * fires a named event, it applies damage to targets drawn from GameManager's shared lists. Each
 * event name maps to a radius and one of five area routines. Most routines hit Player and Unit,
 * some also MyHouse, and BuffHealth passes the same damage value to nearby enemies' Buff instead.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class CompleteAnimEnemy : MonoBehaviour {

	private SkeletonAnimation skeletonAnim;
	void Start () {
		skeletonAnim = GetComponent<SkeletonAnimation>();
		skeletonAnim.state.Complete += AnimationComplete;
		skeletonAnim.state.Event += ActiveSkill;
	}

	/// <summary>
	/// Complete fires when an animation on any track finishes, so the first finished animation
	/// removes the effect.
	/// </summary>
	void AnimationComplete (Spine.AnimationState state, int trackIndex, int count) {

		Destroy(gameObject);
	}

	public int damage=1;
	void ActiveSkill (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		// Matching compares the event's ToString against each name in turn, and an unlisted name
		// does nothing. The number passed is the hit radius in world units.
		if (e.ToString() == "effectes_xxg") {
			Kill(1.8f);
		}else if (e.ToString() == "effectes_yshyr") {
			Kill(2);
		}else if (e.ToString() == "effects_csj_attack1") {
			Kill(3);
		}else if (e.ToString() == "effectes_zmh") {
			ExplodeBomb(2);
		}else if (e.ToString() == "effects_ddl_attack1") {
			Kill(1.2f);
		}else if (e.ToString() == "effects_zhiliao") {
			BuffHealth();
		}else if (e.ToString() == "effects_ask_attack1") {
			Kill(4.2f);
		}else if (e.ToString() == "effects_ask_attack2") {
			Kill(4.2f);
		}else if (e.ToString() == "effectes_ddg_attack1") {
			Kill(3);
		}else if (e.ToString() == "effectes_ddg_attack2") {
			Kill(2.5f);
		}else if (e.ToString() == "attack") {
			Kill(3.8f);
		}else if (e.ToString() == "effects_dkl_skill1") {
			Kill(2.5f);
		}else if (e.ToString() == "effects_dkl_skill2") {
			Kill(3);
		}else if (e.ToString() == "effectes_dtg_attack1") {
			Kill(5);
		}else if (e.ToString() == "attack10") {
			Kill2Phia(1.5f);
		}else if (e.ToString() == "effectes_penghuota") {
			TowerKill();
		}
	}

	/// <summary>
	/// This is scratch state, overwritten on every loop iteration by each area routine.
	/// </summary>
	float distance =0;
	float distanceCanAttackAll = 0;
	/// <summary>
	/// Hits only targets strictly within distanceAttack and strictly left of this effect (smaller
	/// x). For example, with radius 3, a Unit 2 units to the left is hit and one 2 units to the
	/// right is not. Null or destroyed list entries fail Unity's object truth test and are skipped.
	/// </summary>
	void Kill(float distanceAttack)
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			if ((GameManager.AllUnit[i]))
			{
				distance = Vector3.Distance(this.transform.position, GameManager.AllUnit[i].transform.position);
				if (distance < distanceAttack)
				{
					if (GameManager.AllUnit[i].transform.position.x < this.transform.position.x)
					{
						if(GameManager.AllUnit[i].gameObject.tag == "Player")
						{
							GameManager.AllUnit[i].gameObject.GetComponent<Player>().get_hitEnemy(damage,false);
						}else if (GameManager.AllUnit[i].gameObject.tag == "Unit")
						{
							GameManager.AllUnit[i].gameObject.GetComponent<Unit>().get_hit(damage);
						}else if (GameManager.AllUnit[i].gameObject.tag == "MyHouse")
						{
							GameManager.AllUnit[i].gameObject.GetComponent<MyHouse>().get_hitEnemy(damage);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as Kill but without the left-side check, so targets on both sides within the radius are
	/// hit.
	/// </summary>
	void Kill2Phia(float distanceAttack)
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			if ((GameManager.AllUnit[i]))
			{
				distance = Vector3.Distance(this.transform.position, GameManager.AllUnit[i].transform.position);
				if (distance < distanceAttack)
				{
					if(GameManager.AllUnit[i].gameObject.tag == "Player")
					{
						GameManager.AllUnit[i].gameObject.GetComponent<Player>().get_hitEnemy(damage,false);
					}else if (GameManager.AllUnit[i].gameObject.tag == "Unit")
					{
						GameManager.AllUnit[i].gameObject.GetComponent<Unit>().get_hit(damage);
					}else if (GameManager.AllUnit[i].gameObject.tag == "MyHouse")
					{
						GameManager.AllUnit[i].gameObject.GetComponent<MyHouse>().get_hitEnemy(damage);
					}
				}
			}
		}
	}

	/// <summary>
	/// Like Kill2Phia except that MyHouse is never damaged; only the Player and Unit tags count.
	/// </summary>
	void ExplodeBomb(float distanceAttack)
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			if ((GameManager.AllUnit[i]))
			{
				distance = Vector3.Distance(this.transform.position, GameManager.AllUnit[i].transform.position);
				if (distance < distanceAttack)
				{
						if(GameManager.AllUnit[i].gameObject.tag == "Player")
						{
							GameManager.AllUnit[i].gameObject.GetComponent<Player>().get_hitEnemy(damage,false);
						}else if (GameManager.AllUnit[i].gameObject.tag == "Unit")
						{
							GameManager.AllUnit[i].gameObject.GetComponent<Unit>().get_hit(damage);
						}
				}
			}
		}
	}

	/// <summary>
	/// Uses a fixed 2.2 radius over the Enemy list instead of AllUnit and passes damage to each
	/// enemy's Buff.
	/// </summary>
	void BuffHealth()
	{
		for (int i = 0; i < GameManager.Enemy.Count; i++)
		{
			if ((GameManager.Enemy[i]))
			{
				distance = Vector3.Distance(this.transform.position, GameManager.Enemy[i].transform.position);
				if (distance < 2.2f)
				{					
					GameManager.Enemy[i].gameObject.GetComponent<Enemy>().Buff(damage);
				}
			}
		}
	}

	/// <summary>
	/// Measures only horizontal distance, so height is ignored. A Unit 3 units left and 5 units up
	/// (straight distance about 5.8) still falls inside the 3.8 band. MyHouse is not affected.
	/// </summary>
	void TowerKill()
	{
		for (int i = 0; i < GameManager.AllUnit.Count; i++)
		{
			if ((GameManager.AllUnit[i]))
			{
				distance = Mathf.Abs(this.transform.position.x - GameManager.AllUnit[i].transform.position.x);
				if (distance < 3.8f)
				{
					if(GameManager.AllUnit[i].gameObject.tag == "Player")
					{
						GameManager.AllUnit[i].gameObject.GetComponent<Player>().get_hitEnemy(damage,false);
					}else if (GameManager.AllUnit[i].gameObject.tag == "Unit")
					{
						GameManager.AllUnit[i].gameObject.GetComponent<Unit>().get_hit(damage);
					}
				}
			}
		}
	}
}
