/*
 * Moves a player piece and a cursor object over a grid of 0.32-unit tiles, driven by WASD keys or
 * on-screen touch buttons. A move is accepted only when a legal* check finds a child of road
 * tagged "passable" at the neighbouring spot. That check also records lastPos and endPos, and
 * Update then lerps both objects between them over duration seconds. Touch input is split in two:
 * Update raycasts the touch against layer 9 and latches its phase, and FixedUpdate turns the
 * latched hit into one selected button, which is acted on when the touch ends. lastPos, endPos,
 * dead and controlOn are static so other scripts can read or set them, and Start is the only place
 * here that sets controlOn to true.
 */
using UnityEngine;

public class ControllerScript : MonoBehaviour
{
	public GameObject assassin;
	public Transform startTile;
	public Transform road;
	private Vector3 tempPos;
	private Vector3 tempTile;
	/// <summary>
	/// Start and end of the current lerp, shared with other scripts; DuumyScript compares the
	/// player's position to endPos to detect a finished move.
	/// </summary>
	public static Vector3 lastPos;
	public static Vector3 endPos;
	public static bool dead;
	/// <summary>
	/// Seconds a move takes; Update divides by it, so t = accumTime / duration.
	/// </summary>
	public float duration;
	private float accumTime;
	/// <summary>
	/// Cleared after each accepted move so keys and touches are ignored until something sets it
	/// true again.
	/// </summary>
	public static bool controlOn;
	public Sprite spriteUp;
	public Sprite spriteLeft;
	public Sprite spriteDown;
	public Sprite spriteRight;

	/// <summary>
	/// Written by Update from the touch raycast and read later in FixedUpdate, so the two methods
	/// share the latest hit.
	/// </summary>
	private RaycastHit2D hit;

	/// <summary>
	/// Touch phases latched in Update and consumed in FixedUpdate, which may run zero or several
	/// times per rendered frame.
	/// </summary>
	private bool checkBegan;
	private bool checkMoved;
	private bool checkEnded;
	/// <summary>
	/// After a Began or Moved touch, FixedUpdate leaves at most one of these six selection flags
	/// true.
	/// </summary>
	private bool up;
	private bool down;
	private bool left;
	private bool right;
	private bool restart;
	private bool pause;
	private int controlButtonsLayer;
	private int controlButtonLayerMask;

	public GameObject restartImage;
	public GameObject pauseImage;
	// Use this for initialization
	void Awake ()
	{
		//set controller to start tile at the beginning
		transform.position = startTile.transform.position;
		assassin.transform.position = startTile.transform.position;
		controlButtonsLayer = 9;
		// Layer 9 becomes the bit mask 1 << 9 = 512, so the raycast only sees layer 9 colliders,
		// whose names FixedUpdate matches against Up, Down, Left, Right, Restart and Pause.
		controlButtonLayerMask = 1 << controlButtonsLayer;


	}
	// Use this for initialization
	void Start () {
		// Equal start and end points keep the lerp holding the piece at its spawn tile until the
		// first move.
		lastPos = assassin.transform.position;
		endPos = assassin.transform.position;
		accumTime = 0.0f;
		controlOn = true;
		dead = false;

		//buttons start as not pressed
		checkBegan = false;
		checkMoved = false;
		checkEnded = false;
		restart = false;
		pause = false;
	}
	
