/*
 * Keeps the camera's x behind the player, clamped to 0–25, pausing the follow while a shake tween
 * runs or after a loss.
 */
using UnityEngine;
using DG.Tweening;

public class FollowPlayer : MonoBehaviour
{

    public GameObject Player;
    private bool isShake = false;

    public Vector3 offset;

    void Update()
    {
        if ((Player != null) && !GameManager.isLose && !isShake)
        {
            // Example: player x 10 and offset.x 1 give 7; player x 30 gives 27, clamped to 25.
            transform.position = new Vector3(Mathf.Clamp(Player.transform.position.x - offset.x - 2f, 0, 25), 0, -10);
        }
    }
    public void ShakeCamera()
    {
        isShake = true;
        transform.DOShakePosition(0.4f, 0.25f, 20, 40, false).SetEase(Ease.Linear).OnComplete(Finish);
    }
    void Finish()
    {
        isShake = false;
    }
}
