/*
 * Each frame, turns on the StageScreenScript of one of the first five children, the one whose
 * index equals MenuController.counter, and turns off the other four, so only the selected stage
 * screen runs its script. With a counter of 2, for example, child 2 is enabled and children 0, 1,
 * 3 and 4 are disabled.
 */
using UnityEngine;

public class ParentStageScreenScript : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// The object needs at least five children, each with a StageScreenScript, in stage order.
		// A missing child or component makes these lines throw. A counter outside 0 to 4 matches
		// no branch, so the last choice stays in place.
		if(MenuController.counter == 0){
			transform.GetChild(0).GetComponent<StageScreenScript>().enabled = true;
			transform.GetChild(1).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(2).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(3).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(4).GetComponent<StageScreenScript>().enabled = false;
		}

		if(MenuController.counter == 1){
			transform.GetChild(0).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(1).GetComponent<StageScreenScript>().enabled = true;
			transform.GetChild(2).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(3).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(4).GetComponent<StageScreenScript>().enabled = false;
		}

		if(MenuController.counter == 2){
			transform.GetChild(0).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(1).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(2).GetComponent<StageScreenScript>().enabled = true;
			transform.GetChild(3).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(4).GetComponent<StageScreenScript>().enabled = false;
		}

		if(MenuController.counter == 3){
			transform.GetChild(0).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(1).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(2).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(3).GetComponent<StageScreenScript>().enabled = true;
			transform.GetChild(4).GetComponent<StageScreenScript>().enabled = false;
		}

		// Child order in the hierarchy decides which screen a counter value selects, so reordering
		// the children changes the mapping.
		if(MenuController.counter == 4){
			transform.GetChild(0).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(1).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(2).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(3).GetComponent<StageScreenScript>().enabled = false;
			transform.GetChild(4).GetComponent<StageScreenScript>().enabled = true;
		}
		
	}
}
