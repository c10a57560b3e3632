using UnityEngine;

/// <summary>
/// Each finished player step reduces its lifetime by one, for five steps.
/// </summary>
public class DuumyScript : MonoBehaviour 
{
	//decoy that disappears after 5 player moves

	public GameObject smokeAnim;
	private GameObject player;
	private Vector3 playerLastPos;
	private Vector3 playerPos;
	private int lifeCount;
	// Use this for initialization
	void Awake () 
	{
		//get the player so you can check when the user moves
		player = GameObject.Find("Assassin");
		// A scene object named exactly "Assassin" must exist before this runs.
		playerLastPos = player.transform.position;
		//set timer
		lifeCount = 5;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//player current pos
		playerPos = player.transform.position;

		//user destination pos
		Vector3 moveTo = ControllerScript.endPos;
		//if player moved and reached the end
		//decrease the lifetime
		if(playerLastPos != playerPos && playerPos == moveTo)
		{
			lifeCount--;
			playerLastPos = playerPos;
		}
		if(lifeCount == 0)
		{
			//if it reaches 0 
			//show smoke animation
			//hide the decoy
			//wait a second so the smoke shows
			//then destroy the decoy
			lifeCount = -5;
			transform.GetComponent<SpriteRenderer>().enabled = false;
			Instantiate(smokeAnim,transform.position,Quaternion.identity);
			// The decoy's removal returns one shadow power.
			PowerControlsScript.noOfDummy--;
			PowerControlsScript.noOfShadowPower++;
			Invoke("destroyDummy",1);
		}
	}

	void destroyDummy()
	{
		Destroy(gameObject);
	}
}
