using UnityEngine;
using AppStore;

/// <summary>
/// Kept across scene loads beside MissionScript. Handles the retry, next and rate buttons that
/// MissionScript shows at a level's end, and the purchase of stage five in the app store.
/// </summary>
public class MissionOptionsScript : MonoBehaviour {

	public static MissionOptionsScript mos;

	private const string stageFiveProduct = "stage_five";

	private RaycastHit2D hit;
	private bool checkBegan;
	private bool checkMoved;
	private bool checkEnded;
	/// <summary>
	/// The end button under the finger on the last Began or Moved, or null.
	/// </summary>
	private GameObject selected;

	void Awake () {
		// The first instance survives scene loads; later copies destroy themselves.
		if(mos == null)
		{
			mos = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(mos != this)
		{
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			hit = Physics2D.Raycast(ray.origin, ray.direction);

			if(touch.phase == TouchPhase.Began)
			{
				checkBegan = true;
			}
			if(touch.phase == TouchPhase.Moved)
			{
				checkMoved = true;
			}
			if(touch.phase == TouchPhase.Ended)
			{
				checkEnded = true;
			}
		}
	}

	void FixedUpdate () {
		// Began and Moved select the end button under the finger; anything else clears it, so
		// sliding off a button cancels it.
		if(checkBegan || checkMoved)
		{
			selected = null;
			if(hit.collider != null && (hit.collider.gameObject == MissionScript.ms.retry ||
			                            hit.collider.gameObject == MissionScript.ms.next ||
			                            hit.collider.gameObject == MissionScript.ms.rate))
			{
				selected = hit.collider.gameObject;
			}
			checkBegan = false;
			checkMoved = false;
		}

		// A release acts on the button still selected.
		if(checkEnded)
		{
			checkEnded = false;
			if(selected != null)
			{
				MusicScript.music.makeButtonSound();
				if(selected == MissionScript.ms.retry)
				{
					MissionScript.ms.restart();
				}
				else if(selected == MissionScript.ms.next)
				{
					MissionScript.ms.cleanForNext();
					loadNextLevel();
				}
				else
				{
					Application.OpenURL("market://details?id=com.example.game");
				}
			}
			selected = null;
		}
	}

	/// <summary>
	/// Levels run Map1, Level102 ... Level109, Level201 ... Level509. The first level of another
	/// stage loads that stage's status first, so that its save follows its own load; a locked
	/// stage, and the end of Level509, lead to MainMenu.
	/// </summary>
	void loadNextLevel () {
		string current = Application.loadedLevelName;
		int index = (current == "Map1") ? 0 : ((current[5] - '1') * 9 + int.Parse(current.Substring(6)) - 1);
		int next = index + 1;
		int stage = next / 9 + 1;

		if(next % 9 == 0)
		{
			if(stage == 2) PlayerDataScript.pds.load200();
			if(stage == 3) PlayerDataScript.pds.load300();
			if(stage == 4) PlayerDataScript.pds.load400();
			if(stage == 5) PlayerDataScript.pds.load500();
		}

		if(stage > 5 || (next % 9 == 0 && PlayerDataScript.pds.tempStageStatus.isStageLocked))
		{
			MissionScript.inGame = false;
			Application.LoadLevel("MainMenu");
		}
		else
		{
			Application.LoadLevel("Level" + stage + "0" + (next % 9 + 1));
		}
	}

	/// <summary>
	/// The menu's Lock button: asks the store to buy stage five.
	/// </summary>
	public void unlockStageFive () {
		if(Billing.Purchase(stageFiveProduct))
		{
			openStageFive();
		}
	}

	/// <summary>
	/// The stage five page asks once whether stage five was already bought.
	/// </summary>
	public void checkIfStageFiveAlreadyBought () {
		if(Billing.IsPurchased(stageFiveProduct))
		{
			openStageFive();
		}
	}

	void openStageFive () {
		PlayerDataScript.pds.load500();
		PlayerDataScript.pds.tempStageStatus.isStageLocked = false;
		PlayerDataScript.pds.save500();
	}
}
