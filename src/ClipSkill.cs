/*
 * On each enable, lowers a clipped sprite's clip rectangle y from 0 to -1 in 30 steps one second
 * apart, starting at once, then hides the object.
 */
using UnityEngine;

public class ClipSkill : MonoBehaviour {
    public tk2dClippedSprite ClipBlack;
    int countTime;

    void OnEnable()
    {
        ClipBlack.ClipRect = new Rect(0, 0, 1, 1);
        countTime = 0;
        ClipRun();
    }

    void ClipRun()
    {
        countTime++;
        if(countTime <= 30)
        {
            ClipBlack.ClipRect = new Rect(0, ClipBlack.ClipRect.y - (1f/30f), 1, 1);
            Invoke("ClipRun", 1f);
        }
        else
        {            
            CancelInvoke("ClipRun");
            gameObject.SetActive(false);
        }
    }
}
