/*
 * Spawns enemies for the current stage and tracks kills. Start resets the shared win and lose
 * flags and counters, splits the stage's enemy ids into regular ones and a boss id, and picks one
 * of three modes: normal stages spawn up to a per-stage count through S and are won in Update when
 * kills reach that count; "DESTROY" stages and boss stages spawn without a cap through S1. Boss
 * stages also bring the boss after 60 seconds or when AfterMonterHouseExplode is called, switching
 * spawning to STogetherBoss. Every spawn subscribes OnDeath, which counts the kill.
 */
using UnityEngine;

public class InstanceEnemy : MonoBehaviour
{
    GameObject enemy;
    public GameObject Player;
    public UIGamePlay _UIGamePlay;
	/// <summary>
	/// Indexed by stage (90 entries, stages 0–89): on normal stages it is both the spawn cap in S
	/// and the kill target checked in Update.
	/// </summary>
	private int[] MaxEnemy = new int[]{20,28,33,36,36,39,39,42,42,45,
									   45,48,48,52,52,52,54,54,56,56,
									   56,59,59,59,62,64,64,68,68,70,
									   70,73,73,76,76,79,79,82,82,86,
		 							   86,88,88,92,92,92,95,95,96,98,
									   101,105,108,110,112,115,118,124,128,130,
									   130,132,135,136,139,139,144,149,152,155,
									   158,163,168,172,176,176,178,180,185,189,
									   192,199,200,202,205,210,220,230,240,250,
									   };
    private Vector3 PosInstance;
    /// <summary>
    /// Number of regular enemy ids (below 12) in the stage's DataEnemy row; SinhCon draws only from
    /// that many leading entries.
    /// </summary>
    private int countEnemyOneStage ;
    private int enemys;
    /// <summary>
    /// Last id of 12 or more in the row; SinhBoss spawns only ids 12–17.
    /// </summary>
    private int IDBoss;
    private int countEnemyDie;
    private int countEnemyInstance;
    private int crrstage;

    public tk2dTextMesh textMeshCount;
    private bool isNormal;
    /// <summary>
    /// Latches so WinStage is called once.
    /// </summary>
    private bool win;
    /// <summary>
    /// Set by SinhBoss and read by AfterMonterHouseExplode.
    /// </summary>
    private bool isBoss;

    void Start()
    {
        // The flags are reset before S or S1 run below, because both stop spawning while either
        // flag is set.
        GameManager.isWin = false;
        GameManager.isLose = false;
        GameManager.Enemy.Clear();
        crrstage = GameManager.stage;
        for (int i = 0; i < GameManager.numberUnitBattle.Length; i++)
        {
            GameManager.numberUnitBattle[i] = 0;
        }
        // Example: a row {0, 3, 12} gives countEnemyOneStage 2 and IDBoss 12.
        for (int i = 0; i < GameManager.DataEnemy[crrstage].Length; i++)
        {
            if (GameManager.DataEnemy[crrstage][i] < 12)
            {
                countEnemyOneStage++;
            }
            else
            {
                IDBoss = GameManager.DataEnemy[crrstage][i];
            }
        }
        // Boss stages show a fixed label instead of a kill count and spawn without a cap.
        if (crrstage == 14 || crrstage == 29 || crrstage == 44 ||crrstage == 59 || crrstage == 74 || crrstage == 89)
        {
            // The boss arrives after 60 seconds unless AfterMonterHouseExplode brings it sooner.
            Invoke("SinhBoss", 60f);
			textMeshCount.text = "BOSS";
			textMeshCount.Commit();
            isNormal = false;
            S1();
        }
		else if(crrstage == 4 || crrstage == 9 || crrstage == 19 || crrstage == 24 || crrstage == 34 || crrstage == 39|| crrstage == 49 || crrstage == 54 || crrstage == 64 || crrstage == 69 || crrstage == 79 || crrstage == 84)
        {
            textMeshCount.text = "DESTROY";
            textMeshCount.Commit();
            isNormal = false;
            S1();
        }
        else
        {
            // Normal stages show kills over target, such as "0/20" on stage 0.
            textMeshCount.text = countEnemyDie.ToString() + "/" + MaxEnemy[crrstage].ToString();
            textMeshCount.Commit();
            isNormal = true;
            S();
        }

    }

    void Update()
    {
        if (isNormal)
        {
            // The label is rebuilt every frame because OnDeath changes countEnemyDie without
            // touching it.
            textMeshCount.text = countEnemyDie.ToString() + "/" + MaxEnemy[crrstage].ToString();
            textMeshCount.Commit();
            // Example: on stage 0 the twentieth kill wins the stage.
            if (countEnemyDie >= MaxEnemy[crrstage] && !win)
            {
                _UIGamePlay.WinStage();
                GameManager.isWin = true;
                win = true;
            }
        }
    }

