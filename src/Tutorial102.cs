using UnityEngine;

public class Tutorial102 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Three-second delay. Renaming playTut silently breaks this string-based Invoke.
		Invoke("playTut", 3);
	}
	
	// This function allows the tutorial anim to play
	void playTut() {
		GetComponent<Animator>().enabled = true;
	}

}
