/*
 * Runs the level-select screen for one stage, a grid of nine level buttons with nine coins beside
 * them. Every frame Update reloads the saved progress for the stage picked by
 * MenuController.counter (0 to 4) and redraws which buttons are open and which coins are earned.
 * It then records the phase of a single-finger touch and raycasts under it. FixedUpdate consumes
 * those phase flags. A began or moved touch over a button selects and shrinks it, and an ended
 * touch loads the selected level's scene and calls MissionScript.ms.restart. The nine lvl flags
 * carry the selection between touches, and at most one of them is set at a time.
 */
using UnityEngine;

/// <summary>
/// Expects two children on its transform. Child 0 holds the nine level buttons, each with a
/// SpriteRenderer and a BoxCollider2D. Child 1 holds the nine coin sprites. All children are
/// reached by index, so their order in the hierarchy decides which level each one stands for.
/// </summary>
public class StageScreenScript : MonoBehaviour
{

	/// <summary>
	/// Open-level sprite for each button, indexed by the button's position under child 0.
	/// showLevelStatus reads indices 0 to 8, so the array needs at least nine entries.
	/// </summary>
	public Sprite[] levelStatus;
	/// <summary>
	/// Index 0 is the coin not yet earned, index 1 the earned coin.
	/// </summary>
	public Sprite[] coinStatus;

	/// <summary>
	/// Result of the latest 2D raycast under a single touch, written by Update and read by
	/// FixedUpdate. Its collider is null until a touch has hit something, and again whenever the
	/// last raycast hit nothing.
	/// </summary>
	private RaycastHit2D hit;
	/// <summary>
	/// The three phase flags are set in Update and cleared in FixedUpdate. A touch event therefore
	/// survives a rendered frame in which no FixedUpdate runs, and is handled at the next one.
	/// </summary>
	private bool checkBegan;// check to see if the screen has been touched
	private bool checkMoved;// check to see if player has swept his finger over to a new level
	private bool checkEnded;// check to see if player has selected the level he wants to play
	/// <summary>
	/// Current selection, one flag per button: lvlOne matches child 0 and lvlNine matches child 8.
	/// Each FixedUpdate branch sets at most one of them, and the release branch loads the scene for
	/// whichever one is set.
	/// </summary>
	private bool lvlOne;
	private bool lvlTwo;
	private bool lvlThree;
	private bool lvlFour;
	private bool lvlFive;
	private bool lvlSix;
	private bool lvlSeven;
	private bool lvlEight;
	private bool lvlNine;
	/// <summary>
	/// Guards the one-time call to MissionOptionsScript.mos.checkIfStageFiveAlreadyBought. It is
	/// reset only in Start, so the call happens once per instance of this script, the first time
	/// counter is 4.
	/// </summary>
	private bool checkBoughtStageFive;

	/// <summary>
	/// Resting scale of every button. selectedSize is the scale of the one button currently under
	/// the finger.
	/// </summary>
	private Vector2 origSize;
	private Vector2 selectedSize;

	// Use this for initialization
	void Start ()
	{
		// Everything starts cleared, so no level is selected and no touch is pending before the
		// first Update.
		checkBegan = false;
		checkMoved = false;
		checkEnded = false;
		lvlOne = false;
		lvlTwo = false;
		lvlThree = false;
		lvlFour = false;
		lvlFive = false;
		lvlSix = false;
		lvlSeven = false;
		lvlEight = false;
		lvlNine = false;
		checkBoughtStageFive = false;

		// A selected button shrinks to 80% of its resting size in x and y, which gives the press
		// feedback.
		origSize = new Vector2(1f,1f);
		selectedSize = new Vector2(0.8f,0.8f);
	}//end Start ()

