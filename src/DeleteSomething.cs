using UnityEngine;

public class DeleteSomething : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes the object 1.5 s after spawn.
		Destroy(gameObject,1.5f);
	}
}
