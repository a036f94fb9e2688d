using UnityEngine;

public class MapController : MonoBehaviour {
	public int idMap;
	private int checkMap;
	private int max;
	// Use this for initialization
	void Start ()
{
		// checkMap of 1 or more means this map's fifteen stages are all unlocked; key_stage 20 on
		// map 0 gives 21/15 = 1.
		checkMap = (GameManager.key_stage + 1)/((idMap+1)*15);
		if(checkMap >=1)
		{
			max = 15;
		}
		else if(GameManager.key_stage/15 == idMap)
		{
			// On the partly unlocked map, the one holding key_stage, key_stage 20 on map 1 gives
			// 21%15 = 6 stages shown; a later, locked map shows none.
			max = (GameManager.key_stage + 1)%15;
		}

		for(int i=0;i<max;i++)
		{
			GameObject stage =Instantiate(Resources.Load("SelectMap/Stage"))as GameObject;
			stage.transform.parent = transform;
			stage.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			// Lays out rows of five, 1.7 units apart, in three rows.
			if(i<5)
			{
				stage.transform.localPosition = new Vector3(-3.4f+i*1.7f,1.85f,0.0f);
			}
			else if(i>=5 && i<10)
			{
				stage.transform.localPosition = new Vector3(-3.4f+(i-5)*1.7f,0.0f,0.0f);
			}
			else
			{
				stage.transform.localPosition = new Vector3(-3.4f+(i-10)*1.7f,-1.85f,0.0f);
			}
			stage.GetComponent<StageController>().idStage = idMap*15+i;
		}
	}


}
