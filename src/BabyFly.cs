/*
 * Flies a Spine-animated object rightward toward the player, switches to a one-shot "drop"
 * animation once it has passed the player, and after a Spine event the handler matches to "drop"
 * shows the player's UI and keeps flying with another loop until it leaves the level.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class BabyFly : MonoBehaviour
{
    private SkeletonAnimation skeletonbaby;
    private bool isdrop = false;
    private bool isfly = true;

    private GameObject _Player;

    void Start()
    {
        _Player = GameObject.FindGameObjectWithTag("Player");
        skeletonbaby = GetComponentInChildren<SkeletonAnimation>();
        // Spine raises this for animation events; ActiveSkill acts only when the state's string
        // form equals "drop".
        skeletonbaby.state.Event += new Spine.AnimationState.EventDelegate(ActiveSkill);

    }

    private void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (state.ToString() == "drop")
        {
            isdrop = true;

            // The UI is skipped once the stage is won or lost.
            if (!GameManager.isLose && !GameManager.isWin)
            {
                _Player.GetComponent<Player>().ShowUI();
            }
        }
    }

    void Update()
    {
        if (!isdrop)
        {
            if (transform.position.x <= _Player.transform.position.x)
            {
                isfly = true;
            }
            else
            {
                isfly = false;
            }
            if (isfly)
            {
                transform.Translate(Vector2.right * 1.2f * Time.deltaTime);
                // The name check keeps SetAnimation from restarting the clip every frame.
                if (skeletonbaby.AnimationName != "stand")
                {
                    skeletonbaby.state.SetAnimation(0, "stand", true);
                }
            }
            else
            {
                if (skeletonbaby.AnimationName != "drop")
                {
                    skeletonbaby.state.SetAnimation(0, "drop", false);
                }
            }
        }
        else
        {
            transform.Translate(Vector2.right * 1.2f * Time.deltaTime);
            if (skeletonbaby.AnimationName != "stand1")
            {
                skeletonbaby.state.SetAnimation(0, "stand1", true);
            }
        }
        // Past x 28 the object is removed.
        if (transform.position.x > 28)
        {
            Destroy(gameObject);
        }
    }
}
