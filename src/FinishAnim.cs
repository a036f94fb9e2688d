/*
 * Runs a Spine-animated attack or skill effect that deals area damage when named animation events
 * fire, then destroys itself once an animation completes. Start wires the Spine callbacks, looks
 * up the monster house and player by tag, and sets the cold and life-steal flags from
 * GameManager.idSword. ActiveSkill and AnimationComplete pick a range, damage multiplier and side
 * filter for each event name. The chosen helper then scans GameManager.Enemy, and often the
 * monster house, from this object's position. The count field carries state between repeated
 * events on the same instance.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class FinishAnim : MonoBehaviour {
    SkeletonAnimation skeletonAnim;
    GameObject _MonsterHouse;
    GameObject _Player;
    public FollowPlayer _CMR;
    float distance;
    float distance2;
    float distanceCanAttackAll;
    /// <summary>
    /// Side filter for PlayerKillEnemy and ColdEnemy: false hits only enemies strictly left of this
    /// x, true hits enemies at or right of it, and only true lets PlayerKillEnemy reach the monster
    /// house.
    /// </summary>
    public bool isright;
    bool _isCold;
    bool _isLifeSteal;
    /// <summary>
    /// Base amount every hit is derived from; BuffHealth passes it as the heal amount.
    /// </summary>
    public int damage;
    public int typeOfFinish;//0:player et etc   1:bomb    2:Tower
    /// <summary>
    /// Counts repeats of multi-stage events; effects_txcr_attack3, effects_txcr_skill2 and
    /// effects_hxcr_attack1 all read and advance the same counter on this instance.
    /// </summary>
    int count;
    // Use this for initialization
    void Start()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        // Both handlers are detached in OnDisable through the same skeletonAnim reference.
        skeletonAnim.state.Complete += AnimationComplete;
        skeletonAnim.state.Event += ActiveSkill;

        // Has to be assigned before the bomb branch below, because ExplodeBomb reads _MonsterHouse
        // to decide whether to hit the house.
        _MonsterHouse = GameObject.FindGameObjectWithTag("MonsterHouse");
        _Player = GameObject.FindGameObjectWithTag("Player");
        if (typeOfFinish == 1)
        {
            ExplodeBomb(1.5f);
        }
        // idSword 1 gives cold and 2 or more gives life steal, so the two flags never both become
        // true; any other value sets neither.
        if (GameManager.idSword == 1)
        {
            _isCold = true;
        }
        if (GameManager.idSword >=2 )
        {
            _isLifeSteal = true;
        }
    }
    void OnDisable()
    {
        skeletonAnim.state.Complete -= AnimationComplete;
        skeletonAnim.state.Event -= ActiveSkill;
    }
    /// <summary>
    /// Whatever animation finished, the object destroys itself at the end, so each instance
    /// delivers hits for a single animation.
    /// </summary>
    void AnimationComplete(AnimationState state, int trackIndex, int count)
    {
        if (state.ToString() == "kxcr_tx_skill2" )
        {
            GameObject go = Instantiate(Resources.Load("Charac1Atk/effskill2_p1"), transform.position, Quaternion.identity) as GameObject;
            // Parented to the player at half a unit up, so the spawned effect follows the player
            // and outlives this object until its own 8-second timer.
            go.transform.parent = _Player.transform;
                go.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                Destroy(go, 8f);
        }
        else if (state.ToString() == "bat1" || state.ToString() == "bat2" || state.ToString() == "bat3" || state.ToString() == "bat4")
        {
            _CMR.ShakeCamera();
            // bat finishers: a 6-unit directional bullet-type hit at base damage, with neither
            // cold nor life steal.
            PlayerKillEnemy(6f, damage, true,false,false);
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Matches each event's string form against fixed names; only the first-attack events forward
    /// _isLifeSteal, and the third hits also shake the camera.
    /// </summary>
    void ActiveSkill(AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "kxcr_tx_attack1")
        {
            PlayerKillEnemy(3f, damage,false,_isCold,_isLifeSteal);
        }
        else if (e.ToString() == "kxcr_tx_attack2")
        {
            PlayerKillEnemy(3f, damage,false, _isCold,false);
        }
        else if (e.ToString() == "kxcr_tx_attack3")
        {
            _CMR.ShakeCamera();
            PlayerKillEnemy(3f, damage,false, _isCold,false);
        }
        else if (e.ToString() == "kxcr_tx_skill1")
        {
            _CMR.ShakeCamera();
            PlayerKillEnemy(5f, damage);
        }
        else if (e.ToString() == "effects_txcr_attack1")
        {
            PlayerKillEnemy(3f, damage,false, _isCold,_isLifeSteal);
        }
        else if (e.ToString() == "effects_txcr_attack2")
        {
            PlayerKillEnemy(3f, damage, false, _isCold, false);
        }
        else if (e.ToString() == "effects_txcr_attack3")
        {
            _CMR.ShakeCamera();
            // With damage 7: the first event hits within 3 units for 7*3/2 = 10 in integer math,
            // the second hits the 3–5.5 ring, and every later one repeats the 5.5–7.5 ring because
            // count stops at 2.
            if (count == 0)
            {
                PlayerKillEnemy(3f, damage * 3 / 2,false, _isCold,false);
                count++;
            }
            else if (count == 1)
            {
                UnitKillEnemy2(3f, 5.5f);
                count++;
            }
            else if(count == 2)
            {
                UnitKillEnemy2(5.5f, 7.5f);
            }
        }
        else if (e.ToString() == "effects_txcr_skill2")
        {
            _CMR.ShakeCamera();
            // Integer halving, so damage 7 deals 3; because count is tested right after
            // incrementing, the chill only applies on the event that moves count from 0 to 1.
            PlayerKillEnemy(6f, damage / 2,true);
            count++;
            if (count == 1)
            {
                ColdEnemy(6f, 4f);
            }
        }
        else if (e.ToString() == "jllcr_tx_attack1")
        {
            PlayerKillEnemy(3.2f, damage,false, _isCold,_isLifeSteal);
        }
        else if (e.ToString() == "jllcr_tx_attack2")
        {
            PlayerKillEnemy(3.2f, damage,false, _isCold,false);
        }
        else if (e.ToString() == "jllcr_tx_attack3")
        {
            _CMR.ShakeCamera();
            PlayerKillEnemy(3.2f, damage * 3/2,false, _isCold,false);
        }
        else if (e.ToString() == "effectes_penghuota")
        {
            // Type 0 uses a forward 3.5-unit hit that ignores isright; every other type uses the
            // tower's horizontal strip, which never touches the house.
            if(typeOfFinish == 0)
            {
                UnitKillEnemy(3.5f);
            }
            else
            {
                TowerKillEnemy();
            }
        }
        else if (e.ToString() == "effects_zhiliao")
        {
            BuffHealth();
        }
        else if (e.ToString() == "effects_hxcr_attack1")
        {
            // The first event hits within 3 units at base damage; every later one hits the 3–6.5
            // ring at 1.5× damage.
            if (count == 0)
            {
                count++;
                UnitKillEnemy(3f);
            }
            else
            {
                UnitKillEnemy2(3f, 6.5f);
            }
        }
        else if (e.ToString() == "effects_jiguangqian_qiangkou")
        {
            PlayerKillEnemy(6f, damage,true);
        }
        else if (e.ToString() == "attack")
        {
            _CMR.ShakeCamera();
            PlayerKillEnemy2Phia(3f);
        }
    }
    /// <summary>
    /// Uses the same side filter as PlayerKillEnemy but only chills for _time, deals no damage and
    /// leaves the house alone.
    /// </summary>
    void ColdEnemy(float distanceAttack, float _time)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.Enemy[i].transform.position);
                if (distance < distanceAttack)
                {
                    if (GameManager.Enemy[i].transform.position.x < transform.position.x && !isright)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().Cold(_time);
                        // Skips the right-side check below, which could not match anyway since
                        // isright is false here.
                        continue;
                    }
                }
                if (distance < distanceAttack)
                {
                    if (GameManager.Enemy[i].transform.position.x >= transform.position.x && isright)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().Cold(_time);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Hits enemies within distanceAttack on the side chosen by isright with dmg. The house takes
    /// the damage field rather than dmg, and only when isright is true.
    /// </summary>
    void PlayerKillEnemy(float distanceAttack, int dmg, bool isBullet = false, bool isCold = false, bool isLS = false)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.Enemy[i].transform.position);
                if (distance < distanceAttack)
                {
                    // Example with isright false and range 3: an enemy 2 units away at lower x is
                    // hit, one at equal x is not.
                    if (GameManager.Enemy[i].transform.position.x < transform.position.x && !isright)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(dmg, isBullet, isCold, isLS);
                        continue;
                    }
                }
                if (distance < distanceAttack)
                {
                    if (GameManager.Enemy[i].transform.position.x >= transform.position.x && isright)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(dmg, isBullet, isCold, isLS);
                    }
                }
            }
        }
        // Destroyed or missing houses are skipped by this null check, so the enemy loop still runs
        // on stages after the house falls.
        if (_MonsterHouse != null)
        {
            distance2 = Vector3.Distance(transform.position, _MonsterHouse.transform.position);
            if (distance2 < distanceAttack)
            {
                if (_MonsterHouse.transform.position.x >= transform.position.x && isright)
                {
                    _MonsterHouse.GetComponent<MonsterHouse>().get_hit(damage);
                }
            }
        }
    }
    /// <summary>
    /// No side filter at all: every enemy in range takes triple damage as a bullet hit, while the
    /// house takes base damage.
    /// </summary>
    void PlayerKillEnemy2Phia(float distanceAttack)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.Enemy[i].transform.position);
                if (distance < distanceAttack)
                {
                    GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damage * 3,true);
                }
            }
        }
        if (_MonsterHouse != null)
        {
            distance2 = Vector3.Distance(transform.position, _MonsterHouse.transform.position);
            if (distance2 < distanceAttack)
            {
                _MonsterHouse.GetComponent<MonsterHouse>().get_hit(damage);
            }
        }
    }
    /// <summary>
    /// Ignores isright and always hits forward (x at or above this object), passing _isCold but
    /// never life steal.
    /// </summary>
    void UnitKillEnemy(float distanceAttack)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.Enemy[i].transform.position);
                if (distance < distanceAttack)
                {
                    if (GameManager.Enemy[i].transform.position.x >= transform.position.x)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damage, false, _isCold,false);
                    }
                }
            }
        }
        if (_MonsterHouse != null)
        {
            distance2 = Vector3.Distance(transform.position, _MonsterHouse.transform.position);
            if (distance2 < distanceAttack)
            {
                if (_MonsterHouse.transform.position.x >= transform.position.x)
                {
                    _MonsterHouse.GetComponent<MonsterHouse>().get_hit(damage);
                }
            }
        }
    }
    void UnitKillEnemy2(float distanceAttackmin, float distanceAttackmax)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.Enemy[i].transform.position);
                // Both bounds are strict, so an enemy exactly 3.0 away is missed both by a 3f
                // direct hit and by a ring starting at 3f.
                if (distance > distanceAttackmin && distance < distanceAttackmax)
                {
                    if (GameManager.Enemy[i].transform.position.x >= transform.position.x)
                    {
                        GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damage * 3 / 2, false, _isCold,false);
                    }
                }
            }
        }
        if (_MonsterHouse != null)
        {
            distance2 = Vector3.Distance(transform.position, _MonsterHouse.transform.position);
            if (distance2 > distanceAttackmin && distance2 < distanceAttackmax)
            {
                if (_MonsterHouse.transform.position.x >= transform.position.x)
                {
                    _MonsterHouse.GetComponent<MonsterHouse>().get_hit(damage);
                }
            }
        }
    }
    /// <summary>
    /// Heals by damage every object tagged Unit or Player within 2.2 units; other tags in AllUnit
    /// are ignored.
    /// </summary>
    void BuffHealth()
    {
        for (int i = 0; i < GameManager.AllUnit.Count; i++)
        {
            if (GameManager.AllUnit[i])
            {
                distance = Vector3.Distance(transform.position, GameManager.AllUnit[i].transform.position);
                if (distance < 2.2f)
                {
                    if(GameManager.AllUnit[i].gameObject.tag == "Unit")
                    {
                        GameManager.AllUnit[i].gameObject.GetComponent<Unit>().Buff(damage);
                    }
                    else if (GameManager.AllUnit[i].gameObject.tag == "Player")
                    {
                        GameManager.AllUnit[i].gameObject.GetComponent<Player>().Buff(damage);
                    }
                }
            }
        }
    }
    void ExplodeBomb(float distanceAttack)
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                // Enemies are measured on x only, but the house uses full distance: an enemy 1
                // unit across and 5 up is inside the 1.5 radius, a house at that offset is not.
                distance = Mathf.Abs(transform.position.x - GameManager.Enemy[i].transform.position.x);
                if (distance < distanceAttack)
                {
                    GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damage, false, false, false);
                }
            }
        }
        if (_MonsterHouse != null)
        {
            distance2 = Vector3.Distance(transform.position, _MonsterHouse.transform.position);
            if (distance2 < distanceAttack)
            {
                if (_MonsterHouse.transform.position.x >= transform.position.x)
                {
                    _MonsterHouse.GetComponent<MonsterHouse>().get_hit(damage);
                }
            }
        }
    }
    /// <summary>
    /// Horizontal strip of 3.8 units on both sides, bullet-type, never cold or life steal, and
    /// never hits the house.
    /// </summary>
    void TowerKillEnemy()
    {
        for (int i = 0; i < GameManager.Enemy.Count; i++)
        {
            if (GameManager.Enemy[i])
            {
                distance = Mathf.Abs(transform.position.x - GameManager.Enemy[i].transform.position.x);
                if (distance < 3.8f)
                {
                    GameManager.Enemy[i].gameObject.GetComponent<Enemy>().get_hitPlayer(damage, true, false, false);
                }
            }
        }
    }
}
