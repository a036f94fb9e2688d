/*
 * While enabled, listens for EasyTouch touch-downs and, when one picks this object, calls the
 * Player's attack handler (typeOFBtn 0) or gun handler (1).
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

public class BtnAttackController : MonoBehaviour {

	public GameObject Player;
	public int typeOFBtn = 0;

	void OnEnable()
	{
		// Removed again in OnDisable, so inactive buttons ignore touches.
		EasyTouch.On_TouchDown += BtnAttack;
	}
	void OnDisable()
	{
		EasyTouch.On_TouchDown -= BtnAttack;
	}

	void BtnAttack(Gesture gesture)
	{
		switch(typeOFBtn)
		{
			case 0:
				if((gesture.pickedObject != null)&&(gesture.pickedObject == gameObject))
				{
					Player.GetComponent<Player>().OnclickAttack();
				}
				break;
			case 1:
				if((gesture.pickedObject != null)&&(gesture.pickedObject == gameObject))
				{
					Player.GetComponent<Player>().OnclickGun();
				}
				break;
		}
	}
}
