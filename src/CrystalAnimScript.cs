using UnityEngine;

/// <summary>
/// Loops the second half of the animation so the first half plays only once.
/// </summary>
public class CrystalAnimScript : MonoBehaviour {

	// used to repeat the animation each time
	private float animTimer;
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("crytsalanim"))
		{
			//get time from the animation cycle
			animTimer = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
			// normalizedTime reaches 1 at the end of a cycle; 0.99 catches it before the clip
			// stops.
			if(animTimer >= 0.99f)
			{
				//replay from the middle when the cycle is done
				gameObject.GetComponent<Animator>().Play("crytsalanim",0,0.5f);
			}
		}
	}
}