	// Update is called once per frame
	void Update ()
	{
		// counter picks the stage, and each block handles one stage. The load call runs before
		// showLevelStatus and showCoinStatus because both read
		// PlayerDataScript.pds.tempStageStatus. This runs every frame, not only when counter
		// changes, so the grid follows the saved data as it stands. A counter outside 0 to 4
		// matches no block and leaves the sprites as last drawn.
		if(MenuController.counter == 0)
		{
			// Stage one uses load100, and each later stage uses the next hundred, up to load500
			// for counter 4.
			PlayerDataScript.pds.load100();
			showLevelStatus();
			showCoinStatus();
		}//end if(MenuController.counter == 0)

		if(MenuController.counter == 1)
		{
			PlayerDataScript.pds.load200();
			showLevelStatus();
			showCoinStatus();
		}//end if(MenuController.counter == 1)

		if(MenuController.counter == 2)
		{
			PlayerDataScript.pds.load300();
			showLevelStatus();
			showCoinStatus();
		}//end if(MenuController.counter == 2)

		if(MenuController.counter == 3)
		{
			PlayerDataScript.pds.load400();
			showLevelStatus();
			showCoinStatus();
		}//end if(MenuController.counter == 3)

		if(MenuController.counter == 4)
		{
			// Without this flag, checkIfStageFiveAlreadyBought would run on every frame while
			// counter is 4. Once set it stays set, so going back to stage five later in the same
			// scene does not call it again.
			if(!checkBoughtStageFive)
			{
				MissionOptionsScript.mos.checkIfStageFiveAlreadyBought();// just call this function once
				checkBoughtStageFive = true;
			}//end if(!checkBoughtStageFive)

			// After that one-time check, stage five takes the same load-and-redraw path as the
			// other stages.
			PlayerDataScript.pds.load500();
			showLevelStatus();
			showCoinStatus();
		}//end if(MenuController.counter == 4)

		// Only a single-finger touch is read. With no fingers, or with two or more, the phase
		// flags and hit keep their previous values.
		if(Input.touchCount == 1)
		{
			// With touchCount equal to 1, index 0 is the only touch.
			Touch touch = Input.GetTouch(0);
			// Casts from the camera tagged MainCamera through the touch point.
			Ray ray = Camera.main.ScreenPointToRay( touch.position );
			// This runs after the redraw above in the same Update. A button locked in this frame's
			// data therefore already has its collider disabled and cannot appear in hit. hit is
			// overwritten on every frame of the touch, including Stationary frames that set no
			// flag.
			hit = Physics2D.Raycast( ray.origin, ray.direction);
			
			// Phases are only recorded here, and the work happens in FixedUpdate. Began and Ended
			// can both be set before one FixedUpdate runs, as in a quick tap. FixedUpdate then
			// handles them in order: it selects first, then loads.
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

		}//end if(Input.touchCount == 1)
	}//end Update ()

