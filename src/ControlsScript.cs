using UnityEngine;

/// <summary>
/// Turns on every child button collider at start and turns them off each frame once the mission is
/// saved, which blocks further touch input.
/// </summary>
public class ControlsScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		foreach(Transform tr in transform)
		{
			// Every child must have a BoxCollider2D or this throws.
			tr.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//if the mission is complete 
		// then all colliders are off of the controller
		if(MissionScript.saved)
		{
			foreach(Transform tr in transform)
			{
				tr.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}
}