    public void AfterMonterHouseExplode()
    {
        // Cancelling the pending timer, or skipping the boss once the timer has brought it, keeps
        // the boss from spawning twice.
        CancelInvoke("SinhBoss");
        if (!isBoss) SinhBoss();
    }
    /// <summary>
    /// Spawns one enemy every 1 to 1.6 seconds until MaxEnemy spawns have been made or the stage
    /// ends; once stopped it no longer reschedules itself.
    /// </summary>
    void S()
    {
        if (!GameManager.isWin && !GameManager.isLose)
        {
            if (countEnemyInstance < MaxEnemy[crrstage])
            {
                SinhCon();
                Invoke("S", Random.Range(1f, 1.6f));
            }
            else
            {
                CancelInvoke("S");
            }
        }
        else
        {
            CancelInvoke("S");
        }

    }

    /// <summary>
    /// Like S but every 1.5 to 3 seconds and with no cap; SinhBoss cancels it on boss stages.
    /// </summary>
    void S1()
    {
        if (!GameManager.isWin && !GameManager.isLose)
        {
            SinhCon();
            Invoke("S1", Random.Range(1.5f, 3f));
        }
        else
        {
            CancelInvoke("S1");
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index runs from 0 to
    /// countEnemyOneStage - 1; the row must list regular ids before the boss id for this to pick
    /// only regular enemies.
    /// </summary>
    void SinhCon()
    {
        int randomEnemy = Random.Range(0, countEnemyOneStage);
        enemys = GameManager.DataEnemy[GameManager.stage][randomEnemy];
        switch (enemys)
        {
            // Each regular enemy appears at y -1.8 with x drawn between 3 units ahead of the
            // player and 30, loads its prefab by id, reports its death to OnDeath and is added to
            // the shared enemy list.
            case 0: enemy = (GameObject)Instantiate(Resources.Load("Enemy/0"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 1: enemy = (GameObject)Instantiate(Resources.Load("Enemy/1"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 2: enemy = (GameObject)Instantiate(Resources.Load("Enemy/2"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 3: enemy = (GameObject)Instantiate(Resources.Load("Enemy/3"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 4: enemy = (GameObject)Instantiate(Resources.Load("Enemy/4"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 5: enemy = (GameObject)Instantiate(Resources.Load("Enemy/5"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 6: enemy = (GameObject)Instantiate(Resources.Load("Enemy/6"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 7: enemy = (GameObject)Instantiate(Resources.Load("Enemy/7"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 8: enemy = (GameObject)Instantiate(Resources.Load("Enemy/8"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 9: enemy = (GameObject)Instantiate(Resources.Load("Enemy/9"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 10: enemy = (GameObject)Instantiate(Resources.Load("Enemy/10"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 11: enemy = (GameObject)Instantiate(Resources.Load("Enemy/11"), new Vector3(Random.Range(Player.transform.position.x + 3f, 30f), -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;

        }
        // The counter rises even for an id outside 0–11, which spawns nothing.
        countEnemyInstance++;
    }

    /// <summary>
    /// Keeps regular enemies coming every 2 to 3 seconds alongside the boss until the stage ends.
    /// </summary>
    void STogetherBoss()
    {
        if (!GameManager.isWin && !GameManager.isLose)
        {
            SinhCon();
            Invoke("STogetherBoss", Random.Range(2f, 3f));
        }
        else
        {
            CancelInvoke("STogetherBoss");
        }
    }

    void SinhBoss()
    {
        isBoss = true;
        // Stopping S1 before starting STogetherBoss keeps two spawn loops from running at once.
        CancelInvoke("S1");
        STogetherBoss();
        // The boss appears at x 28, y -1.8; an id outside 12–17 spawns no boss.
        switch (IDBoss)
        {
            case 12: enemy = (GameObject)Instantiate(Resources.Load("Enemy/12"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 13: enemy = (GameObject)Instantiate(Resources.Load("Enemy/13"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 14: enemy = (GameObject)Instantiate(Resources.Load("Enemy/14"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 15: enemy = (GameObject)Instantiate(Resources.Load("Enemy/15"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 16: enemy = (GameObject)Instantiate(Resources.Load("Enemy/16"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;
            case 17: enemy = (GameObject)Instantiate(Resources.Load("Enemy/17"), new Vector3(28f, -1.8f, 0), Quaternion.identity);
                enemy.gameObject.GetComponent<Enemy>().EnemyKilled += (OnDeath); GameManager.Enemy.Add(enemy); break;

        }
    }

    /// <summary>
    /// Each kill adds one to progressMision entries 11 through 15 and to countEnemyDie, which
    /// Update compares with the target.
    /// </summary>
    public void OnDeath(object sender, System.EventArgs e)
    {
        for(int i = 11; i < 16; i++)
        {
            GameManager.progressMision[i]++;
        }
        countEnemyDie++;
    }
}
