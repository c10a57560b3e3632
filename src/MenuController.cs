/*
 * Drives a touch-based menu whose camera pans between a top row at y 0 and a row of stage pages at
 * y -4.7, spaced one background width apart on x. Update moves the camera and fade timers forward,
 * raycasts a single touch and records its phase in flags. FixedUpdate then reads those flags,
 * marks one pressed button while the finger is down or dragging, and fires that button's action
 * only on release. Actions open credits, show or dismiss an exit dialog, toggle sound, pan the
 * camera or request a stage unlock. Timed Invoke calls finish the dialog reveals and turn page
 * colliders back on after a pan.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	/// <summary>
	/// Seconds a camera pan lasts. Update divides accumTime by it, so with 0.5 a pan is halfway
	/// after 0.25 s. It must be positive for that ratio to mean anything.
	/// </summary>
	public float duration;
	/// <summary>
	/// Its renderer's width is the spacing between stage pages. Its transform is moved along x to
	/// stay under the current page.
	/// </summary>
	public GameObject bgSize;

	public Transform ply, rat, cred, creditsBg, yesButton, noButton;

	/// <summary>
	/// Start and end colors for the fades in Update. At runtime the visible* alphas are rewritten
	/// to 1 to fade something in, or to 0 so the fade ends invisible.
	/// </summary>
	public Color transparent, visible, transparentExit, visibleExit, transparentGameTextExit, visibleGameTextExit, transparentGameExit, visibleGameExit;
	public Transform creditText, creditExit;
	/// <summary>
	/// True while the credits panel is open. It blocks the back key.
	/// </summary>
	private bool inCredit;

	public Transform lck;
	public GameObject lockButton;

	public GameObject theme;

	public GameObject exitGameBg;
	public Transform exitText;
	/// <summary>
	/// Seconds since the last fade restart. Update lerps the credit close button and the exit
	/// dialog colors over the first 0.3 s of it.
	/// </summary>
	private float accumTime2;

	public Transform snd;
	public Sprite soundOn;
	public Sprite soundOff;

	/// <summary>
	/// Seconds since the last pan started. It is reset to 0 whenever a new pan target is set.
	/// </summary>
	private float accumTime;
	/// <summary>
	/// Pan endpoints. Update lerps between them every frame, so setting both to the same point
	/// places the camera there with no animation.
	/// </summary>
	private Vector3 cameraLastPos, cameraEndPos;
	/// <summary>
	/// A pressed button shrinks to selectedSize. It returns to origSize on release or when another
	/// button is pressed.
	/// </summary>
	private Vector3 selectedSize, origSize;

	/// <summary>
	/// Latest raycast result from Update. It is only refreshed while exactly one touch is down, so
	/// FixedUpdate may read a hit left over from an earlier frame.
	/// </summary>
	private RaycastHit2D hit;

	/// <summary>
	/// Set by Update from the touch phase and cleared by FixedUpdate. They hand input between the
	/// two loops, which run at different rates.
	/// </summary>
	private bool checkBegan, checkMoved, checkEnded;

	/// <summary>
	/// A press sets one of these selection flags and clears the others. The release branch in
	/// FixedUpdate acts on the flag that is set and then clears it.
	/// </summary>
	private bool play, menuUp, menuLeft, menuRight, rate, credits, exitCredits, sounds;
	/// <summary>
	/// exitGame opens the exit dialog on the next Update. The other three are release actions like
	/// those above.
	/// </summary>
	private bool exitGame, yesExit, noExit, pressedLock;

	public GameObject MenuLeft;
	public GameObject MenuRight;

	/// <summary>
	/// Index of the stage page shown, from 0 to 4. It is static, and Start resets it on every scene
	/// load.
	/// </summary>
	public static int counter = 0;

	/// <summary>
	/// Clears all state. Then, in the MainMenu scene, it places the camera directly on the page for
	/// MissionScript.stageNo.
	/// </summary>
	void Start()
	{
		checkBegan = false;
		checkMoved = false;
		checkEnded = false;

		exitGame = false;

		play = false;
		menuUp = false;
		menuLeft = false;
		menuRight = false;
		rate = false;
		credits = false;
		exitCredits = false;
		inCredit = false;
		sounds = false;

		exitGame = false;
		yesExit = false;
		noExit = false;

		accumTime = 0;
		counter = 0;

		// If no stage branch below matches, the camera stays where the scene put it.
		cameraLastPos 	  = Camera.main.transform.position;
		cameraEndPos 	  = Camera.main.transform.position;

		selectedSize = new Vector3 (0.6f, 0.6f, 0.6f);
		origSize = new Vector3 (0.8f, 0.8f, 0.8f);

		// Credit text children start in the transparent color.
		foreach (Transform child in creditText)
		{
			child.renderer.material.color = transparent;
		}

		// Sort order 3 draws the exit dialog text above the dialog background, which gets order 2
		// when shown.
		foreach (Transform child in exitText)
		{
			child.renderer.sortingOrder = 3;
		}

		// activateBgSfx enables the theme AudioSource 3 s after start.
		Invoke ("activateBgSfx", 3f);

		// Stage n maps to counter n-1 and page x = (n-1) × background width on the stage row at y
		// -4.7. With a width of 20, stage 3 gives counter 2 and x 40. For stages 2 to 5 the
		// background is also moved to that x so it sits behind the page.
		if(MissionScript.stageNo == 1 && Application.loadedLevelName == "MainMenu")
		{
			counter = 0;
			cameraLastPos = new Vector3(0, -4.7f, -10f);
			cameraEndPos = new Vector3(0, -4.7f, -10f);
		}

		if(MissionScript.stageNo == 2 && Application.loadedLevelName == "MainMenu")
		{
			counter = 1;
			cameraLastPos = new Vector3(bgSize.renderer.bounds.size.x, -4.7f, -10f);
			cameraEndPos = new Vector3(bgSize.renderer.bounds.size.x, -4.7f, -10f);
			bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);
		}

		if(MissionScript.stageNo == 3 && Application.loadedLevelName == "MainMenu")
		{
			counter = 2;
			cameraLastPos = new Vector3(2*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			cameraEndPos = new Vector3(2*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);
		}

		if(MissionScript.stageNo == 4 && Application.loadedLevelName == "MainMenu")
		{
			counter = 3;
			cameraLastPos = new Vector3(3*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			cameraEndPos = new Vector3(3*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);
		}

		if(MissionScript.stageNo == 5 && Application.loadedLevelName == "MainMenu")
		{
			counter = 4;
			cameraLastPos = new Vector3(4*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			cameraEndPos = new Vector3(4*bgSize.renderer.bounds.size.x, -4.7f, -10f);
			bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);
		}

	}

	/// <summary>
	/// Per-frame work: pan and fade interpolation, touch capture, the back key, the exit dialog
	/// trigger, and visibility of the page children and arrows.
	/// </summary>
	void Update () {

		accumTime += Time.deltaTime;
		accumTime2 += Time.deltaTime;

		// Vector3.Lerp clamps the ratio to 1, so once accumTime reaches duration the camera sits
		// exactly on cameraEndPos. The exact y comparisons below rely on this.
		Camera.main.transform.position = Vector3.Lerp (cameraLastPos, cameraEndPos, accumTime / duration);
		
		// One 0.3 s fade drives the credit close button, the exit dialog text and the dialog's
		// second and third children. Resetting accumTime2 restarts all of them.
		creditExit.gameObject.GetComponent<SpriteRenderer>().color = Color.Lerp(transparentExit, visibleExit, accumTime2 / 0.3f);
		exitText.transform.GetChild(0).transform.gameObject.GetComponent<TextMesh>().color = Color.Lerp(transparentGameTextExit, visibleGameTextExit, accumTime2 / 0.3f);
		exitText.transform.GetChild(1).transform.gameObject.GetComponent<SpriteRenderer>().color = Color.Lerp(transparentGameExit, visibleGameExit, accumTime2 / 0.3f);
		exitText.transform.GetChild(2).transform.gameObject.GetComponent<SpriteRenderer>().color = Color.Lerp(transparentGameExit, visibleGameExit, accumTime2 / 0.3f);

		// Only single-touch input is read. With two or more fingers down, nothing here changes.
		if (Input.touchCount == 1) { // user is touching the screen with a single touch

			Touch touch = Input.GetTouch(0); // get the touch
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			// A 2D raycast from the touch point. The hit collider's name later picks the button.
			hit = Physics2D.Raycast(ray.origin, ray.direction);

			if (touch.phase == TouchPhase.Began) // check for the first touch
			{
				checkBegan = true;
			}

			if (touch.phase == TouchPhase.Moved) // check for a moving touch
			{
				checkMoved = true;
			}

			if (touch.phase == TouchPhase.Ended) // check for the released touch
			{
				checkEnded = true;
			}
		}

		//Check wether the BACK BUTTON is pressed
		if (!MissionScript.inGame && inCredit == false && Input.GetKeyDown (KeyCode.Escape))
		{
			//from a stage page the camera goes back to the mainmenu
			if(this.transform.position.y == -4.7f)
			{
				// From the stage row, start a pan straight up to the main menu at y 0.
				accumTime = 0;
				cameraLastPos = this.transform.position;
				cameraEndPos = new Vector3 (this.transform.position.x, 0, -10f);
			}

			//in the mainmenu the exit dialog is shown
			if(this.transform.position.y == 0) 
			{
				// Reached only once a pan has fully settled at y 0, because y is compared exactly.
				// A back press during a pan matches neither branch.
				exitGame = true;
			}
		} 

		// Opens the exit dialog once. It shows the background, starts its animation and disables
		// the main buttons so they can't be tapped underneath. It also schedules showExitText to
		// enable Yes and No after 1 s.
		if(exitGame == true)
		{
			exitGameBg.renderer.sortingOrder = 2;
			exitGameBg.GetComponent<SpriteRenderer>().enabled = true;
			exitGameBg.GetComponent<Animator>().SetBool("playExit", true);

			ply.transform.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			rat.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
			cred.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
			snd.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;

			Invoke ("showExitText", 1f);
			exitGame = false;
		}

		// Checked every frame, so the lock button disappears as soon as stage five is reported
		// unlocked.
		if (PlayerDataScript.pds.stageFiveStatus.isStageLocked == false)
		{
			lockButton.gameObject.SetActive(false);
		}

		// The children of this object are active only while y equals -4.7 exactly, so they stay
		// hidden during any pan.
		if (this.transform.position.y == -4.7f) 
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.SetActive(true);
			}
		}
		else
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.SetActive(false);
			}
		}

		// Hide the left arrow on the first page and the right arrow on the last.
		if (counter == 0) 
		{
			MenuLeft.SetActive (false);
		} 

		if (counter == 4) 
		{
			MenuRight.SetActive (false);
		} 
	}

	/// <summary>
	/// Consumes the flags Update set. Began and Moved run the same selection, so dragging onto
	/// another button moves the selection and dragging onto empty space clears it. Ended performs
	/// whatever is still selected, which turns a drag off all buttons into a cancel.
	/// </summary>
	void FixedUpdate()
	{
		//BEGAN 
		if (checkBegan == true) 
		{

			// Each named-button branch clears the other selections, restores every scale, shrinks
			// only its own button and clears checkBegan. A hit on a collider with any other name
			// matches no branch, so checkBegan stays set and is tested again on the next step
			// against the newest hit.
			if(hit.collider != null && hit.collider.name == "Play")
			{
				play = true;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			} 

			if(hit.collider != null && hit.collider.name == "MenuUp")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = true;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "MenuLeft")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = true;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "MenuRight")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = true;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "Rate")
			{
				play = false;
				rate = true;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = selectedSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}
			
			if(hit.collider != null && hit.collider.name == "Credits")
			{
				play = false;
				rate = false;
				credits = true;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = selectedSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "ExitCredits")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = true;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = selectedSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "Sounds")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = true;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = selectedSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "Yes")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = true;
				noExit = false;
				pressedLock = false;

				// Yes and No use 0.8 as their pressed scale, against a resting scale of 1.
				yesButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "No")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = true;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			if(hit.collider != null && hit.collider.name == "Lock")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				// The Lock press also sets noExit. On release, the exit dialog dismissal below
				// therefore runs along with the unlock request.
				noExit = true;
				pressedLock = true;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = selectedSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}

			// A touch on empty space clears every selection, so the following release does
			// nothing.
			if(hit.collider == null)
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkBegan = false;
			}
		}

		//MOVED
		if (checkMoved == true) 
		{

			// Same selection as the Began block, keyed on checkMoved, so the pressed button
			// follows the finger.
			if(hit.collider != null && hit.collider.name == "Play")
			{
				play = true;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			} 

			if(hit.collider != null && hit.collider.name == "MenuUp")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = true;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}
			
			if(hit.collider != null && hit.collider.name == "MenuLeft")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = true;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "MenuRight")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = true;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "Rate")
			{
				play = false;
				rate = true;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = selectedSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}
			
			if(hit.collider != null && hit.collider.name == "Credits")
			{
				play = false;
				rate = false;
				credits = true;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = selectedSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "ExitCredits")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = true;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = selectedSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "Sounds")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = true;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = selectedSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "Yes")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = true;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "No")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = true;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider != null && hit.collider.name == "Lock")
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = true;
				pressedLock = true;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = selectedSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}

			if(hit.collider == null)
			{
				play = false;
				rate = false;
				credits = false;
				exitCredits = false;
				sounds = false;
				yesExit = false;
				noExit = false;
				pressedLock = false;

				yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
				noButton.transform.localScale = new Vector3(1f, 1f, 1f);

				rat.transform.localScale = origSize;
				cred.transform.localScale = origSize;
				creditExit.transform.localScale = origSize;
				snd.transform.localScale = origSize;
				lck.transform.localScale = origSize;

				menuUp = false;
				menuLeft = false;
				menuRight = false;
				checkMoved = false;
			}
		}

		//ENDED
		if (checkEnded == true) 
		{
			// On release, every scale returns to rest and then the selected action runs. The flags
			// are checked in sequence, but a press sets only one of them, except Lock, which sets
			// two.
			checkEnded = false;

			rat.transform.localScale = origSize;
			cred.transform.localScale = origSize;
			creditExit.transform.localScale = origSize;
			snd.transform.localScale = origSize;
			lck.transform.localScale = origSize;

			yesButton.transform.localScale = new Vector3(1f, 1f, 1f);
			noButton.transform.localScale = new Vector3(1f, 1f, 1f);


			if(play == true)
			{
				// Play pans from the main menu down to the stage row at the same x.
				MusicScript.music.makeArrowSound();

				accumTime = 0;
				cameraLastPos = this.transform.position;
				cameraEndPos = new Vector3 (this.transform.position.x, -4.7f, -10f);
				play = false;
			}

			// MenuUp pans back up to y 0.
			if(menuUp == true)
			{
				MusicScript.music.makeArrowSound();

				accumTime = 0;
				cameraLastPos = this.transform.position;
				cameraEndPos = new Vector3 (this.transform.position.x, 0f, -10f);

				// The page children's colliders stay off for 0.5 s, until enableController runs,
				// so taps on them are ignored during the slide. Each child must have a
				// BoxCollider2D.
				foreach (Transform child in this.transform)
				{
					child.GetComponent<BoxCollider2D>().enabled = false;
				}

				Invoke ("enableController", 0.5f);
				menuUp = false;
			}

			if(menuLeft == true)
			{
				MusicScript.music.makeArrowSound();

				accumTime = 0;
				cameraLastPos = this.transform.position;
				// Pan left by one background width and move the background to the target x, with
				// counter tracking the page index. With a width of 20 starting from x 40, the
				// target is x 20 and counter drops from 2 to 1.
				cameraEndPos = new Vector3 (this.transform.position.x - bgSize.renderer.bounds.size.x, this.transform.position.y, -10f);	
				bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);

				foreach (Transform child in this.transform)
				{
					child.GetComponent<BoxCollider2D>().enabled = false;
				}

				Invoke ("enableController", 0.5f);
				counter--;
				menuLeft = false;
			}

			if(menuRight == true)
			{
				MusicScript.music.makeArrowSound();

				accumTime = 0;
				cameraLastPos = this.transform.position;
				// Mirror of the left pan: one width to the right, and counter goes up by one.
				cameraEndPos = new Vector3 (this.transform.position.x + bgSize.renderer.bounds.size.x, this.transform.position.y, -10f);
				bgSize.transform.position = new Vector3(cameraEndPos.x, bgSize.transform.position.y, bgSize.transform.position.z);

				foreach (Transform child in this.transform)
				{
					child.GetComponent<BoxCollider2D>().enabled = false;
				}

				Invoke ("enableController", 0.5f);
				counter++;
				menuRight = false;
			}

			if(rate == true)
			{
				// Opens a fixed URL through Application.OpenURL.
				MusicScript.music.makeButtonSound();
				
				Application.OpenURL ("market://details?id=com.example.game");
				rate = false;
			}

			if(credits == true)
			{
				// Credits shows the credits background sprites, locks out the main buttons and
				// starts the panel animation. After 1 s, showCreditText reveals the text and its
				// close button. Meanwhile inCredit stops the back key.
				MusicScript.music.makeButtonSound();
				
				foreach (Transform child in creditsBg)
				{
					child.GetComponent<SpriteRenderer>().enabled = true;
				}

				ply.transform.gameObject.GetComponent<BoxCollider2D>().enabled = false;
				rat.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				cred.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				snd.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;

				creditsBg.transform.gameObject.GetComponent<Animator>().SetBool("playCredit", true);

				Invoke ("showCreditText", 1f);
				inCredit = true;
				credits = false;
			}

			if(exitCredits == true)
			{
				// Closing credits undoes that. Sort order 0 puts the text back behind, the close
				// button's target alpha goes to 0 and its fade restarts, its collider is turned
				// off, and the main buttons accept touches again.
				inCredit = false;

				MusicScript.music.makeButtonSound();

				foreach (Transform child in creditText)
				{
					child.renderer.sortingOrder = 0;
				}

				creditText.transform.gameObject.GetComponent<Animator>().SetBool("creditTextPlay", false);

				accumTime2 = 0f;
				visibleExit.a = 0f;
				
				creditExit.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				ply.transform.gameObject.GetComponent<BoxCollider2D>().enabled = true;
				rat.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
				cred.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
				snd.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;

				creditsBg.transform.gameObject.GetComponent<Animator>().SetBool("playCredit", false);

				exitCredits = false;
			}

			if(yesExit == true)
			{
				MusicScript.music.makeButtonSound();
				// Application.Quit ends the player on device builds. The flag reset after it only
				// matters where the app keeps running, such as in the editor.
				Application.Quit();
				yesExit = false;
			}

			if(noExit == true)
			{
				// Dismissing the exit dialog sets both dialog alphas to 0 and restarts the fade.
				// It also clears the animation flag, removes the Yes and No colliders and gives
				// the main buttons theirs back.
				MusicScript.music.makeButtonSound();

				accumTime2 = 0;
				visibleGameTextExit.a = 0f;
				visibleGameExit.a = 0f;

				exitGameBg.gameObject.GetComponent<Animator>().SetBool("playExit", false);

				exitText.transform.GetChild(1).transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				exitText.transform.GetChild(2).transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;

				ply.transform.gameObject.GetComponent<BoxCollider2D>().enabled = true;
				rat.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
				cred.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
				snd.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;

				noExit = false;
			}

			if(sounds == true)
			{
				// Toggles the shared MissionScript.isSoundOn and applies it globally through
				// AudioListener.volume, swapping the button sprite to match.
				MissionScript.isSoundOn = !MissionScript.isSoundOn;

				if(MissionScript.isSoundOn)
				{
					snd.transform.gameObject.GetComponent<SpriteRenderer>().sprite = soundOn;
					AudioListener.volume = 1f;
				}
				else
				{
					snd.transform.gameObject.GetComponent<SpriteRenderer>().sprite = soundOff;
					AudioListener.volume = 0f;
				}
				sounds = false;
			} 

			if(pressedLock == true)
			{
				pressedLock = false;
				// The unlock request goes to MissionOptionsScript. Update hides the lock button
				// once stage five reports unlocked.
				MissionOptionsScript.mos.unlockStageFive();

			}
		}
	}

	/// <summary>
	/// Runs 1 s after credits open. It restarts the fade with full target alpha for the close
	/// button, starts the text animation, draws the text at order 3 above the panel and enables the
	/// close button's collider. CancelInvoke drops any other pending call of this method, so
	/// opening credits twice within a second reveals it once.
	/// </summary>
	void showCreditText()
	{
		accumTime2 = 0f;
		visibleExit.a = 1f;

		creditText.transform.gameObject.GetComponent<Animator>().SetBool("creditTextPlay", true);
		
		foreach (Transform child in creditText)
		{
			child.renderer.sortingOrder = 3;
		}

		creditExit.transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
		
		CancelInvoke ("showCreditText");
	}

	/// <summary>
	/// Runs 1 s after the exit dialog opens. It restarts the 0.3 s fade toward full alpha for the
	/// dialog text and buttons, and enables the colliders on exitText's children 1 and 2.
	/// </summary>
	void showExitText()
	{
		accumTime2 = 0f;
		visibleGameTextExit.a = 1f;
		visibleGameExit.a = 1f;

		exitText.transform.GetChild(1).transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;
		exitText.transform.GetChild(2).transform.gameObject.GetComponent<CircleCollider2D>().enabled = true;

		CancelInvoke ("showExitText");
	}

	/// <summary>
	/// Enables the theme's AudioSource. It is invoked 3 s after Start.
	/// </summary>
	void activateBgSfx()
	{
		theme.GetComponent<AudioSource>().enabled = true;
	}

	/// <summary>
	/// Turns the page children's colliders back on after a pan. Each child must have a
	/// BoxCollider2D.
	/// </summary>
	void enableController()
	{
		foreach (Transform child in this.transform)
		{
			child.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
