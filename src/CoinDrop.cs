/*
 * Spins a coin endlessly and, on touching a Platform, slides it to the player in half a second,
 * adds 10 coins and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class CoinDrop : MonoBehaviour
{
    private GameObject _Player;
    void Start()
    {
        _Player = GameObject.FindGameObjectWithTag("Player");

        transform.DORotate((new Vector3(0f, 360f, 0f)), 3f, RotateMode.FastBeyond360).SetSpeedBased().SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.tag == "Platform")
        {
            // The target is the player's position at contact; later player movement is not
            // followed.
            transform.DOMove(_Player.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(DestroyObj);

        }
    }
    void DestroyObj()
    {
        GameManager.totalCoin += 10;
        Destroy(gameObject);

    }
}
