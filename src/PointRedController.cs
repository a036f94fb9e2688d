/*
 * A marker animation chosen by type. Type 0 bobs up and down endlessly from Start. Type 1 blinks
 * while enabled: full opacity for 1 s, then 0.4 alpha for 0.45 s, repeating.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PointRedController : MonoBehaviour {
	public int type;
	private IEnumerator coroutine;
	void Start () {
		if (type == 0) {
			transform.DOMoveY (transform.position.y + 0.2f, 0.75f, false).SetEase (Ease.InBounce).SetLoops (-1, LoopType.Yoyo);
		}
	}
	void OnEnable () {
		if (type == 1) {
		coroutine = NhapNhay ();
		StartCoroutine (coroutine);
		}
	}
	IEnumerator NhapNhay() {
		gameObject.GetComponent<tk2dSlicedSprite>().color=new Color(1,1,1,1);	
		yield return new WaitForSeconds(1);
		gameObject.GetComponent<tk2dSlicedSprite>().color=new Color(1,1,1,0.4f);
		// Alo restarts the coroutine, which closes the blink cycle.
		Invoke ("Alo", 0.45f);
	}
	void Alo(){
		coroutine = NhapNhay ();
		StartCoroutine (coroutine);
 	}
	/// <summary>
	/// Stops both the pending Invoke and the running coroutine, so the blink doesn't resume on its
	/// own.
	/// </summary>
	void OnDisable () {
		if (type == 1) {
			CancelInvoke ("Alo");
			StopCoroutine (coroutine);
		}
	}
}
