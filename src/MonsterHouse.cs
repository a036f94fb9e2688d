/*
 * Holds the enemy base's health for the current stage, scaled by stage and halved on most stages
 * from 5 on. get_hit drains health, shifts the clipped health bar, and on the first drop to zero
 * either wins the stage or hands over to InstanceEnemy, then destroys the base.
 */
using UnityEngine;

public class MonsterHouse : MonoBehaviour {
    public tk2dClippedSprite clipHealthHouse; 
    public float healthMaxHouse;
    float currentHealthHouse;
    bool isExplode = false;
    int Heso;
    int currentStage;
    GameObject _UIGamePlay;
    GameObject _Instance;
	// Use this for initialization
	void Start () {
        _UIGamePlay = GameObject.FindGameObjectWithTag("UIGamePlay");
        _Instance = GameObject.FindGameObjectWithTag("Instance");
        // Example, stage 12: Heso = 2, so 5000 + 10000*12*2 = 245000, halved below to 122500;
        // stage 4 gives 45000 and is not halved.
        Heso = GameManager.stage / 10 + 1;
        healthMaxHouse = 5000 + 10000 * GameManager.stage * Heso;
        currentStage = GameManager.stage;
        if(currentStage >= 5)
        {
            // Every stage from 5 on halves the house except the DESTROY stages.
            if(currentStage != 4 && currentStage != 9 && currentStage != 19 && currentStage != 24 && currentStage != 34 && currentStage != 39
                && currentStage != 49 && currentStage != 54 && currentStage != 64 && currentStage != 69 && currentStage != 79 && currentStage != 84)
            {
                healthMaxHouse = healthMaxHouse / 2;
            }
        }
        currentHealthHouse = healthMaxHouse;
        
    }
    public void get_hit(int damage)
    {
        // healthMaxHouse is the remaining health and currentHealthHouse the starting total; with a
        // 15000 total, a 1500 hit moves the bar's clip x left by 0.1.
        healthMaxHouse -= damage;
        clipHealthHouse.ClipRect = new Rect(clipHealthHouse.ClipRect.x - damage / currentHealthHouse, 0, 1, 1);
        if (healthMaxHouse <= 0 && !isExplode)
        {
            // isExplode keeps the win or boss handoff to one run even if more hits land during the
            // one-second delay before destruction.
            isExplode = true;
            GetComponent<Collider2D>().enabled = false;
            // On a boss stage the house falling brings the boss instead of the win.
            if (GameManager.stage != 14 && GameManager.stage != 29 && GameManager.stage != 44 && GameManager.stage != 59 && GameManager.stage != 74 && GameManager.stage != 89)
            {
                _UIGamePlay.GetComponent<UIGamePlay>().WinStage();
                GameManager.isWin = true;
            }
            else
            {
                _Instance.GetComponent<InstanceEnemy>().AfterMonterHouseExplode();
            }
            Destroy(gameObject, 1);
        }
    }
}
