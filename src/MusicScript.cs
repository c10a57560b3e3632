/*
 * Plays the game's sound effects and switches the stage background music, kept alive across scene
 * loads as one shared instance. Other code reaches it through the static music field and calls the
 * make...Sound methods. Each of those methods passes one clip assigned in the inspector to
 * makeSound. Every frame, Update reads MissionScript.inGame and MissionScript.stageNo and enables
 * the AudioSource on the stage object that matches the current stage.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {
	/// <summary>
	/// Holds the first instance that ran Awake. Later copies find it set and destroy themselves.
	/// </summary>
	public static MusicScript music;

	public AudioClip buttonSound;
	public AudioClip arrowSound;
	public AudioClip openChestSound;
	public AudioClip showCrystalSound;
	public AudioClip getCrystalSound;


	public AudioClip stepSound;
	public AudioClip enemyStepSound;
	public AudioClip throwEnemySound;
	public AudioClip caughtSound;
	public AudioClip teleportSound;
	public AudioClip dropCoinSound;
	public AudioClip poofSound;
	public AudioClip noPowerSound;

	public GameObject stageOne;
	public GameObject stageTwo;
	public GameObject stageThree;
	public GameObject stageFour;
	public GameObject stageFive;

	/// <summary>
	/// Set to true in Start. Of the sound methods, only makeCaughtSound checks it.
	/// </summary>
	public static bool soundOn;

	/// <summary>
	/// The first instance survives scene changes through DontDestroyOnLoad. A copy placed in a
	/// later scene is destroyed, so only one set of clips and music sources stays live.
	/// </summary>
	void Awake(){
		if(music == null){
			DontDestroyOnLoad(gameObject);
			music = this;
		}else if(music != this){
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {
		soundOn = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Outside a game every stage source is switched off. This is the only branch that turns
		// off stageFive, and the only way a higher stage's source gets turned off, because each
		// stage branch below clears only the lower-numbered stages.
		if(!MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = false;
			stageTwo.GetComponent<AudioSource>().enabled = false;
			stageThree.GetComponent<AudioSource>().enabled = false;
			stageFour.GetComponent<AudioSource>().enabled = false;
			stageFive.GetComponent<AudioSource>().enabled = false;
		}

		// A stageNo outside 1 to 5 matches no branch and leaves the sources as they were.
		if(MissionScript.stageNo == 1 && MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = true;
		}
		if(MissionScript.stageNo == 2 && MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = false;
			stageTwo.GetComponent<AudioSource>().enabled = true;
		}
		if(MissionScript.stageNo == 3 && MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = false;
			stageTwo.GetComponent<AudioSource>().enabled = false;
			stageThree.GetComponent<AudioSource>().enabled = true;
		}
		if(MissionScript.stageNo == 4 && MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = false;
			stageTwo.GetComponent<AudioSource>().enabled = false;
			stageThree.GetComponent<AudioSource>().enabled = false;
			stageFour.GetComponent<AudioSource>().enabled = true;
		}
		if(MissionScript.stageNo == 5 && MissionScript.inGame){
			stageOne.GetComponent<AudioSource>().enabled = false;
			stageTwo.GetComponent<AudioSource>().enabled = false;
			stageThree.GetComponent<AudioSource>().enabled = false;
			stageFour.GetComponent<AudioSource>().enabled = false;
			stageFive.GetComponent<AudioSource>().enabled = true;
		}
	}

	public void makeButtonSound(){
		makeSound(buttonSound);
	}

	public void makeArrowSound(){
		makeSound(arrowSound);
	}

	public void makeGetCrystalSound(){
		makeSound(getCrystalSound);
	}

	public void makeOpenChestSound(){
		makeSound(openChestSound);
	}

	public void makeShowCrystalSound(){
		makeSound(showCrystalSound);
	}

	public void makeStepSound(){
		makeSound(stepSound);
	}

	public void makeEnemyStepSound(){
		makeSound(enemyStepSound);
	}

	public void makeThrowEnemySound(){
		makeSound(throwEnemySound);
	}

	/// <summary>
	/// This is the one effect that soundOn can silence. The other methods play whatever the flag
	/// holds.
	/// </summary>
	public void makeCaughtSound(){
		if(soundOn){
			makeSound(caughtSound);
		}
	}

	public void makeTeleportSound(){
		makeSound(teleportSound);
	}

	public void makeDropCoinSound(){
		makeSound(dropCoinSound);
	}

	public void makePoofSound(){
		makeSound(poofSound);
	}

	public void makeNoPowerSound(){
		makeSound(noPowerSound);
	}

	/// <summary>
	/// PlayClipAtPoint plays the clip once at this object's position, on a temporary source that
	/// Unity creates and removes. Overlapping calls therefore don't cut each other off.
	/// </summary>
	void makeSound(AudioClip originalClip){
		AudioSource.PlayClipAtPoint(originalClip, transform.position);
	}
}
