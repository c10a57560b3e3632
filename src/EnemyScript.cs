/*
 * Drives one grid enemy that takes a turn after each player step. Update schedules letEnemyMove
 * once per player step; letEnemyMove opens a turn, and Update then carries out one step or facing
 * change according to the inspector flags (walker, turner, static looker, clown). Movement is a
 * 0.3 s Lerp from lastPos to endPos: the legal* checks pick endPos on the road grid, and the *Ray
 * methods aim four 2D rays from that endPos. FixedUpdate fires those rays each physics step to
 * spot an "Assassin" or "Dummy" tag, which can play the caught sound, kill this enemy or start a
 * catcher charge in a coroutine. Static fields on ControllerScript, MusicScript and MissionScript
 * carry input, sound and mission state between scripts.
 */
using System.Collections;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
	/// <summary>
	/// Latches after the caught sound in Update, so it plays only once even though endPos may keep
	/// matching the player's position on every frame.
	/// </summary>
	bool alreadyCalled;

	public Transform player;
	/// <summary>
	/// Player position at the last scheduled enemy turn; Update compares against it so letEnemyMove
	/// is scheduled once per player step, not on every frame.
	/// </summary>
	Vector3 playerLastPos;

	public bool isLongSighted;
	public bool regularGuy;
	public bool catcher;
	public bool clown;

	/// <summary>
	/// Set while Dummy contact has switched catcher off, so OnCollisionStay2D knows to switch it
	/// back on.
	/// </summary>
	bool originallyCatcher;
	/// <summary>
	/// When true, letEnemyMove does nothing, so the enemy holds still; FixedUpdate and
	/// OnCollisionStay2D set it, and a clear face ray clears it.
	/// </summary>
	bool skipMove;
	/// <summary>
	/// True while a catcher's charge coroutine is pending; it blocks every movement branch of
	/// Update and is cleared by the coroutine or by a clear face ray.
	/// </summary>
	bool evaluateCatcher;

	public bool isTurner;

	public bool isStatic;

	/// <summary>
	/// Modes for static enemies: dualMV flips to the opposite facing each turn, tripleMV sweeps
	/// three facings using the pattern flags below, and allMV turns through all four with CW or CC.
	/// </summary>
	public bool dualMV;
	public bool tripleMV;

	/// <summary>
	/// Each pattern lists its facings in order, e.g. LUR is left, up, right. On reaching the last
	/// facing it swaps with its reverse (LUR with RUL, URD with DRU, RDL with LDR, DLU with ULD),
	/// so the enemy sweeps back and forth.
	/// </summary>
	public bool LUR;
	public bool RUL;
	public bool URD;
	public bool DRU;
	public bool RDL;
	public bool LDR;
	public bool DLU;
	public bool ULD;

	public bool allMV;

	public bool CC;
	public bool CW;

	public Transform startPos;
	public Transform road;

	/// <summary>
	/// canMove is set in letEnemyMove to open a turn and is cleared once a step or turn is issued;
	/// the move flags give the walking direction.
	/// </summary>
	public bool canMove;
	public bool moveUp;
	public bool moveDown;
	public bool moveLeft;
	public bool moveRight;

	public GameObject sawImage;

	bool dead;

	/// <summary>
	/// duration is the Lerp time and accumTime the time since the current step began; raySpeed
	/// delays re-aiming the rays until after the step, and enableControllerSpeed delays the return
	/// of player input.
	/// </summary>
	float duration;
	float accumTime;
	float raySpeed;
	float enableControllerSpeed;

	/// <summary>
	/// Facing flags for static enemies. hasChangeLook and hasEnemyMove allow one change per turn
	/// and are reset in letEnemyMove.
	/// </summary>
	public bool lookUp;
	public bool lookDown;
	public bool lookLeft;
	public bool lookRight;
	public bool hasChangeLook;
	public bool hasEnemyMove;

	public Sprite spriteUp;
	public Sprite spriteLeft;
	public Sprite spriteDown;
	public Sprite spriteRight;

	/// <summary>
	/// lastPos and endPos are the start and target of the current Lerp; the legal* methods write
	/// both, and the *Ray methods aim from endPos.
	/// </summary>
	Vector3 tempPos;
	Vector3 tempTile;
	Vector3 lastPos;
	Vector3 endPos;

	public bool raycastOn;

	/// <summary>
	/// rayDist is the face ray length, chosen on each physics step; raySideDist is the length of
	/// the back and side rays. The from* fields hold ray directions and the origin* fields hold
	/// start points, both relative to the current facing.
	/// </summary>
	float rayDist;
	float raySideDist;
	Vector2 fromFace;
	Vector2 fromBack;
	Vector2 fromRight;
	Vector2 fromLeft;
	/// <summary>
	/// Starts true and is set false when a catcher charge begins, which turns off the regularGuy
	/// side-ray kill check.
	/// </summary>
	bool isBeingAttacked;
	Vector2 originFace;
	Vector2 originBack;
	Vector2 originRight;
	Vector2 originLeft;

	/// <summary>
	/// halfSizeEnemy is half of the 0.32 grid step, so ray origins sit on the enemy's edge;
	/// addRayLength moves the face ray start 0.1 further out.
	/// </summary>
	float addRayLength;
	float halfSizeEnemy;

	/// <summary>
	/// Sighting countdown for long-sighted enemies. It is set to 1 at the start of each moving turn
	/// and decremented on each physics step the face ray sees the Assassin; it acts only when it
	/// lands exactly on 0.
	/// </summary>
	int seenCounter;

	/// <summary>
	/// Position of the Dummy a catcher last saw; catchDummyMove uses it as its target.
	/// </summary>
	Vector3 dummyPos;

	int gameAreaLayer;
	int gameAreaLayerMask;

	void Awake ()
	{
		// The raycasts use this mask, 1 << 12 = 4096, so they only hit colliders on layer 12.
		gameAreaLayer = 12; 
        gameAreaLayerMask = 1 << gameAreaLayer;
	}

	void Start ()
	{
		originallyCatcher = false;

		isBeingAttacked = true;

		// Seeding this stops Update from scheduling an enemy turn before the player's first step.
		playerLastPos = player.transform.position;

		seenCounter = 1;

		// Snap to the spawn point before copying it into lastPos and endPos, so the Update Lerp
		// holds the enemy still until its first step.
		transform.position = startPos.position;

		lastPos = transform.position;
		endPos = transform.position;

		dead = false;

		raycastOn = true;

		accumTime = 0;
		duration = 0.3f;

		raySideDist = 0.05f;

		raySpeed = 0.4f;

		addRayLength = 0.1f;

		halfSizeEnemy = 0.16f;

		skipMove = false;

		evaluateCatcher = false;

		enableControllerSpeed = 0.5f;

		// Initial facing for a walker: the sprite, plus rays aimed from endPos, which here equals
		// the start position.
		if (moveUp) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
			upRay();
		}

		if (moveDown) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
			downRay();
		}

		if (moveLeft) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
			leftRay();
		}

		if (moveRight) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
			rightRay();
		}

		// Initial facing for a static looker: rays start on the renderer's bound edges at the
		// current position, without addRayLength. If a move flag and a look flag are both set,
		// this block runs later and wins.
		if (lookUp) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteUp;

			fromFace = Vector2.up;
			fromBack = -Vector2.up;
			fromRight = Vector2.right;
			fromLeft = -Vector2.right;

			originFace = new Vector2 (transform.position.x, transform.position.y + transform.renderer.bounds.extents.y);
			originBack = new Vector2 (transform.position.x, transform.position.y - transform.renderer.bounds.extents.y);
			originRight = new Vector2 (transform.position.x + transform.renderer.bounds.extents.x, transform.position.y);
			originLeft = new Vector2 (transform.position.x - transform.renderer.bounds.extents.x, transform.position.y);
		}

		if (lookDown) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteDown;

			fromFace = -Vector2.up;
			fromBack = Vector2.up;
			fromRight = -Vector2.right;
			fromLeft = Vector2.right;

			originFace = new Vector2 (transform.position.x, transform.position.y - transform.renderer.bounds.extents.y);
			originBack = new Vector2 (transform.position.x, transform.position.y + transform.renderer.bounds.extents.y);
			originRight = new Vector2 (transform.position.x - transform.renderer.bounds.extents.x, transform.position.y);
			originLeft = new Vector2 (transform.position.x + transform.renderer.bounds.extents.x, transform.position.y);
		}

		if (lookLeft) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;

			fromFace = -Vector2.right;
			fromBack = Vector2.right;
			fromRight = Vector2.up;
			fromLeft = -Vector2.up;

			originFace = new Vector2 (transform.position.x - transform.renderer.bounds.extents.x, transform.position.y);
			originBack = new Vector2 (transform.position.x + transform.renderer.bounds.extents.x, transform.position.y);
			originRight = new Vector2 (transform.position.x, transform.position.y + transform.renderer.bounds.extents.y);
			originLeft = new Vector2 (transform.position.x, transform.position.y - transform.renderer.bounds.extents.y);
		}

		if (lookRight) {
			transform.GetComponent<SpriteRenderer>().sprite = spriteRight;

			fromFace = Vector2.right;
			fromBack = -Vector2.right;
			fromRight = -Vector2.up;
			fromLeft = Vector2.up;

			originFace = new Vector2 (transform.position.x + transform.renderer.bounds.extents.x, transform.position.y);
			originBack = new Vector2 (transform.position.x - transform.renderer.bounds.extents.x, transform.position.y);
			originRight = new Vector2 (transform.position.x, transform.position.y - transform.renderer.bounds.extents.y);
			originLeft = new Vector2 (transform.position.x, transform.position.y + transform.renderer.bounds.extents.y);
		}

	
	}

	void Update ()
	{
		Vector3 playerPos = player.transform.position;
		Vector3 controllerPos = ControllerScript.endPos;

		// The player has finished a step when its position has changed and equals
		// ControllerScript.endPos. The enemy turn then follows after 0.4 s, and storing playerPos
		// stops rescheduling on later frames.
		if (playerLastPos != playerPos && playerPos == controllerPos) {
			Invoke ("letEnemyMove", 0.4f);
			playerLastPos = playerPos;
		}


		accumTime = accumTime + Time.deltaTime;

		// Lerp clamps t at 1, so after 0.3 s the enemy rests on endPos; 0.15 s into a step it is
		// halfway from lastPos.
		transform.position = Vector3.Lerp (lastPos, endPos, accumTime / duration);

		// Reaching the player's position, e.g. after catchMove sets endPos to it, plays the caught
		// sound and mutes further sound.
		if (endPos == player.transform.position && !alreadyCalled) {
			MusicScript.music.makeCaughtSound ();
			MusicScript.soundOn = false;
			alreadyCalled = true;
		}
		
		// Once dead, the enemy keeps easing toward y = 3. Each frame restarts the Lerp from where
		// it stands, so it covers deltaTime / 0.3 of the remaining distance, about 5.6% per frame
		// at 60 fps.
		if (dead) {
			canMove = false;

			accumTime = 0;
			lastPos = transform.position;
			endPos = new Vector3(transform.position.x, 3, transform.position.z);
		}

		// All movement waits while a catcher charge is pending.
		if (!evaluateCatcher) {

			// Walker: steps one cell in its current direction per turn and reverses at a dead end.
			if (!isStatic && !isTurner && canMove) {

				seenCounter = 1;

				if (moveUp) {
					// legalUp also writes lastPos and endPos, so resetting accumTime starts the
					// Lerp to the new cell. canMove = false ends the turn, and input returns after
					// 0.5 s.
					if (legalUp ()) {

						accumTime = 0;

						transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
						Invoke ("upRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						// At a dead end only the direction flips, and canMove stays true. Because
						// moveDown is tested next, the reversed step happens in this same frame.
						moveUp = false;
						moveDown = true;
					}
				}

				if (moveDown) {
					if (legalDown ()) {

						accumTime = 0;

						transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
						Invoke ("downRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						// The up block is tested earlier, so this reversal steps on the next frame
						// while canMove is still true; left and right behave the same way.
						moveUp = true;
						moveDown = false;
					}
				}

				if (moveLeft) {
					if (legalLeft ()) {

						accumTime = 0;

						transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
						Invoke ("leftRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						moveLeft = false;
						moveRight = true;
					}
				}

				if (moveRight) {
					if (legalRight ()) {

						accumTime = 0;

						transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
						Invoke ("rightRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						moveLeft = true;
						moveRight = false;
					}
				}
		
			}

		
			// Turner: steps forward if it can; otherwise it turns to face the other way without
			// moving. raycastOn stays off until the scheduled *Ray call re-aims the rays and
			// switches them back on.
			if (!isStatic && isTurner && canMove) {

				seenCounter = 1;

				if (moveUp && !hasEnemyMove) {
					if (legalUp ()) {

						accumTime = 0;

						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
						Invoke ("upRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
						
						// Stops the later blocks from acting again on this turn.
						hasEnemyMove = true;
						
					} else {

						// Blocked: only the sprite and rays change. accumTime and endPos are left
						// as they are, so the enemy stays put, and hasEnemyMove keeps the newly
						// set moveDown from stepping in this frame.
						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
						Invoke ("downRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
						
						hasEnemyMove = true;
						
						moveUp = false;
						moveDown = true;
					}
				}

				if (moveDown && !hasEnemyMove) {
					if (legalDown ()) {

						accumTime = 0;

						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
						Invoke ("downRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
						Invoke ("upRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
						
						hasEnemyMove = true;
						
						moveUp = true;
						moveDown = false;
					}
				}

				if (moveLeft && !hasEnemyMove) {
					if (legalLeft ()) {

						accumTime = 0;

						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
						Invoke ("leftRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
						Invoke ("rightRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
						
						hasEnemyMove = true;

						moveLeft = false;
						moveRight = true;
					}
				}

				if (moveRight && !hasEnemyMove) {
					if (legalRight ()) {

						accumTime = 0;

						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
						Invoke ("rightRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
					} else {
						raycastOn = false;
						transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
						Invoke ("leftRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;
						
						hasEnemyMove = true;
						
						moveLeft = true;
						moveRight = false;
					}
				}
			
			}

		
			// Static looker: never moves, only turns. hasChangeLook limits each turn to one facing
			// change; without it, the later checks in a pattern would chain through several
			// facings in one frame.
			if (isStatic && !isTurner && canMove) {

				seenCounter = 1;

				// Flips to the opposite facing, e.g. up to down, then back to up on the next turn.
				if (dualMV) {
					if (lookUp && !hasChangeLook) {
						transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
						Invoke ("downRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						lookUp = false;

						canMove = false;

						lookDown = true;
						
						hasChangeLook = true;

					}

					if (lookDown && !hasChangeLook) {
						transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
						Invoke ("upRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						lookDown = false;
						
						canMove = false;
						
						lookUp = true;
						
						hasChangeLook = true;

					}

					if (lookLeft && !hasChangeLook) {
						transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
						Invoke ("rightRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;

						lookLeft = false;
						lookRight = true;
						
						hasChangeLook = true;

					}

					if (lookRight && !hasChangeLook) {
						transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
						Invoke ("leftRay", raySpeed);

						Invoke ("enableController", enableControllerSpeed);

						canMove = false;

						lookRight = false;
						lookLeft = true;
						
						hasChangeLook = true;

					}
				}

				if (tripleMV) {
					// Left, up, right. When the enemy already faces right, no turn happens here;
					// the pattern switches to RUL, which is tested next and turns the enemy up in
					// this same frame.
					if (LUR) {
						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;

						}

						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight && !hasChangeLook) {
							LUR = false;
							RUL = true;
						}
					}

					// Right, up, left. Its switch back to LUR lands after the LUR block, so the
					// next turn runs on the following frame while canMove is still true.
					if (RUL) {
						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;
						}

						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}

						if (lookLeft && !hasChangeLook) {
							RUL = false;
							LUR = true;

						}
					}

					// Up, right, down. The lookDown check has no hasChangeLook guard, so the
					// switch to DRU happens in the same frame as the turn to down; DRU then sees
					// hasChangeLook and waits.
					if (URD) {
						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown) {
							URD = false;
							DRU = true;
						}
					}

					// Down, right, up, then back to URD, giving the sweep up, right, down, right,
					// up.
					if (DRU) {
						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;

						}

						if (lookUp) {
							DRU = false;
							URD = true;
						}

					}

					// Right, down, left, then LDR for left, down, right.
					if (RDL) {
						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}

						if (lookLeft) {
							RDL = false;
							LDR = true;
						}
					}

					if (LDR) {
						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight) {
							LDR = false;
							RDL = true;
						}
					}

					// Down, left, up, then ULD for up, left, down.
					if (DLU) {
						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}

						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;

						}

						if (lookUp) {
							DLU = false;
							ULD = true;
						}
					}

					if (ULD) {
						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}

						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown) {
							ULD = false;
							DLU = true;
						}
					}
				}

				// Full rotation, one quarter turn per turn: CW goes left, up, right, down, and CC
				// goes left, down, right, up.
				if (allMV) {
					if (CW) {
						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;

						}

						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}
					}

					if (CC) {
						if (lookLeft && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteDown;
							Invoke ("downRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookLeft = false;

							canMove = false;

							lookDown = true;
							
							hasChangeLook = true;

						}

						if (lookDown && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteRight;
							Invoke ("rightRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookDown = false;
							lookRight = true;
							
							hasChangeLook = true;

						}

						if (lookRight && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteUp;
							Invoke ("upRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							lookRight = false;

							canMove = false;

							lookUp = true;
							
							hasChangeLook = true;

						}

						if (lookUp && !hasChangeLook) {
							transform.GetComponent<SpriteRenderer>().sprite = spriteLeft;
							Invoke ("leftRay", raySpeed);

							Invoke ("enableController", enableControllerSpeed);

							canMove = false;

							lookUp = false;
							lookLeft = true;
							
							hasChangeLook = true;

						}
					}
				}
			}

		}

	}


	void FixedUpdate ()
	{
		// Long-sighted and catcher enemies see 0.4 ahead and others 0.05; back and side rays
		// always use raySideDist.
		if (isLongSighted) {
			rayDist = 0.4f;
		} else if (catcher) {
			rayDist = 0.4f;
		} else {
			rayDist = 0.05f;
		}

		// raycastOn is switched off during turns and after a kill or capture, and each *Ray call
		// switches it back on.
		if (raycastOn) {
			RaycastHit2D hitFace = Physics2D.Raycast (originFace, fromFace, rayDist, gameAreaLayerMask);
			Debug.DrawRay (originFace, fromFace * rayDist, Color.green);

			RaycastHit2D hitBack = Physics2D.Raycast (originBack, fromBack, raySideDist, gameAreaLayerMask);
			Debug.DrawRay (originBack, fromBack * raySideDist, Color.blue);

			RaycastHit2D hitRight = Physics2D.Raycast (originRight, fromRight, raySideDist, gameAreaLayerMask);
			Debug.DrawRay (originRight, fromRight * raySideDist, Color.red);

			RaycastHit2D hitLeft = Physics2D.Raycast (originLeft, fromLeft, raySideDist, gameAreaLayerMask);
			Debug.DrawRay (originLeft, fromLeft * raySideDist, Color.yellow);

			// Short-sighted enemy: an Assassin in its face ray plays the caught sound. The &
			// evaluates both operands but gives the same result as && here.
			if (!isLongSighted & !catcher) {
				if (hitFace.collider != null && hitFace.collider.tag == "Assassin") {
					MusicScript.music.makeCaughtSound ();
					MusicScript.soundOn = false;
				}

				if (hitFace.collider == null) {
					skipMove = false;
				}
			}
			
			if (isLongSighted) {
				if (hitFace.collider != null && hitFace.collider.tag == "Assassin") {

					// skipMove makes letEnemyMove ignore turns while the Assassin stays in view.
					skipMove = true;

					seenCounter--;

					// With seenCounter at 1, the first hit takes it to 0 and fires. Later hits
					// push it negative until a moving turn resets it, so MissionScript.unseen
					// drops once per sighting.
					if (seenCounter == 0) {
						MusicScript.music.makeCaughtSound ();
						MusicScript.soundOn = false;

						MissionScript.unseen--;

						// The marker goes to the controller's target cell, and input comes back
						// after 0.5 s.
						sawImage.transform.position = ControllerScript.endPos;
						sawImage.GetComponent<Animator> ().SetBool ("visible", true);
						Invoke ("enableController", 0.5f);
					}
				}

				// A Dummy also freezes the enemy and shows the marker on the dummy, but resets
				// seenCounter, so it is not counted as a sighting.
				if (hitFace.collider != null && hitFace.collider.tag == "Dummy") {
					skipMove = true;

					seenCounter = 1;

					Invoke ("enableController", 0.5f);
					sawImage.transform.position = hitFace.collider.gameObject.transform.position;
					sawImage.GetComponent<Animator> ().SetBool ("visible", true);
				}

				// Clear view: turns resume and the marker hides.
				if (hitFace.collider == null) {
					skipMove = false;
					sawImage.GetComponent<Animator> ().SetBool ("visible", false);
				}

			} 

			// An Assassin behind or to either side kills a regular enemy. Switching off raycastOn
			// and the collider stops this check from running again, so noOfEnemies drops once;
			// Update then lifts the body toward y = 3.
			if (regularGuy && isBeingAttacked) {
				if ((hitBack.collider != null && hitBack.collider.tag == "Assassin") ||
				    (hitLeft.collider != null && hitLeft.collider.tag == "Assassin") ||
				    (hitRight.collider != null && hitRight.collider.tag == "Assassin")) {
					dead = true;

					MissionScript.noOfEnemies--;

					raycastOn = false;
					gameObject.GetComponent<CircleCollider2D> ().enabled = false;
					MusicScript.music.makeThrowEnemySound();
				}
			}

			// Catcher sees the Assassin: input is frozen, movement is paused by evaluateCatcher,
			// and catchMove decides the charge after a short wait.
			if (catcher) {
				if (hitFace.collider != null && hitFace.collider.tag == "Assassin") {
					ControllerScript.controlOn = false;

					evaluateCatcher = true;

					StartCoroutine ("catchMove");
				}

				// For a Dummy, input stays on, the dummy's position is stored, and catchDummyMove
				// moves onto it after 0.3 s.
				if (hitFace.collider != null && hitFace.collider.tag == "Dummy") {
					ControllerScript.controlOn = true;

					evaluateCatcher = true;

					dummyPos = hitFace.collider.gameObject.transform.position;

					StartCoroutine ("catchDummyMove");
					
				}

				// Nothing ahead: any pending charge is cancelled, because the coroutines check
				// evaluateCatcher after their wait.
				if (hitFace.collider == null) {
					evaluateCatcher = false;
					skipMove = false;
				}
			}

		}
	}


	/// <summary>
	/// Charge at the player. After 0.01 s, if evaluateCatcher is still set and the next cell in the
	/// current direction is passable, endPos becomes the player's position. Update's Lerp then
	/// carries the enemy there over 0.3 s, and arriving triggers the caught sound. Input is
	/// scheduled back on after 0.5 s in every case.
	/// </summary>
	IEnumerator catchMove ()
	{
		Invoke ("enableController", 0.5f);
		yield return new WaitForSeconds (0.01f);

		if (evaluateCatcher) {
			if (moveUp && legalUp ()) {

				// Turns off the regularGuy kill check and all ray checks during the charge.
				isBeingAttacked = false;

				raycastOn = false;

				accumTime = 0;
				lastPos = transform.position;
				// legalUp had already set endPos; it is overwritten with the player's position,
				// wherever the player stands within the 0.4 face ray.
				endPos = player.transform.position;

			}

			if (moveDown && legalDown ()) {

				isBeingAttacked = false;

				raycastOn = false;

				accumTime = 0;
				lastPos = transform.position;
				endPos = player.transform.position;
			}

			if (moveRight && legalRight ()) {

				isBeingAttacked = false;

				raycastOn = false;

				accumTime = 0;
				lastPos = transform.position;
				endPos = player.transform.position;
			}

			if (moveLeft && legalLeft ()) {
				
				isBeingAttacked = false;

				raycastOn = false;

				accumTime = 0;
				lastPos = transform.position;
				endPos = player.transform.position;
			}

			evaluateCatcher = false;
		}
	}


	/// <summary>
	/// Like catchMove, but it waits 0.3 s, targets dummyPos, and re-aims the rays from the dummy's
	/// position at once, so the enemy keeps watching from there.
	/// </summary>
	IEnumerator catchDummyMove ()
	{
		Invoke ("enableController", 0.5f);
		yield return new WaitForSeconds (0.3f);

		if (evaluateCatcher) {
			if (moveUp && legalUp ()) {
				accumTime = 0;
				lastPos = transform.position;
				endPos = dummyPos;

				upRay ();
			}
			
			if (moveDown && legalDown ()) {
				accumTime = 0;
				lastPos = transform.position;
				endPos = dummyPos;

				downRay ();
			}
			
			if (moveRight && legalRight ()) {
				accumTime = 0;
				lastPos = transform.position;
				endPos = dummyPos;

				rightRay ();
			}
			
			if (moveLeft && legalLeft ()) {
				accumTime = 0;
				lastPos = transform.position;
				endPos = dummyPos;

				leftRay ();
			}

			evaluateCatcher = false;
		}
	}


	/// <summary>
	/// Called through Invoke after most enemy actions, so the player regains input.
	/// </summary>
	void enableController ()
	{
		ControllerScript.controlOn = true;
	}



	/// <summary>
	/// Touching the Assassin ends the game: input is locked, the controller is marked dead, and
	/// this enemy stops raycasting.
	/// </summary>
	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Assassin") {
			MissionScript.gameOver = true;
			ControllerScript.controlOn = false;
			ControllerScript.dead = true;
			raycastOn = false;
		}
	}
	

	/// <summary>
	/// While touching a Dummy, a catcher is demoted and the demotion is recorded in
	/// originallyCatcher; once the dummy's SpriteRenderer is disabled, catcher is restored. Both
	/// checks run in the same call, so the demotion is undone at once if the dummy is already
	/// hidden.
	/// </summary>
	void OnCollisionStay2D (Collision2D coll)
	{
		if (coll.gameObject.tag == "Dummy") {

			if(catcher) {
				catcher = false;

				originallyCatcher = true;
			}

			if(originallyCatcher && !coll.gameObject.GetComponent<SpriteRenderer>().enabled) {
				catcher = true;

				originallyCatcher = false;
			}

			// The enemy skips turns while touching the dummy, and input is handed back on each
			// physics step of contact.
			skipMove = true;

			enableController();
		}
	}


	/// <summary>
	/// Looks among road's children for a tile one step (0.32) up. The tile must sit at that
	/// position, since Unity's Vector3 == allows only tiny float error, and must be tagged
	/// passable. On success endPos is 0.32 beyond that tile: from y = 0 the tile at 0.32 is checked
	/// and endPos becomes 0.64. On failure endPos is unchanged, but lastPos is still reset.
	/// </summary>
	public bool legalUp ()
	{
		lastPos = transform.position;
		tempPos = transform.position;

		tempPos.y += 0.32f;

		foreach (Transform posTile in road) {
			if (tempPos == posTile.transform.position && posTile.tag == "passable") {
				tempTile = posTile.transform.position;

				tempTile.y += 0.32f;

				endPos = tempTile;

				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Same check as legalUp, along -x.
	/// </summary>
	public bool legalLeft ()
	{
		lastPos = transform.position;
		tempPos = transform.position;

		tempPos.x -= 0.32f;

		foreach (Transform posTile in road) {
			if (tempPos == posTile.transform.position && posTile.tag == "passable") {
				tempTile = posTile.transform.position;
				
				tempTile.x -= 0.32f;
				
				endPos = tempTile;
				
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Same check as legalUp, along -y.
	/// </summary>
	public bool legalDown ()
	{
		lastPos = transform.position;
		tempPos = transform.position;
		
		tempPos.y -= 0.32f;
		
		foreach (Transform posTile in road) {
			if (tempPos == posTile.transform.position && posTile.tag == "passable") {
				tempTile = posTile.transform.position;
				
				tempTile.y -= 0.32f;
				
				endPos = tempTile;
				
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Same check as legalUp, along +x.
	/// </summary>
	public bool legalRight ()
	{
		lastPos = transform.position;
		tempPos = transform.position;
		
		tempPos.x += 0.32f;
		
		foreach (Transform posTile in road) {
			if (tempPos == posTile.transform.position && posTile.tag == "passable") {
				tempTile = posTile.transform.position;
				
				tempTile.x += 0.32f;
				
				endPos = tempTile;
				
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Aims the rays for facing up from endPos, so sight matches where the step ends. The face ray
	/// starts 0.26 above (0.16 + 0.1), and the back and side rays start on the 0.16 edges.
	/// Switching raycastOn back on re-enables the checks in FixedUpdate.
	/// </summary>
	void upRay ()
	{
		fromFace = Vector2.up;
		fromBack = -Vector2.up;
		fromRight = Vector2.right;
		fromLeft = -Vector2.right;
		
		originFace = new Vector2 (endPos.x,
		                          endPos.y + halfSizeEnemy + addRayLength);
		originBack = new Vector2 (endPos.x,
		                          endPos.y - halfSizeEnemy);
		originRight = new Vector2 (endPos.x + halfSizeEnemy,
		                           endPos.y);
		originLeft = new Vector2 (endPos.x - halfSizeEnemy,
		                          endPos.y);

		raycastOn = true;
	}


	/// <summary>
	/// Mirror of upRay for facing down; right and left are the enemy's own sides, so they point to
	/// -x and +x.
	/// </summary>
	void downRay ()
	{
		fromFace = -Vector2.up;
		fromBack = Vector2.up;
		fromRight = -Vector2.right;
		fromLeft = Vector2.right;
		
		originFace = new Vector2 (endPos.x,
		                          endPos.y - halfSizeEnemy - addRayLength);
		originBack = new Vector2 (endPos.x,
		                          endPos.y + halfSizeEnemy);
		originRight = new Vector2 (endPos.x - halfSizeEnemy,
		                           endPos.y);
		originLeft = new Vector2 (endPos.x + halfSizeEnemy,
		                          endPos.y);

		raycastOn = true;
	}


	/// <summary>
	/// Facing left: the face ray starts 0.26 to the left, and the enemy's right side points up.
	/// </summary>
	void leftRay ()
	{
		fromFace = -Vector2.right;
		fromBack = Vector2.right;
		fromRight = Vector2.up;
		fromLeft = -Vector2.up;
		
		originFace = new Vector2 (endPos.x - halfSizeEnemy - addRayLength,
		                          endPos.y);
		originBack = new Vector2 (endPos.x + halfSizeEnemy,
		                          endPos.y);
		originRight = new Vector2 (endPos.x,
		                           endPos.y + halfSizeEnemy);
		originLeft = new Vector2 (endPos.x,
		                          endPos.y - halfSizeEnemy);

		raycastOn = true;
	}


	/// <summary>
	/// Facing right: the face ray starts 0.26 to the right, and the enemy's right side points down.
	/// </summary>
	void rightRay ()
	{
		fromFace = Vector2.right;
		fromBack = -Vector2.right;
		fromRight = -Vector2.up;
		fromLeft = Vector2.up;
		
		originFace = new Vector2 (endPos.x + halfSizeEnemy + addRayLength,
		                          endPos.y);
		originBack = new Vector2 (endPos.x - halfSizeEnemy,
		                          endPos.y);
		originRight = new Vector2 (endPos.x,
		                           endPos.y - halfSizeEnemy);
		originLeft = new Vector2 (endPos.x,
		                          endPos.y + halfSizeEnemy);

		raycastOn = true;
	}


	/// <summary>
	/// Runs 0.4 s after each player step. Unless skipMove is set, it opens a turn by setting
	/// canMove and clearing the one-action guards; Update then performs the action.
	/// </summary>
	public void letEnemyMove ()
	{
		if (!skipMove) {
			canMove = true;
			hasChangeLook = false;
			hasEnemyMove = false;

			// Integer Random.Range excludes its maximum, so this yields 1 to 4, one value per
			// direction.
			int numberGenerated = Random.Range (1, 5);

			// Clown: picks a random direction and aims the rays that way at once, but sets the
			// move flag only 0.3 s later. With all flags cleared, Update does nothing until then,
			// and canMove stays true, so the step happens when the flag arrives. catcher is off
			// during the wait, and returnBeingCatcher sets it true at 0.3 s whatever its earlier
			// value.
			if (clown) {
				moveUp = false;
				moveDown = false;
				moveLeft = false;
				moveRight = false;

				catcher = false;
				
				float waitTime = 0.3f;
				
				float returnCatcherTime = 0.3f;
				
				if(numberGenerated == 1) {
					upRay ();
					
					Invoke ("moveUpTrue", waitTime);
					
					Invoke ("returnBeingCatcher", returnCatcherTime);
				}
				
				if(numberGenerated == 2) {
					downRay ();
					
					Invoke ("moveDownTrue", waitTime);
					
					Invoke ("returnBeingCatcher", returnCatcherTime);
				}
				
				if(numberGenerated == 3) {
					leftRay ();
					
					Invoke ("moveLeftTrue", waitTime);
					
					Invoke ("returnBeingCatcher", returnCatcherTime);
				}
				
				if(numberGenerated == 4) {
					rightRay ();
					
					Invoke ("moveRightTrue", waitTime);
					
					Invoke ("returnBeingCatcher", returnCatcherTime);
				}
			}
		}
	}

	void returnBeingCatcher ()
	{
		catcher = true;
	}


	/// <summary>
	/// Each of these helpers leaves exactly one direction flag set.
	/// </summary>
	void moveUpTrue ()
	{
		moveUp = true;
		moveDown = false;
		moveLeft = false;
		moveRight = false;
	}


	void moveDownTrue ()
	{
		moveUp = false;
		moveDown = true;
		moveLeft = false;
		moveRight = false;
	}


	void moveLeftTrue ()
	{
		moveUp = false;
		moveDown = false;
		moveLeft = true;
		moveRight = false;
	}


	void moveRightTrue ()
	{
		moveUp = false;
		moveDown = false;
		moveLeft = false;
		moveRight = true;
	}

}
