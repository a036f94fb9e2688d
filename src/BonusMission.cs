/*
 * Shows one mission entry, with its localized name, progress against maxClip, reward amount and a
 * coin or gem icon, and lets the player claim the reward once progress reaches maxClip. OnEnable
 * redraws everything from the shared GameManager arrays indexed by typeOfMission. OnclickReceive
 * marks the mission claimed, pays CoinReceive as coins or gems, then redraws so the claimed state
 * appears.
 */
using UnityEngine;

public class BonusMission : MonoBehaviour
{
	/// <summary>
	/// Progress target and the divisor of the bar fill, so it must be above zero for the fill to be
	/// a real fraction.
	/// </summary>
	public int maxClip;
	public int typeOfMission;
	/// <summary>
	/// 0 pays coins and shows the coin sprite; any other value pays gems and shows the gem sprite.
	/// </summary>
	public int typeCoinAndGem;

	public tk2dClippedSprite clip;
	public tk2dTextMesh texhMeshprogressMission;
	public tk2dTextMesh texhMeshMax;
	public tk2dTextMesh texhMeshCoin;
	public tk2dTextMesh texhMeshnameMission;
	public tk2dSprite spritecoinAndgem;
	public GameObject buttonReceive;
	public GameObject received;

	public int CoinReceive;
	void OnEnable(){
		SetTextAndSprite ();
	}

	private void OnclickReceive(){
		AudioController.Instance.SoundbuttonAll ();
		// Any nonzero count counts as claimed in SetTextAndSprite, so the redraw below hides the
		// button.
		GameManager.receiveMision [typeOfMission] += 1;
        if (typeCoinAndGem == 0)
        {
            GameManager.totalCoin += CoinReceive;
        }
        else
        {
            GameManager.totalGem += CoinReceive;
        }
		SetTextAndSprite ();
	}

	private void SetTextAndSprite(){
		// Zero means not yet claimed.
		if (GameManager.receiveMision[typeOfMission] == 0) {
			if (GameManager.progressMision [typeOfMission] >= maxClip) {
				clip.ClipRect = new Rect(0f ,0f , 1f, 1f);
				buttonReceive.SetActive (true);
			} else {
				// Shifts the clip rect left by the missing fraction: progress 3 of maxClip 10
				// gives x = -1 + 0.3 = -0.7, so the rect's right edge sits at 0.3.
				clip.ClipRect = new Rect(-1+(float)GameManager.progressMision[typeOfMission] / maxClip ,0f, 1f, 1f);
				buttonReceive.SetActive (false);
			}
			received.SetActive (false);
			if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                texhMeshnameMission.text = GameManager.nameMissionVN[typeOfMission];
            } else
            {
                texhMeshnameMission.text = GameManager.nameMissionEN[typeOfMission];
            }
            texhMeshnameMission.Commit();
            texhMeshCoin.text = "+"+CoinReceive.ToString ();
			texhMeshCoin.Commit ();
			texhMeshprogressMission.text = GameManager.progressMision [typeOfMission].ToString ();
			texhMeshprogressMission.Commit ();
			texhMeshMax.text = "/" + maxClip.ToString ();
			texhMeshMax.Commit ();
		} else {
			// Claimed: full bar and received marker; the reward text is left as it was.
			buttonReceive.SetActive (false);
			received.SetActive (true);
			clip.ClipRect = new Rect(0f ,0f , 1f, 1f);
			if (Application.systemLanguage == SystemLanguage.Vietnamese) {
                texhMeshnameMission.text = GameManager.nameMissionVN[typeOfMission];
            }
			else
            {
                texhMeshnameMission.text = GameManager.nameMissionEN[typeOfMission];
            }
            texhMeshnameMission.Commit();
            texhMeshprogressMission.text = GameManager.progressMision [typeOfMission].ToString ();
			texhMeshprogressMission.Commit ();
			texhMeshMax.text = "/" + maxClip.ToString ();
			texhMeshMax.Commit ();

		}
		if (typeCoinAndGem == 0) {
			spritecoinAndgem.SetSprite ("coin");
        } else {
			spritecoinAndgem.SetSprite ("diamon");
		}
	}
}
