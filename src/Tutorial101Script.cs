using UnityEngine;

public class Tutorial101Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The Animator stays off for seven seconds. This string must match playTut exactly.
		Invoke("playTut", 7);
	}
	
	// This function allows the tutorial anim to play
	void playTut() {
		GetComponent<Animator>().enabled = true;
	}

}
