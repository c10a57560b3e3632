using UnityEngine;

public class UnpauseScript : MonoBehaviour {
	// Checking if there's a touch
	private bool checkBegan;
	private bool checkMoved;
	private bool checkEnded;
	
	// This ray will fire from the position of an UI button
	// It's used to figure out if it has been pressed
	private RaycastHit2D hit;
	
	private bool unpause;
	
	private int unpauseButtonLayer;
	private int unpauseButtonLayerMask;
	
	void Awake() {
		unpauseButtonLayer = 11;
		// Mask for layer 11 alone: 1 << 11 = 2048.
		unpauseButtonLayerMask = 1 << unpauseButtonLayer;
	}
	
	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// With more than one touch, flags and hit keep their last single-touch values.
		if (Input.touchCount == 1) {
			var myTouch = Input.GetTouch(0);
			var ray = Camera.main.ScreenPointToRay(myTouch.position);
			// Only colliders on the button layer can be hit.
			hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, unpauseButtonLayerMask);
			
			if (myTouch.phase == TouchPhase.Began) {
				checkBegan = true;
			}
			if (myTouch.phase == TouchPhase.Moved) {
				checkMoved = true;
			}
			if (myTouch.phase == TouchPhase.Ended) {
				checkEnded = true;
			}
		}
				
		if(checkBegan) {
			if(hit.collider != null && hit.collider.name == "Unpause") {
				unpause = true;
				// scale down text
				transform.GetChild(0).localScale = new Vector2(0.8f,0.8f);
				
				checkBegan = false;
			}
			// A hit on another collider on the button layer leaves the flag pending.
			if(hit.collider == null) {
				unpause = false;
				// reset text scale
				transform.GetChild(0).localScale = new Vector2(1f,1f);
				
				checkBegan = false;
			}
		}
		
		if(checkMoved) {
			if(hit.collider != null && hit.collider.name == "Unpause") {
				unpause = true;
				// scale down text
				transform.GetChild(0).localScale = new Vector2(0.8f,0.8f);
				
				checkMoved = false;
			}
			if(hit.collider == null) {
				unpause = false;
				// reset text scale
				transform.GetChild(0).localScale = new Vector2(1f,1f);
				
				checkMoved = false;
			}
		}
		
		if(checkEnded) {
			checkEnded = false;
			// reset text scale
			transform.GetChild(0).localScale = new Vector2(1f,1f);
			
			// Resume only if the last press or drag was on the Unpause collider.
			if(unpause) {
				unpause = false;
				// Unpause game
				Time.timeScale = 1;
				MusicScript.music.makeButtonSound();
				gameObject.SetActive(false);
			}
		}
	}
}