	// Update is called once per frame
	void Update () {
		//accumulate time to move the assassin and the controller
		accumTime += Time.deltaTime;
		// Lerp clamps t to 0..1: with duration 0.4, after 0.2 s the piece is halfway, and from 0.4
		// s on it rests on endPos.
		assassin.transform.position = Vector3.Lerp(lastPos, endPos, accumTime/duration);
		transform.position = Vector3.Lerp(lastPos, endPos, accumTime/duration);
		//if user hits a legal direction
		// change the sprite of the assassin and move
		if(controlOn)
		{	
			//if press of w
			// assassin faces up
			if(Input.GetKeyDown(KeyCode.W) && legalUp())
			{
				// Resetting the timer restarts the lerp from the lastPos and endPos that legalUp
				// has just set; because of the short-circuit &&, legalUp and its sound and
				// teleport side effects run only when W is pressed.
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteUp;
				// Each accepted move, whether from a key or a touch, uses up one of the mission's
				// moves.
				MissionScript.moves--;
				controlOn = false;
			}
			//if user presses a
			// the assassin and controller move left
			if(Input.GetKeyDown(KeyCode.A) && legalLeft())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteLeft;
				MissionScript.moves--;
				controlOn = false;
			}
			// if press of s
			// assassin faces down
			if(Input.GetKeyDown(KeyCode.S) && legalDown())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteDown;
				MissionScript.moves--;
				controlOn = false;
			}
			// if user presses d
			// assassin faces right
			if(Input.GetKeyDown(KeyCode.D) && legalRight())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteRight;
				MissionScript.moves--;
				controlOn = false;
			}

		}

		if(Input.GetKeyDown(KeyCode.R))
		{
			// R restarts at once, whether or not controlOn is set.
			MissionScript.ms.restart();
		}

		// Only a single touch counts, and touches during a move are ignored because controlOn is
		// false then.
		if(controlOn && Input.touchCount == 1)
		{

			var touch = Input.GetTouch(0);
			var ray = Camera.main.ScreenPointToRay (new Vector3(touch.position.x, touch.position.y, 0.0f));
			hit = Physics2D.Raycast(ray.origin,ray.direction,Mathf.Infinity, controlButtonLayerMask);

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

		//show the arrow of each passable direction
		if(posRight())
		{
			// Children 0 to 3 are the arrows for right, up, left and down in that order, so
			// reordering the children would show the wrong arrows.
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		}
		else
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		}
		
		if(posUp())
		{
			transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
		}
		else
		{
			transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
		}
		
		if(posLeft())
		{
			transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = true;
		}
		else
		{
			transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;
		}
		
		if(posDown())
		{
			transform.GetChild(3).GetComponent<SpriteRenderer>().enabled = true;
		}
		else
		{
			transform.GetChild(3).GetComponent<SpriteRenderer>().enabled = false;
		}


		
		if(dead)
		{
			assassin.gameObject.tag = "Player";
			accumTime = 0.0f;
			// While dead stays true, each frame restarts the lerp from the current position toward
			// y = 3, so the piece closes deltaTime/duration of the remaining gap per frame; for
			// example, 0.02/0.5 gives 4% each frame.
			lastPos = this.transform.position;
			//move it up to the sky
			endPos = new Vector3(transform.position.x,3,transform.position.z);
		}
		
		
	}
	
	//for hit function
	void FixedUpdate()
	{
		// A Began touch selects whichever button the raycast hit; the Moved branch below repeats
		// the same matching.
		if(checkBegan == true)
		{
			//if it hit up set up as true and all else false
			// stays true until gestures end
			if(hit.collider != null && hit.collider.name == "Up")
			{
				up = true;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = false;
				// The Restart and Pause images shrink to 0.6 while selected and return to 0.8
				// otherwise, so only the touched button looks pressed.
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}
			//if hit down then up false down true till ends
			if(hit.collider != null && hit.collider.name == "Down")
			{
				up = false;
				down = true;
				left = false;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}
			
			//left
			if(hit.collider != null && hit.collider.name == "Left")
			{
				up = false;
				down = false;
				left = true;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}
			//right
			if(hit.collider != null && hit.collider.name == "Right")
			{
				up = false;
				down = false;
				left = false;
				right = true;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}

			//restart button
			if(hit.collider != null && hit.collider.name == "Restart")
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = true;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.6f,0.6f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}

			//pause button
			if(hit.collider != null && hit.collider.name == "Pause")
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = true;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.6f,0.6f);
				checkBegan = false;
			}
			//if not any of these then all directions are false
			if(hit.collider == null)
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkBegan = false;
			}
		}
		
		// Dragging re-runs the selection, so the finger can slide onto another button, or off
		// every button, before it is lifted.
		if(checkMoved == true)
		{
			//if it hit up set up as true and all else false
			// stays true until gestures end
			if(hit.collider != null && hit.collider.name == "Up")
			{
				up = true;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}
			//if hit down then up false down true till ends
			if(hit.collider != null && hit.collider.name == "Down")
			{
				up = false;
				down = true;
				left = false;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}
			//left
			if(hit.collider != null && hit.collider.name == "Left")
			{
				up = false;
				down = false;
				left = true;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}
			//right
			if(hit.collider != null && hit.collider.name == "Right")
			{
				up = false;
				down = false;
				left = false;
				right = true;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}

			//restart button
			if(hit.collider != null && hit.collider.name == "Restart")
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = true;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.6f,0.6f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}
			
			//pause button
			if(hit.collider != null && hit.collider.name == "Pause")
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = true;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.6f,0.6f);
				checkMoved = false;
			}
			//if not any of these then all directions are false
			if(hit.collider == null)
			{
				up = false;
				down = false;
				left = false;
				right = false;
				restart = false;
				pause = false;
				restartImage.transform.localScale = new Vector2(0.8f,0.8f);
				pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
				checkMoved = false;
			}
		}


		// The selected action fires only on release, and only if the move is still legal at that
		// moment.
		if(checkEnded == true)
		{
			checkEnded = false;
			restartImage.transform.localScale = new Vector2(0.8f,0.8f);
			pauseImage.transform.localScale = new Vector2(0.8f,0.8f);
			if(up == true && legalUp())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteUp;
				MissionScript.moves--;
				up = false;
				controlOn = false;
			}
			if(down == true && legalDown())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteDown;
				MissionScript.moves--;
				down = false;
				controlOn = false;
			}
			if(left == true && legalLeft())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteLeft;
				MissionScript.moves--;
				left = false;
				controlOn = false;
			}
			if(right == true && legalRight())
			{
				accumTime = 0.0f;
				assassin.GetComponent<SpriteRenderer>().sprite = spriteRight;
				MissionScript.moves--;
				right = false;
				controlOn = false;
			}

			if(restart == true)
			{
				MusicScript.music.makeButtonSound();
				restart = false;
				// Invoke finds the method by its string name, so renaming restartLevel would
				// silently stop the delayed restart.
				Invoke("restartLevel",0.7f);
			}

			if(pause == true)
			{
				MusicScript.music.makeButtonSound();
				pause = false;
				// The coroutine is started by its string name, so it must match a coroutine named
				// pause on MissionScript.
				MissionScript.ms.StartCoroutine("pause");
			}
		}
	}

	void restartLevel()
	{
		MissionScript.ms.restart();
	}


	//check if the move is legal and set the destination
	public bool legalUp()
	{
		// lastPos is overwritten even when the move turns out to be illegal and false is returned.
		lastPos = assassin.transform.position;
		tempPos = assassin.transform.position;
		// Example: with the piece at y = 1.00, the tile checked sits at y = 1.32.
		tempPos.y += 0.32f;
		foreach(Transform tr in road)
		{
			// Unity's Vector3 == is approximate, so small float drift in tile positions still
			// matches; only direct children of road are searched.
			if(tempPos == tr.position && tr.tag == "passable")
			{
				MusicScript.music.makeStepSound();
				tempTile = tr.transform.position;
				// endPos is one more step past the matched tile: from y = 1.00 the piece is sent
				// to y = 1.64.
				tempTile.y += 0.32f;
				endPos = tempTile;
				AssassinController.ac.checkTeleport(endPos);
				// The enemy step sound is scheduled 0.8 s after each accepted move.
				Invoke("makeEnemySound",0.8f);
				
				return true;
			}
		}
		return false;
	}
	
	public bool legalLeft()
	{
		lastPos = assassin.transform.position;
		tempPos = assassin.transform.position;
		tempPos.x -= 0.32f;
		foreach(Transform tr in road)
		{
			if(tempPos == tr.position && tr.tag == "passable")
			{
				MusicScript.music.makeStepSound();
				tempTile = tr.transform.position;
				tempTile.x -= 0.32f;
				endPos = tempTile;

				AssassinController.ac.checkTeleport(endPos);
				Invoke("makeEnemySound",0.8f);
				return true;
			}
		}
		return false;
	}

	public bool legalDown()
	{
		lastPos = assassin.transform.position;
		tempPos = assassin.transform.position;
		tempPos.y -= 0.32f;
		foreach(Transform tr in road)
		{
			if(tempPos == tr.position && tr.tag == "passable")
			{
				MusicScript.music.makeStepSound();
				tempTile = tr.transform.position;
				tempTile.y -= 0.32f;
				endPos = tempTile;

				AssassinController.ac.checkTeleport(endPos);
				Invoke("makeEnemySound",0.8f);
				return true;
			}
		}
		return false;
	}
	
	public bool legalRight()
	{
		lastPos = assassin.transform.position;
		tempPos = assassin.transform.position;
		tempPos.x += 0.32f;
		foreach(Transform tr in road)
		{
			if(tempPos == tr.position && tr.tag == "passable")
			{
				MusicScript.music.makeStepSound();
				tempTile = tr.transform.position;
				tempTile.x += 0.32f;
				endPos = tempTile;
				AssassinController.ac.checkTeleport(endPos);
				Invoke("makeEnemySound",0.8f);
				return true;
			}
		}
		return false;
	}
	
	public bool posUp()
	{
		// Runs the same passable-tile test as legalUp without touching lastPos, endPos or sounds,
		// so Update can call it every frame to show arrows.
		Vector3 pos = assassin.transform.position;
		pos.y += 0.32f;
		foreach(Transform tr in road)
		{
			if(pos == tr.position  && tr.tag == "passable")
			{
				return true;
			}
		}
		return false;
	}
	
	public bool posLeft()
	{
		Vector3 pos = assassin.transform.position;
		pos.x -= 0.32f;
		foreach(Transform tr in road)
		{
			if(pos == tr.position  && tr.tag == "passable")
			{
				return true;
			}
		}
		return false;
	}

	public bool posDown()
	{
		Vector3 pos = assassin.transform.position;
		pos.y -= 0.32f;
		foreach(Transform tr in road)
		{
			if(pos == tr.position  && tr.tag == "passable")
			{
				return true;
			}
		}
		return false;
	}
	
	public bool posRight()
	{
		Vector3 pos = assassin.transform.position;
		pos.x += 0.32f;
		foreach(Transform tr in road)
		{
			if(pos == tr.position  && tr.tag == "passable")
			{
				return true;
			}
		}
		return false;
	}

	void makeEnemySound()
	{
		//called 0.8s after the player moves
		//to make the enemy step sound
		if(MissionScript.noOfEnemies > 0)
		{
			// No sound is played once the mission reports zero enemies.
			MusicScript.music.makeEnemyStepSound();
		}
	}
}
