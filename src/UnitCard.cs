/*
 * Drives one deploy card for battle slot typeOfCard, whose unit id comes from
 * GameManager.unitListBattle, with -1 meaning empty. Start shows the unit's icon and cap for a
 * filled slot, Update shows how many of that unit are out, and a click spawns up to maxCanOut
 * units at x -5 while the unit's count stays under its cap, then runs a cooldown that disables the
 * card and uncovers a clipped sprite. At tutorial step 5 on stage 2, Start also adds unit 2 to the
 * battle.
 */
using UnityEngine;
using System.Collections;

public class UnitCard : MonoBehaviour
{
    public int typeOfCard;
    private int count;
    public GameObject Layermask;
    public GameObject textMesh;
    /// <summary>
    /// maxCanOut, nameIcon and timeCooldown are indexed by unit id 0–6; for example unit 1 sends up
    /// to 3 per click and cools down for 15 seconds.
    /// </summary>
    private int[] maxCanOut = { 1, 3, 1, 2, 1, 1, 1 };
    private string[] nameIcon = { "icon0", "icon1", "icon2", "icon3", "icon4", "icon5", "icon6" };
    private float[] timeCooldown = { 10f, 15f, 15f, 15f, 20f, 25f, 30f };
    public tk2dClippedSprite ClipUnit;
    public tk2dTextMesh textMeshMax;
    public tk2dTextMesh textMeshCount;

    void Start()
    {
        if (GameManager.Tutorial == 5 && GameManager.stage == 2)
        {
            GameObject unit = (GameObject)Instantiate(Resources.Load("Unit/2"), new Vector3(-5f, -1.8f, 0), Quaternion.identity);
            GameManager.AllUnit.Add(unit);
            GameManager.numberUnitBattle[2]++;
            // Counts filled slots among the first four.
            for (int i = 0; i < 4; i++)
            {
                if (GameManager.unitListBattle[i] != -1)
                {
                    count++;
                }
            }
            if (count < 4)
            {
                bool isCheck = false;
                for (int i = 0; i < GameManager.unitListBattle.Length; i++)
                {
                    if (GameManager.unitListBattle[i] == 2)
                    {
                        isCheck = true;
                        break;
                    }
                }
                // Unit 2 goes into slot 3 only when fewer than four slots are filled and it is not
                // listed yet; its level is raised to 1 if it was 0.
                if (!isCheck)
                {
                    if (GameManager.levelUnit[2] == 0)
                    {
                        GameManager.levelUnit[2] = 1;
                    }
                    GameManager.unitListBattle[3] = 2;
                }
            }
            // Advancing Tutorial makes later Start calls skip this block.
            GameManager.Tutorial++;
        }

        if (GameManager.unitListBattle[typeOfCard] != -1)
        {
            GameObject icon = (GameObject)Instantiate(Resources.Load("Icon/icon"));
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.GetComponent<tk2dSprite>().SetSprite(nameIcon[GameManager.unitListBattle[typeOfCard]]);
            GetComponent<Collider>().enabled = true;
            textMesh.SetActive(true);
            textMeshMax.text = "/" + GameManager.numberMaxUnit[GameManager.unitListBattle[typeOfCard]].ToString();
            textMeshMax.Commit();
        }

    }

    void Update()
    {
        if (GameManager.unitListBattle[typeOfCard] != -1)
        {
            textMeshCount.text = GameManager.numberUnitBattle[GameManager.unitListBattle[typeOfCard]].ToString();
            textMeshCount.Commit();
        }
    }
    public void OnclickCard()
    {
        StartCoroutine(InstanceUnit());
    }

    IEnumerator InstanceUnit()
    {

        // The cooldown starts only if at least one more unit fits at the moment of the click.
        if (GameManager.numberUnitBattle[GameManager.unitListBattle[typeOfCard]] < GameManager.numberMaxUnit[GameManager.unitListBattle[typeOfCard]])
        {
            StartCoroutine(CooldownBox(timeCooldown[GameManager.unitListBattle[typeOfCard]]));
        }
        for (int i = 0; i < maxCanOut[GameManager.unitListBattle[typeOfCard]]; i++)
        {
            // Rechecked for each spawn; example: unit 1 with 4 of 5 out spawns one and skips the
            // other two iterations.
            if (GameManager.numberUnitBattle[GameManager.unitListBattle[typeOfCard]] < GameManager.numberMaxUnit[GameManager.unitListBattle[typeOfCard]])
            {
                GameObject unit = (GameObject)Instantiate(Resources.Load("Unit/" + (GameManager.unitListBattle[typeOfCard])), new Vector3(-5f, -1.8f, 0), Quaternion.identity);
                GameManager.AllUnit.Add(unit);
                GameManager.numberUnitBattle[GameManager.unitListBattle[typeOfCard]]++;
            }
            yield return new WaitForSeconds(0.1f);
        }


    }
    IEnumerator CooldownBox(float _time)
    {
        float t = 0;
        // Disabling the collider blocks clicks until the cooldown ends.
        GetComponent<Collider>().enabled = false;
        Layermask.SetActive(true);
        while (t < _time)
        {
            // The wait is split into 100 steps; a 15-second cooldown moves the clip rect's y from
            // 0 toward -1 by 0.01 every 0.15 seconds.
            yield return new WaitForSeconds(_time / 100f);
            t += _time / 100f;
            ClipUnit.ClipRect = new Rect(0, -t / _time, 1, 1);
        }
        Layermask.SetActive(false);
        GetComponent<Collider>().enabled = true;
    }
}
