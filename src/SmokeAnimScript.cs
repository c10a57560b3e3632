/*
 * Plays a poof sound on spawn, then destroys its own object one second later.
 */
using UnityEngine;

public class SmokeAnimScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
        MusicScript.music.makePoofSound();

        Invoke("destroySmoke", 1f);
	}

    void destroySmoke() {
        Destroy(gameObject);
    }
}
