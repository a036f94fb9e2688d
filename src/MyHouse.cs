/*
 * Tracks the player's base health, sized from the first tower level, and shrinks its clipped
 * health bar on each enemy hit. On the first drop to zero it flags the loss, disables the joystick
 * and collider, pans the camera, and after a delay shows the lose screen. check converts remaining
 * health into a 1–3 star rating.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MyHouse : MonoBehaviour {
    public tk2dClippedSprite clipHealthHouse;
    public float healthMaxHouse;
    float currentHealthHouse;
    bool isExplode = false;
    GameObject _UIGamePlay;
    GameObject _CMR;
    int star;
    // Use this for initialization
    void Start () {
        // Level 2 gives 4400; healthMaxHouse then serves as remaining health while
        // currentHealthHouse keeps the total.
        healthMaxHouse = GameManager.levelTower[0] * 2200;
        currentHealthHouse = healthMaxHouse;
        _UIGamePlay = GameObject.FindGameObjectWithTag("UIGamePlay");
        _CMR = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public void get_hitEnemy(int damage)
    {
        healthMaxHouse -= damage;
        clipHealthHouse.ClipRect = new Rect(clipHealthHouse.ClipRect.x - damage / currentHealthHouse, 0, 1, 1);
        if (healthMaxHouse <= 0 && !isExplode)
        {
            isExplode = true;
            GameManager.isLose = true;
            _UIGamePlay.GetComponent<UIGamePlay>()._systemJoytick.SetActive(false);
            GetComponent<Collider2D>().enabled = false;
            // The camera pans 3 units right of the house over 0.5 s; FinishRoad then waits 1 s, so
            // the lose screen appears about 1.5 s after the fatal hit.
            _CMR.transform.DOMoveX(transform.position.x + 3f, 0.5f).SetEase(Ease.Linear).OnComplete(FinishRoad);
        }
    }
    void FinishRoad()
    {
        StartCoroutine(ShowUI());
    }
    IEnumerator ShowUI()
    {
        yield return new WaitForSeconds(1f);
        _UIGamePlay.GetComponent<UIGamePlay>().LoseStage();
    }
    /// <summary>
    /// Untouched health gives 3 stars, half or more gives 2, less than half gives 1; with a 4400
    /// total, exactly 2200 left still earns 2.
    /// </summary>
    public void check()
    {
        if (healthMaxHouse == currentHealthHouse)
        {
            star = 3;
        }
        else if (healthMaxHouse < currentHealthHouse && healthMaxHouse >= (currentHealthHouse * 50) / 100)
        {
            star = 2;
        }
        else if (healthMaxHouse < (currentHealthHouse * 50) / 100)
        {
            star = 1;
        }

        _UIGamePlay.GetComponent<UIGamePlay>().Stars = star;
    }

}
