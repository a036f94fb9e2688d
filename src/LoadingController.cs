/*
 * Fills a clipped loading bar in 61 timed steps, then opens the Shop scene when typeOfLoading is 0
 * or GamePlay when it is 1; any other value loads nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {
	public tk2dClippedSprite clipBar;
	private float a;
	public int typeOfLoading=0; // 0: Loading Shop 1: Loading GamePlay
	// Use this for initialization
	void Start () {
		a = 1.64f;
		StartCoroutine(EndLoading());


	}
	IEnumerator EndLoading()
	{
		for(int i=0;i<61;i++)
		{
			yield return new WaitForSeconds (0.02f);
			// Each step shifts the clip x by 1.64/100, so 61 steps add 1.0004 in all, spread over
			// about 1.22 s of waits.
			clipBar.ClipRect = new Rect(clipBar.ClipRect.x + a/100,
			                                                             0,
			                                                             1,
			                                                             1);
		}
		yield return new WaitForSeconds (0.5f);
		if(typeOfLoading == 0)
		{
			SceneManager.LoadScene ("Shop");
		}
		else if (typeOfLoading == 1)
		{
			SceneManager.LoadScene ("GamePlay");
		}
	}
}
