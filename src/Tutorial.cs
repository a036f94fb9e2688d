/*
 * Runs a guided tutorial one hand click at a time, keyed on GameManager.Tutorial as the stage and
 * GameManager.TutorialNoSave as the step within it. Stage 0 goes through the shop, the stage
 * select and the four gameplay buttons. Stages 1 to 4 cover the return from the win screen and the
 * character, weapon and unit shop panels. Whoever spawns this prefab, such as UIGamePlay or
 * SystemWin, sets the controller fields, and each branch uses only the field its step needs.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
	public GameObject ShopController;
	public GameObject SelectMapController;
	public GameObject UIGamePlayController;
	public BoxCollider Hand;
	public GameObject SystemWin;
	public GameObject CharacterController;
	public GameObject WeaponController;
	public GameObject UnitController;
//	tutorial
	void OnclickHandtutorial()
	{
		// Every branch tests both counters, so exactly one branch runs per click. The counters
		// change before the controller call, so the next click reaches the following step.
		if(GameManager.Tutorial==0 && GameManager.TutorialNoSave==0)
		{
			GameManager.TutorialNoSave+=1;
			ShopController.GetComponent<ShopController>().OnclickAttack();

		}
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==1)
		{
			GameManager.TutorialNoSave+=1;
			SelectMapController.GetComponent<SelectMapController>().OnclickStageTutorial(0);

		}
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==2)
		{
			GameManager.TutorialNoSave+=1;
			SelectMapController.GetComponent<SelectMapController>().OnclickUnit();
		}
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==3)
		{
			GameManager.TutorialNoSave+=1;
			SelectMapController.GetComponent<SelectMapController>().OnclickStartTutorial();
		}
		// UIGAMEPLAY
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==4)
		{
			// CloseBox turns the hand's collider off for 0.75 s, so a quick second click during
			// that time is not taken.
			StartCoroutine(CloseBox());
			GameManager.TutorialNoSave+=1;
			UIGamePlayController.GetComponent<UIGamePlay>().OnclickAtktutorial();

		}
		else if(GameManager.Tutorial ==  0 && GameManager.TutorialNoSave==5)
		{
			StartCoroutine(CloseBox());
			GameManager.TutorialNoSave +=1;
			UIGamePlayController.GetComponent<UIGamePlay>().OnclickGuntutorial();
		}
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==6)
		{
			StartCoroutine(CloseBox());
			GameManager.TutorialNoSave+=1;
			UIGamePlayController.GetComponent<UIGamePlay>().OnclickSkilltutorial();
		}
		else if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave==7)
		{
			StartCoroutine(CloseBox());
			// Setting step 10 and raising Tutorial to 1 produces the state that the win screen's
			// hand expects on its first click.
			GameManager.TutorialNoSave=10;
			GameManager.Tutorial+=1;
			UIGamePlayController.GetComponent<UIGamePlay>().OnclickUnit1tutorial();
		}
		// SaWin
		else if(GameManager.Tutorial == 1 && GameManager.TutorialNoSave==10)
		{
			// The step is reset to 0 before leaving, so the shop's hand starts at step 0 of stage
			// 1.
			GameManager.TutorialNoSave=0;
			SystemWin.GetComponent<SystemWin>().OnclickBack();
		}
		else if(GameManager.Tutorial == 1 && GameManager.TutorialNoSave==0)
		{
			GameManager.TutorialNoSave +=1;
			// Bam len
			ShopController.GetComponent<ShopController>().ShowUI(0);
		}
		else if(GameManager.Tutorial == 1 && GameManager.TutorialNoSave==1)
		{
			// Each shop stage ends the same way: set the step to 10 and raise Tutorial. The next
			// click then closes the panel and resets the step to 0.
			GameManager.TutorialNoSave=10;
			GameManager.Tutorial+=1;
			CharacterController.GetComponent<CharacterShopController>().OnclickUgrade();
		}
		else if(GameManager.Tutorial == 2 && GameManager.TutorialNoSave==10)
		{
			GameManager.TutorialNoSave=0;
			CharacterController.GetComponent<CharacterShopController>().OnclickClose();
		}
		else if(GameManager.Tutorial == 2 && GameManager.TutorialNoSave==0)
		{
			GameManager.TutorialNoSave+=1;
			ShopController.GetComponent<ShopController>().ShowUI(1);
		}
		else if(GameManager.Tutorial == 2 && GameManager.TutorialNoSave==1)
		{
			GameManager.TutorialNoSave=10;
			GameManager.Tutorial+=1;
			WeaponController.GetComponent<WeaponShopController>().OnclickUpgradeWeapon();
		}
		else if(GameManager.Tutorial == 3 && GameManager.TutorialNoSave==10)
		{
			GameManager.TutorialNoSave=0;
			//tat
			WeaponController.GetComponent<WeaponShopController>().OnclickClose();
		}
		else if(GameManager.Tutorial == 3 && GameManager.TutorialNoSave==0)
		{
			GameManager.TutorialNoSave+=1;
			ShopController.GetComponent<ShopController>().ShowUI(2);
		}
		else if(GameManager.Tutorial == 3 && GameManager.TutorialNoSave==1)
		{
			GameManager.TutorialNoSave+=1;
			// hiện noti trên box unit
			UnitController.GetComponent<UnitShopController>().ShowInfoUnitTutorial(1);
		}
		else if(GameManager.Tutorial == 3 && GameManager.TutorialNoSave==2)
		{
			GameManager.TutorialNoSave=10;
			GameManager.Tutorial+=1;
			UnitController.GetComponent<UnitShopController>().OnclickUgrade();
		}
		else if(GameManager.Tutorial == 4 && GameManager.TutorialNoSave==10)
		{
			GameManager.TutorialNoSave=0;
			UnitController.GetComponent<UnitShopController>().OnclickClose();
		}
		else if(GameManager.Tutorial == 4 && GameManager.TutorialNoSave==0)
		{
			// The last step raises Tutorial to 5. No branch matches after that, so further clicks
			// do nothing.
			GameManager.Tutorial+=1;
			ShopController.GetComponent<ShopController>().OnclickAttack();

		}

	}

	IEnumerator CloseBox()
	{
		Hand.enabled = false;
		yield return new WaitForSeconds (0.75f);
		Hand.enabled = true;

	}
}