	/// <summary>
	/// Consumes the touch flags in the order began, moved, ended, all within one call. Example: a
	/// tap on button Three begins and ends before one FixedUpdate while counter is 2. The began
	/// branch sets lvlThree and shrinks child 2. The moved branch is skipped. The ended branch
	/// restores all scales and loads Level303.
	/// </summary>
	void FixedUpdate()
	{
		// A touch that starts on a level button selects it. Starting on empty space, or on MenuUp,
		// MenuRight or MenuLeft, clears the selection, so lifting the finger there loads nothing.
		if(checkBegan)
		{
			// Buttons are matched by GameObject name, so the children of child 0 must be named One
			// to Nine in child order. Only colliders that showLevelStatus left enabled can be hit,
			// so locked levels cannot be selected.
			if(hit.collider != null && hit.collider.name == "One")
			{
				lvlOne = true;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;

				// Only the chosen button gets selectedSize, and the other eight go back to
				// origSize, so at most one button is ever shrunk. Assigning a Vector2 to
				// localScale converts it to a Vector3 with z set to 0.
				transform.GetChild(0).GetChild(0).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;

				// checkBegan is cleared only inside a matching branch. If the ray hit a collider
				// whose name matches none of the checks, checkBegan stays set. The next
				// FixedUpdate then tests it again against whatever hit holds by then.
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "One")
			
			// Same pattern as One, with lvlTwo set and child 1 shrunk. The remaining branches
			// follow it up to Nine and child 8.
			if(hit.collider != null && hit.collider.name == "Two")
			{
				lvlOne = false;
				lvlTwo = true;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Two")
			
			if(hit.collider != null && hit.collider.name == "Three")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = true;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Three")
			
			if(hit.collider != null && hit.collider.name == "Four")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = true;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Four")
			
			if(hit.collider != null && hit.collider.name == "Five")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = true;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Five")
			
			if(hit.collider != null && hit.collider.name == "Six")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = true;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Six")
			
			if(hit.collider != null && hit.collider.name == "Seven")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = true;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Seven")
			
			if(hit.collider != null && hit.collider.name == "Eight")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = true;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Eight")
			
			if(hit.collider != null && hit.collider.name == "Nine")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = true;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = selectedSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && hit.collider.name == "Nine")

			// No collider is under the finger, so every selection flag is cleared and all buttons
			// return to resting size.
			if(hit.collider == null)
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider == null)

			// Touching MenuUp, MenuRight or MenuLeft drops any level selection, so releasing on
			// one of them does not start a level.
			if(hit.collider != null && (hit.collider.name == "MenuUp" || hit.collider.name == "MenuRight" || hit.collider.name == "MenuLeft"))
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkBegan = false;
			}//end if(hit.collider != null && (hit.collider.name == "MenuUp" || hit.collider.name == "MenuRight" || hit.collider.name == "MenuLeft"))
		}//end if(checkBegan)

		// Dragging works like a fresh touch. Each Moved frame re-selects whichever button is now
		// under the finger. Sliding from One onto Four leaves only lvlFour set and child 3 shrunk.
		// Sliding off every button clears the selection, and lifting the finger then loads
		// nothing.
		if(checkMoved)
		{
			// These name checks match the began branch one for one, so tapping a button and
			// dragging onto it select the same level.
			if(hit.collider != null && hit.collider.name == "One")
			{
				lvlOne = true;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				// As with checkBegan, checkMoved stays set when hit matches none of these names.
				// It is tested again at the next FixedUpdate.
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "One")
			
			if(hit.collider != null && hit.collider.name == "Two")
			{
				lvlOne = false;
				lvlTwo = true;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Two")
			
			if(hit.collider != null && hit.collider.name == "Three")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = true;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Three")
			
			if(hit.collider != null && hit.collider.name == "Four")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = true;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Four")
			
			if(hit.collider != null && hit.collider.name == "Five")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = true;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Five")
			
			if(hit.collider != null && hit.collider.name == "Six")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = true;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Six")
			
			if(hit.collider != null && hit.collider.name == "Seven")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = true;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Seven")
			
			if(hit.collider != null && hit.collider.name == "Eight")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = true;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = selectedSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Eight")
			
			if(hit.collider != null && hit.collider.name == "Nine")
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = true;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = selectedSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && hit.collider.name == "Nine")
			
			// Dragging into empty space clears the selection and restores every button's scale.
			if(hit.collider == null)
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider == null)
			
			// Dragging onto one of the three menu buttons also drops the level selection.
			if(hit.collider != null && (hit.collider.name == "MenuUp" || hit.collider.name == "MenuRight" || hit.collider.name == "MenuLeft"))
			{
				lvlOne = false;
				lvlTwo = false;
				lvlThree = false;
				lvlFour = false;
				lvlFive = false;
				lvlSix = false;
				lvlSeven = false;
				lvlEight = false;
				lvlNine = false;
				
				transform.GetChild(0).GetChild(0).transform.localScale = origSize;
				transform.GetChild(0).GetChild(1).transform.localScale = origSize;
				transform.GetChild(0).GetChild(2).transform.localScale = origSize;
				transform.GetChild(0).GetChild(3).transform.localScale = origSize;
				transform.GetChild(0).GetChild(4).transform.localScale = origSize;
				transform.GetChild(0).GetChild(5).transform.localScale = origSize;
				transform.GetChild(0).GetChild(6).transform.localScale = origSize;
				transform.GetChild(0).GetChild(7).transform.localScale = origSize;
				transform.GetChild(0).GetChild(8).transform.localScale = origSize;
				
				checkMoved = false;
			}//end if(hit.collider != null && (hit.collider.name == "MenuUp" || hit.collider.name == "MenuRight" || hit.collider.name == "MenuLeft"))
		}//end if(checkMoved)

		// Release handling: the flag and every button's scale are reset first, then the selected
		// level, if any, is loaded for the current stage.
		if(checkEnded)
		{
			// Cleared before anything else, so a release is handled once even though the lvl flags
			// stay set afterwards.
			checkEnded = false;
			transform.GetChild(0).GetChild(0).transform.localScale = origSize;
			transform.GetChild(0).GetChild(1).transform.localScale = origSize;
			transform.GetChild(0).GetChild(2).transform.localScale = origSize;
			transform.GetChild(0).GetChild(3).transform.localScale = origSize;
			transform.GetChild(0).GetChild(4).transform.localScale = origSize;
			transform.GetChild(0).GetChild(5).transform.localScale = origSize;
			transform.GetChild(0).GetChild(6).transform.localScale = origSize;
			transform.GetChild(0).GetChild(7).transform.localScale = origSize;
			transform.GetChild(0).GetChild(8).transform.localScale = origSize;
			
			// Scene names follow Level plus the stage number (counter + 1) plus a two-digit level
			// number. For example, counter 2 with lvlFour gives Level304. Stage one, level one is
			// the one exception and loads Map1.
			if(MenuController.counter == 0)
			{
				if(lvlOne)
				{
					Application.LoadLevel("Map1");
				}//end if(lvlOne)
				
				if(lvlTwo)
				{
					Application.LoadLevel("Level102");
				}//end if(lvlTwo)
				
				if(lvlThree)
				{
					Application.LoadLevel("Level103");
				}//end if(lvlThree)
				
				if(lvlFour)
				{
					Application.LoadLevel("Level104");
				}//end if(lvlFour)
				
				if(lvlFive)
				{
					Application.LoadLevel("Level105");
				}//end if(lvlFive)
				
				if(lvlSix)
				{
					Application.LoadLevel("Level106");
				}//end if(lvlSix)
				
				if(lvlSeven)
				{
					Application.LoadLevel("Level107");
				}//end if(lvlSeven)
				
				if(lvlEight)
				{
					Application.LoadLevel("Level108");
				}//end if(lvlEight)
				
				if(lvlNine)
				{
					Application.LoadLevel("Level109");
				}//end if(lvlNine)
				
				// Runs on every release while counter is 0, after the LoadLevel request when a
				// level was selected, and also when no lvl flag was set.
				MissionScript.ms.restart();
			}//end if(counter == 0)
			
			// Stage two, counter 1: lvlOne to lvlNine map to Level201 through Level209.
			if(MenuController.counter == 1)
			{
				if(lvlOne)
				{
					Application.LoadLevel("Level201");
				}//end if(lvlOne)
				
				if(lvlTwo)
				{
					Application.LoadLevel("Level202");
				}//end if(lvlTwo)
				
				if(lvlThree)
				{
					Application.LoadLevel("Level203");
				}//end if(lvlThree)
				
				if(lvlFour)
				{
					Application.LoadLevel("Level204");
				}//end if(lvlFour)
				
				if(lvlFive)
				{
					Application.LoadLevel("Level205");
				}//end if(lvlFive)
				
				if(lvlSix)
				{
					Application.LoadLevel("Level206");
				}//end if(lvlSix)
				
				if(lvlSeven)
				{
					Application.LoadLevel("Level207");
				}//end if(lvlSeven)
				
				if(lvlEight)
				{
					Application.LoadLevel("Level208");
				}//end if(lvlEight)
				
				if(lvlNine)
				{
					Application.LoadLevel("Level209");
				}//end if(lvlNine)
				
				MissionScript.ms.restart();
			}//end if(counter == 1)
			
			// Stage three, counter 2: Level301 through Level309.
			if(MenuController.counter == 2)
			{
				if(lvlOne)
				{
					Application.LoadLevel("Level301");
				}//end if(lvlOne)
				
				if(lvlTwo)
				{
					Application.LoadLevel("Level302");
				}//end if(lvlTwo)
				
				if(lvlThree)
				{
					Application.LoadLevel("Level303");
				}//end if(lvlThree)
				
				if(lvlFour)
				{
					Application.LoadLevel("Level304");
				}//end if(lvlFour)
				
				if(lvlFive)
				{
					Application.LoadLevel("Level305");
				}//end if(lvlFive)
				
				if(lvlSix)
				{
					Application.LoadLevel("Level306");
				}//end if(lvlSix)
				
				if(lvlSeven)
				{
					Application.LoadLevel("Level307");
				}//end if(lvlSeven)
				
				if(lvlEight)
				{
					Application.LoadLevel("Level308");
				}//end if(lvlEight)
				
				if(lvlNine)
				{
					Application.LoadLevel("Level309");
				}//end if(lvlNine)
				
				MissionScript.ms.restart();
			}//end if(counter == 2)
			
			// Stage four, counter 3: Level401 through Level409.
			if(MenuController.counter == 3)
			{
				if(lvlOne)
				{
					Application.LoadLevel("Level401");
				}//end if(lvlOne)
				
				if(lvlTwo)
				{
					Application.LoadLevel("Level402");
				}//end if(lvlTwo)
				
				if(lvlThree)
				{
					Application.LoadLevel("Level403");
				}//end if(lvlThree)
				
				if(lvlFour)
				{
					Application.LoadLevel("Level404");
				}//end if(lvlFour)
				
				if(lvlFive)
				{
					Application.LoadLevel("Level405");
				}//end if(lvlFive)
				
				if(lvlSix)
				{
					Application.LoadLevel("Level406");
				}//end if(lvlSix)
				
				if(lvlSeven)
				{
					Application.LoadLevel("Level407");
				}//end if(lvlSeven)
				
				if(lvlEight)
				{
					Application.LoadLevel("Level408");
				}//end if(lvlEight)
				
				if(lvlNine)
				{
					Application.LoadLevel("Level409");
				}//end if(lvlNine)
				
				MissionScript.ms.restart();
			}//end if(counter == 3)
			
			// Stage five, counter 4: Level501 through Level509.
			if(MenuController.counter == 4)
			{
				if(lvlOne)
				{
					Application.LoadLevel("Level501");
				}//end if(lvlOne)
				
				if(lvlTwo)
				{
					Application.LoadLevel("Level502");
				}//end if(lvlTwo)
				
				if(lvlThree)
				{
					Application.LoadLevel("Level503");
				}//end if(lvlThree)
				
				if(lvlFour)
				{
					Application.LoadLevel("Level504");
				}//end if(lvlFour)
				
				if(lvlFive)
				{
					Application.LoadLevel("Level505");
				}//end if(lvlFive)
				
				if(lvlSix)
				{
					Application.LoadLevel("Level506");
				}//end if(lvlSix)
				
				if(lvlSeven)
				{
					Application.LoadLevel("Level507");
				}//end if(lvlSeven)
				
				if(lvlEight)
				{
					Application.LoadLevel("Level508");
				}//end if(lvlEight)
				
				if(lvlNine)
				{
					Application.LoadLevel("Level509");
				}//end if(lvlNine)
				
				// Each of the five stage blocks ends with this call, so it runs once per release
				// whenever counter is 0 to 4.
				MissionScript.ms.restart();
			}//end if(counter == 4)
		}//end if(checkEnded)
	}//end FixedUpdate()

	/// <summary>
	/// Unlocks level buttons for the stage data loaded into tempStageStatus. A button can be
	/// touched only while its BoxCollider2D is enabled, because a disabled collider is not hit by
	/// the raycast. Every collider is disabled first, then each check switches a button to its
	/// unlocked sprite and enables its collider. A false flag leaves the button's sprite as it is.
	/// </summary>
	private void showLevelStatus()
	{
		// Disabling every collider first means a button whose flag has turned false also stops
		// taking touches. Every child of child 0 needs a BoxCollider2D for this loop.
		foreach(Transform button in transform.GetChild(0))
		{
			button.GetComponent<BoxCollider2D>().enabled = false;
		}

		// Stage Selector Sprites
		if(PlayerDataScript.pds.tempStageStatus.isStageLocked == false)
		{
			// Button 0 depends on the stage lock rather than on a level flag, so the first level
			// opens as soon as the stage is unlocked.
			transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = levelStatus[0];
			transform.GetChild(0).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(PlayerDataScript.pds.tempStageStatus.isStageLocked == false)

		// Each later button k opens when level k is saved, one step behind its own position.
		// Example: lvlOneSaved and lvlTwoSaved are true, the rest are false, and the stage is
		// unlocked. Buttons 0 to 2 are then enabled and buttons 3 to 8 stay disabled. lvlNineSaved
		// opens no button here.
		if(PlayerDataScript.pds.tempStageStatus.lvlOneSaved == true)
		{
			// Each button has its own open-level sprite, taken from levelStatus at the button's
			// position.
			transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sprite = levelStatus[1];
			transform.GetChild(0).GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlOneSaved)

		if(PlayerDataScript.pds.tempStageStatus.lvlTwoSaved == true)
		{
			transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>().sprite = levelStatus[2];
			transform.GetChild(0).GetChild(2).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlTwoSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlThreeSaved == true)
		{
			transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>().sprite = levelStatus[3];
			transform.GetChild(0).GetChild(3).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlThreeSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlFourSaved == true)
		{
			transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sprite = levelStatus[4];
			transform.GetChild(0).GetChild(4).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlFourSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlFiveSaved == true)
		{
			transform.GetChild(0).GetChild(5).GetComponent<SpriteRenderer>().sprite = levelStatus[5];
			transform.GetChild(0).GetChild(5).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlFiveSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlSixSaved == true)
		{
			transform.GetChild(0).GetChild(6).GetComponent<SpriteRenderer>().sprite = levelStatus[6];
			transform.GetChild(0).GetChild(6).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlSixSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlSevenSaved == true)
		{
			transform.GetChild(0).GetChild(7).GetComponent<SpriteRenderer>().sprite = levelStatus[7];
			transform.GetChild(0).GetChild(7).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlSevenSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlEightSaved == true)
		{
			transform.GetChild(0).GetChild(8).GetComponent<SpriteRenderer>().sprite = levelStatus[8];
			transform.GetChild(0).GetChild(8).GetComponent<BoxCollider2D>().enabled = true;
		}//end if(lvlEightSaved)
	}//end showLevelStatus()

	/// <summary>
	/// Marks the coin for each saved level. Unlike the level buttons, coin k belongs to level k+1's
	/// own saved flag, so all nine flags are used. Every coin is set to coinStatus[0] first.
	/// </summary>
	private void showCoinStatus()
	{
		// Every coin is reset on each call, so a coin whose flag has turned false goes back to the
		// unearned sprite. Coins have no collider to toggle, unlike the buttons.
		foreach(Transform coin in transform.GetChild(1))
		{
			coin.GetComponent<SpriteRenderer>().sprite = coinStatus[0];
		}

		// Coin 0 reads lvlOneSaved, the same flag that opens button 1 in showLevelStatus. Saving
		// level one therefore both earns its coin and opens the next level.
		if(PlayerDataScript.pds.tempStageStatus.lvlOneSaved == true)
		{
			transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlOneSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlTwoSaved == true)
		{
			transform.GetChild(1).GetChild(1).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlTwoSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlThreeSaved == true)
		{
			transform.GetChild(1).GetChild(2).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlThreeSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlFourSaved == true)
		{
			transform.GetChild(1).GetChild(3).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlFourSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlFiveSaved == true)
		{
			transform.GetChild(1).GetChild(4).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlFiveSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlSixSaved == true)
		{
			transform.GetChild(1).GetChild(5).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlSixSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlSevenSaved == true)
		{
			transform.GetChild(1).GetChild(6).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlSevenSaved)
		
		if(PlayerDataScript.pds.tempStageStatus.lvlEightSaved == true)
		{
			transform.GetChild(1).GetChild(7).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlEightSaved)
		
		// lvlNineSaved is read only here. It marks the last coin and opens no button.
		if(PlayerDataScript.pds.tempStageStatus.lvlNineSaved == true)
		{
			transform.GetChild(1).GetChild(8).GetComponent<SpriteRenderer>().sprite = coinStatus[1];
		}//end if(lvlNineSaved)
	}//end showCoinStatus()
}//end StageScreenScript class
