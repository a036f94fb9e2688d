/*
 * A popup that shows a stat icon and its gain, rises 0.8 units while shrinking over 0.4 s, then
 * destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class InfoSuccess : MonoBehaviour {
	public tk2dTextMesh textMesh;
	public tk2dSprite spriteImage;
	string[] nameSpriteIcon={"icon_hp","icon_atk","icon_def"};
	public int increase;
	public int type;

	void Start () {
		// Type 0, 1 or 2 picks the hp, attack or defence icon.
		spriteImage.SetSprite (nameSpriteIcon [type]);
		transform.DOMoveY (transform.position.y + 0.8f, 0.4f, false).SetEase (Ease.Linear).OnComplete (delete);
		transform.DOScale (0.8f, 0.4f).SetEase (Ease.Linear);
		textMesh.text="+"+increase;
		textMesh.Commit ();
	}
	void delete(){
		Destroy (gameObject);
	}
}
