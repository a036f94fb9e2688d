using UnityEngine;

/// <summary>
/// A notice pop-up; type is set right after Instantiate and picks the text.
/// </summary>
public class Notifice : MonoBehaviour {
	public int type;
	public tk2dTextMesh textMesh;

	void Start () {
		switch (type) {
		case 3:
			if (Application.systemLanguage == SystemLanguage.Vietnamese) {
				textMesh.text = "VIP đã được kích hoạt";
			} else {
				textMesh.text = "VIP is already active";
			}
			break;
		}
		textMesh.Commit ();
	}
	void OnclickOK(){
		Destroy (gameObject);
	}
}
