using UnityEngine;

public class Tutorial207Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Seven-second delay. This string must match playTut exactly or nothing plays.
		Invoke("playTut", 7);	
	}
	
	// This function allows the tutorial anim to play
	void playTut() {
		GetComponent<Animator>().enabled = true;
	}

}
