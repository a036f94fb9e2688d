/*
 * A popup that shows a received reward's icon and amount, and closes when OK is clicked.
 */
using UnityEngine;

public class ReceiveRewardController : MonoBehaviour {
	public int type;
	public int number;
	/// <summary>
	/// Index 0 to 3 matches the reward types sent by DailyRewardController.
	/// </summary>
	string[] nameSprite={"icon_item_gold10","icon_item_diamond20","lprize_icon_gun2",
		"icon_hero3","icon_gun3","icon_gun4","icon_gun5","icon_gun6",
		"icon_sword3","icon_sword4","icon_sword5","icon_sword6"
	};
	public tk2dSprite spriteImage;
	public tk2dTextMesh textMeshNumber;
	// Use this for initialization
	void Start () {
		spriteImage.SetSprite (nameSprite [type]);
		textMeshNumber.text = number.ToString ();
		textMeshNumber.Commit ();
		// Coin and gem icons (types 0 and 1) are drawn at 70% size.
		if (type < 2) {
			spriteImage.gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		}

	}
	void OnclickOK(){
		Destroy (gameObject);
	}
}
