using UnityEngine;

public class DestroyAnimation : MonoBehaviour {
	tk2dSpriteAnimator animator; 
	// Use this for initialization
	void Start () {
		// Removes the object 0.33 s after spawn.
		Destroy(gameObject,0.33f);
	}
}
