/*
 * Drives the Spine preview of one unit in the shop: SetAnimationUnit swaps in the skeleton data
 * for the chosen unit and plays "attack1" once, AnimationComplete then moves it to a looping
 * "stand", and the "attack1_1" event raised during the attack plays that unit's sound and spawns
 * its effects or bullets. The id stored in typeOfUnit selects which branch ActiveSkill runs, so it
 * has to be set before the attack starts. Start must run before SetAnimationUnit, since it fetches
 * the SkeletonAnimation that every other method uses.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class UnitShopAnimController : MonoBehaviour {

    SkeletonAnimation skeletonUnit;
    /// <summary>
    /// Set by SetAnimationUnit to the loaded unit id; ids 0 to 6 have attack effects, any other id
    /// only animates.
    /// </summary>
    public int typeOfUnit;
    SkeletonDataAsset SDAWeapon;

	// Use this for initialization
	void Start () {

        skeletonUnit = GetComponent<SkeletonAnimation>();
        OnUnit();
    }

    /// <summary>
    /// Subscribes both handlers to the current animation state; DisUnit removes the same pair.
    /// </summary>
    void OnUnit()
    {
        skeletonUnit.state.Complete += AnimationComplete;
        skeletonUnit.state.Event += ActiveSkill;
    }

    void DisUnit()
    {
        skeletonUnit.state.Complete -= AnimationComplete;
        skeletonUnit.state.Event -= ActiveSkill;
    }

    public void SetAnimationUnit(string folder, int idUnit)
    {
        // For example, folder "UnitSkeleton/" and id 2 load the Resources asset "UnitSkeleton/2".
        SDAWeapon = (SkeletonDataAsset)Resources.Load(folder + idUnit);

        skeletonUnit.skeletonDataAsset = SDAWeapon;
        skeletonUnit.skeletonDataAsset.Reset();
        // Initialize(true) rebuilds the skeleton from the new data, so the handlers are removed
        // and added again against the state it leaves. typeOfUnit is updated before the attack
        // starts so that the event from this attack takes the new unit's branch.
        skeletonUnit.Initialize(true);
        DisUnit();
        OnUnit();
        typeOfUnit = idUnit;
        skeletonUnit.state.SetAnimation(0, "attack1", false);
    }

    void AnimationComplete(AnimationState state, int trackIndex, int count)
    {

        // Only the end of "attack1" switches to the looping "stand"; the name check keeps a unit
        // that is already standing from being restarted.
        if (state.ToString() == "attack1" && skeletonUnit.AnimationName != "stand")
        {
            skeletonUnit.state.SetAnimation(0, "stand", true);
        }
    }

    void ActiveSkill(AnimationState state, int trackIndex, Event e)
    {
        // Effects spawn at this event, partway through the attack rather than at its start. Every
        // offset below is added to the unit's position.
        if (e.ToString() == "attack1_1")
        {
            switch (typeOfUnit)
            {
                case 0:
                    AudioController.Instance.SoundUnit1();
                    LoadResourceEffect("atkUnit0", new Vector3(1.25f, 0.5f, 0));
                    break;

                case 1:
                    AudioController.Instance.SoundUnit2();
                    // Muzzle effect first, then three bullets from the coroutine.
                    if (state.ToString() == "attack1")
                    {
                        LoadResourceBulletEffect("atkUnit1", new Vector3(0.4f, 0.6f, 0), 0);
                        StartCoroutine(bulletofUnit1(new Vector3(0.5f, 0.6f), 0, Vector2.right));
                    }
                    break;

                case 2:
                    AudioController.Instance.SoundUnit3();
                    if (state.ToString() == "attack1")
                    {
                        LoadResourceBulletEffect("atkUnit2", new Vector3(0.4f, 0.6f), 0);
                        // A single bullet, pushed right with force 400.
                        LoadBullet("bulletUnit", new Vector3(0.5f, 0.6f, 0), 400, 0, Vector2.right);
                    }

                    break;
                case 3:
                    AudioController.Instance.SoundUnit4();
                    LoadResourceEffect("atkUnit3", new Vector3(0.5f, 0.6f, 0));
                    break;
                case 4:
                    AudioController.Instance.SoundUnit5();
                    // LoadResourceEffect adds transform.position, so the offset is from the unit.
                    LoadResourceEffect("atkUnit4", new Vector3(0.5f, 0,0));
                    break;
                case 5:
                    AudioController.Instance.SoundUnit6();
                    LoadResourceEffect("atkUnit5", new Vector3(2.5f, 0,0));
                    break;

                case 6:
                    AudioController.Instance.SoundUnit7();
                    LoadResourceEffect("atkUnit6", Vector3.zero);
                    break;

                default:
                    break;
            }

        }
    }

    /// <summary>
    /// Fires three bullets 0.12 s apart with force 450, so the burst spans 0.24 s; all three share
    /// the same offset, angle and direction.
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
        // The effect is drawn on sorting layer "Layer1", so its prefab needs a MeshRenderer.
        GameObject GameitemEffect = Instantiate(Resources.Load("Unit/" + name), transform.position + pos, Quaternion.identity) as GameObject;
        GameitemEffect.GetComponent<MeshRenderer>().sortingLayerName = "Layer1";
    }
    void LoadResourceBulletEffect(string name, Vector3 pos, float angle)
    {
        GameObject GameitemEffect = Instantiate(Resources.Load("Unit/" + name), transform.position + pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
        GameitemEffect.GetComponent<MeshRenderer>().sortingLayerName = "Layer1";
    }

    /// <summary>
    /// Spawns a prefab from "Bullet/", rotated angle degrees about z, pushes it once along dir
    /// scaled by force and destroys it after 0.45 s. Example: Vector2.right with force 450 applies
    /// (450, 0).
    /// </summary>
    void LoadBullet(string name, Vector3 Pos, float force, float angle,Vector2 dir)
    {
        GameObject GameitemBullet = Instantiate(Resources.Load("Bullet/" + name), transform.position + Pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
        GameitemBullet.GetComponent<MeshRenderer>().sortingLayerName = "Layer1";
        GameitemBullet.GetComponent<Rigidbody2D>().AddForce(dir * force);
        Destroy(GameitemBullet, 0.45f);
    }
}
