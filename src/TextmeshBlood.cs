/*
 * Shows Blood as floating text that rises 1.5 units over 0.75 s and grows to 1.5x when isCrit is
 * set; Delete destroys the object once the rise tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class TextmeshBlood : MonoBehaviour {
	public tk2dTextMesh textMeshBlood;
	public int Blood;
	public bool isCrit;
	// Use this for initialization
	void Start () {
		textMeshBlood.text = Blood.ToString();
		textMeshBlood.Commit();
		if(isCrit==true)
		{
			transform.DOScale(1.5f,0.75f).SetEase(Ease.Linear);
		}
		transform.DOMoveY(transform.position.y+1.5f,0.75f).SetEase(Ease.Linear).OnComplete(Delete);
	}
	void Delete()
	{
		Destroy(gameObject);
	}
}
