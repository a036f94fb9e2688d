/*
 * Launches a dropped item sprite with a random spin and impulse, then fades and destroys it. A
 * roll at Start picks one of three outcomes: a high arc that collides and fades, a lower arc with
 * its collider off that fades, or a heavy push that swells, spawns Eff and then fades.
 */
using UnityEngine;
using DG.Tweening;

public class ItemDrop : MonoBehaviour {
    int random;
    public int type;
    public int index;
    public GameObject Eff;
    /// <summary>
    /// Row chosen by type (12 rows), column by index (3 columns); values outside those ranges throw
    /// when Start indexes the table.
    /// </summary>
    string[][] nameItem = new string[][]{
        new string[]{ "0_3","0_1","0_2" }, 
        new string[]{ "1_3","1_1","1_2"},
        new string[]{ "2_3","2_1","2_2"},
        new string[]{ "3_3","3_1","3_2"},
        new string[]{ "4_3","4_1","4_2"},
        new string[]{ "5_3","5_1","5_2"},
        new string[]{ "6_3","6_1","6_2"},
        new string[]{ "7_3","7_1","7_2"},
        new string[]{ "8_3","8_1","8_2"},
        new string[]{ "9_3","9_1","9_2"},
        new string[]{ "10_3","10_1","10_2"},
        new string[]{ "11_3","11_1","11_2"},
    };
    float a = 1f;
	// Use this for initialization
	void Start () {
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(30, 300)));
        GetComponent<tk2dSprite>().SetSprite(nameItem[type][index]);
        // Integer roll 0–99: 0–59 is 60%, 60–84 is 25%, 85–99 is 15%.
        random = Random.Range(0, 100);
        if(random < 60)//item vang
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.4f, 0.4f), Random.Range(0.8f, 1.2f)) * 350);
            GetComponent<BoxCollider2D>().enabled = true;
            changeColor();
        }
        else if (random < 85)//item xam
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.4f, 0.4f), Random.Range(0.7f, 0.9f)) * 350);
            // With the collider off, the platform bounce in OnCollisionEnter2D cannot fire for
            // this item.
            GetComponent<BoxCollider2D>().enabled = false;
            changeColor();
        }
        else//item boooooom
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.6f, 0.1f), Random.Range(-0.01f, 0.4f)) * 900);
            transform.DOScale(2.5f, 0.6f).OnComplete(CreateEff);
        }
	}
    /// <summary>
    /// Alpha drops 0.025 every 0.05 s from 1, so the 41st step makes it negative after about 2 s.
    /// The next Invoke is scheduled before the check, which is why CancelInvoke is needed.
    /// </summary>
    void changeColor()
    {
        a -= 0.025f;
        Invoke("changeColor", 0.05f);
        GetComponent<tk2dSprite>().color = new Color(1, 1, 1 ,a);
        if(a < 0)
        {
            CancelInvoke("changeColor");
            Destroy(gameObject);
        }
    }
    void CreateEff()
    {
         Instantiate(Eff, transform.position, Quaternion.identity);
        changeColor();
    }
	
	/// <summary>
	/// Landing on the platform bounces the item up.
	/// </summary>
	void OnCollisionEnter2D (Collision2D col) {
        // ban item
        if (col.gameObject.tag == "Platform")
        {
            GetComponent<Rigidbody2D>().AddForce(Vector2.up * 150);
        }
    }
}
