using UnityEngine;

/// <summary>
/// Plays one of two end animations once the mission is saved, chosen by whether stage five is
/// unlocked.
/// </summary>
public class End409Script : MonoBehaviour {

	// end animation for game case 409
	private bool playOnce;
	// Use this for initialization
	void Start ()
	{
		playOnce = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//at end check if the stage is unlocked
		// then it will play one
			if(MissionScript.saved && !PlayerDataScript.pds.stageFiveStatus.isStageLocked && !playOnce)
			{
				gameObject.GetComponent<Animator>().SetBool("playOne",true);
				// playOnce stops the second check from also firing in the same frame or later
				// frames.
				playOnce = true;
			}
		//if the stage is locked
		//it will play two
			if(MissionScript.saved && PlayerDataScript.pds.stageFiveStatus.isStageLocked && !playOnce)
			{
				gameObject.GetComponent<Animator>().SetBool("playTwo",true);
				playOnce = true;
			}
	}
}
