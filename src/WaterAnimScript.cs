using UnityEngine;

public class WaterAnimScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Three seconds should cover one loop of the splash animation.
		Invoke("destroyWaterEffect", 3);
	}
	
	// Function used to destroy the gameObject after one loop of the anim is played
	void destroyWaterEffect() {
		Destroy(gameObject);
	}

}
