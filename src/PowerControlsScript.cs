/*
 * Drives a touch power panel with three buttons. Update raycasts a single touch against layer 13
 * and records which touch phases happened, and FixedUpdate uses those flags to arm and shrink the
 * touched button (Activate, Shadow or Skip). On release, Shadow or Skip spends a charge and drops
 * a coin at the player, adding it to activatedPower. Activate takes the oldest coin, hides it and
 * plays smoke, then either spawns a dummy or, 0.3 s later, tells every listed enemy to move. The
 * shadow charge and dummy counts are static, so their values are shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerControlsScript : MonoBehaviour {
    public GameObject startPos;
    public GameObject shadowCoin;
    public GameObject smokeAnim;
    public GameObject dummy;
    public bool playerHasPower;
    public int noOfPower;
    public GameObject player;

    /// <summary>
    /// Coins dropped but not yet used, oldest first; Activate always reads index 0, so coins are
    /// spent in the order they were dropped.
    /// </summary>
    List<GameObject> activatedPower;

    /// <summary>
    /// Written in Update and read in FixedUpdate; it holds the raycast from the last frame that had
    /// exactly one touch.
    /// </summary>
    RaycastHit2D powerHit;

    /// <summary>
    /// Phase flags are set in Update and cleared in FixedUpdate, carrying touch events across,
    /// because FixedUpdate may run zero or several times per frame.
    /// </summary>
    bool checkBegan = false;
    bool checkMoved = false;
    bool checkEnded = false;

    /// <summary>
    /// The armed choice; after a Began or Moved touch is handled, at most one of these is true.
    /// </summary>
    bool activate = false;
    bool shadow = false;
    bool skip = false;

    /// <summary>
    /// Static, so any instance's Start resets the shared value to 2.
    /// </summary>
    public static int noOfShadowPower;
    int noOfSkipPower;

    public List<EnemyScript> enemyScript;

    public static int noOfDummy;

    private int powerControlLayer;
    private int powerControlLayerMask;

	// Use this for initialization
	void Start () {
	    // Layer 13 gives mask 1 << 13 = 8192, so the raycast only hits colliders on that layer.
	    powerControlLayer = 13;
        powerControlLayerMask = 1 << powerControlLayer;

        activatedPower = new List<GameObject>();

        noOfShadowPower = 2;
        noOfSkipPower = 2;

        noOfDummy = 0;

        // Draws the Shadow and Skip count labels at sorting order 9.
        transform.GetChild(1).GetChild(0).renderer.sortingOrder = 9;
        transform.GetChild(2).GetChild(0).renderer.sortingOrder = 9;
	}
	
	// Update is called once per frame
	void Update () {
        // The P key spawns a dummy at startPos without counting it in noOfDummy.
        if (Input.GetKeyDown(KeyCode.P)) {
            Instantiate(dummy, startPos.transform.position, Quaternion.identity);
        }

        // Deactivating the object stops Update and FixedUpdate from running until something
        // re-enables it.
        if (!playerHasPower) {
            gameObject.SetActive(false);
        }

        // A noOfPower of 1 shows only Shadow and 2 shows Shadow and Skip; any other value leaves
        // visibility as it was.
        if (noOfPower == 1) {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
        }

        if (noOfPower == 2) {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
        }

        transform.GetChild(1).GetChild(0).GetComponent<TextMesh>().text = noOfShadowPower.ToString();
        transform.GetChild(2).GetChild(0).GetComponent<TextMesh>().text = noOfSkipPower.ToString();

        // Only single touches are read; with two or more fingers, no flags are set and powerHit
        // keeps its last value.
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);

            Ray castPoint = Camera.main.ScreenPointToRay(touch.position);
            powerHit = Physics2D.Raycast(castPoint.origin, castPoint.direction, Mathf.Infinity, powerControlLayerMask);

            if (touch.phase == TouchPhase.Began) {
                checkBegan = true;
            }

            if (touch.phase == TouchPhase.Moved) {
                checkMoved = true;
            }

            if (touch.phase == TouchPhase.Ended) {
                checkEnded = true;
            }
        }
	}

    void FixedUpdate() {
        // Began and Moved run the same selection, so sliding onto a button arms it and sliding off
        // all buttons disarms them. A hit on a collider with another name matches no branch and
        // leaves the flag set, so it is checked again on the next physics step.
        if (checkBegan) {
            if (powerHit.collider != null && powerHit.collider.name == "Activate") {
                activate = true;
                // The armed button shrinks (Activate 1 to 0.8, Shadow or Skip 0.6 to 0.4) and the
                // others return to rest size.
                transform.GetChild(0).localScale = new Vector2(0.8f, 0.8f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkBegan = false;
            }

            if (powerHit.collider != null && powerHit.collider.name == "Shadow") {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = true;
                transform.GetChild(1).localScale = new Vector2(0.4f, 0.4f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkBegan = false;
            }

            if (powerHit.collider != null && powerHit.collider.name == "Skip") {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = true;
                transform.GetChild(2).localScale = new Vector2(0.4f, 0.4f);

                checkBegan = false;
            }

            if (powerHit.collider == null) {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkBegan = false;
            }
        }

        if (checkMoved) {
            if (powerHit.collider != null && powerHit.collider.name == "Activate") {
                activate = true;
                transform.GetChild(0).localScale = new Vector2(0.8f, 0.8f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkMoved = false;
            }

            if (powerHit.collider != null && powerHit.collider.name == "Shadow") {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = true;
                transform.GetChild(1).localScale = new Vector2(0.4f, 0.4f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkMoved = false;
            }

            if (powerHit.collider != null && powerHit.collider.name == "Skip") {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = true;
                transform.GetChild(2).localScale = new Vector2(0.4f, 0.4f);

                checkMoved = false;
            }

            if (powerHit.collider == null) {
                activate = false;
                transform.GetChild(0).localScale = new Vector2(1f, 1f);

                shadow = false;
                transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);
                skip = false;
                transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

                checkMoved = false;
            }
        }

        // On release, every button returns to rest size, then only the armed choice, if any, acts.
        if (checkEnded) {
            checkEnded = false;

            transform.GetChild(0).localScale = new Vector2(1f, 1f);

            transform.GetChild(1).localScale = new Vector2(0.6f, 0.6f);

            transform.GetChild(2).localScale = new Vector2(0.6f, 0.6f);

            if (activate) {
                activate = false;

                // Example: dropping Shadow and then Skip queues [shadowPower, skipPower]; the
                // first Activate spawns a dummy at the shadow coin and the second makes enemies
                // move.
                if (activatedPower.Count > 0) {
                    if (activatedPower[0].name == "shadowPower") {
                        Vector2 spawnPos = activatedPower[0].transform.position;

                        // The coin is hidden and dequeued but not destroyed.
                        activatedPower[0].GetComponent<SpriteRenderer>().enabled = false;
                        activatedPower.RemoveAt(0);

                        Instantiate(smokeAnim, spawnPos, Quaternion.identity);
                        Instantiate(dummy, spawnPos, Quaternion.identity);
                        noOfDummy++;
                    }
                    else if (activatedPower[0].name == "skipPower") {
                        Vector2 spawnPos = activatedPower[0].transform.position;

                        activatedPower[0].GetComponent<SpriteRenderer>().enabled = false;
                        activatedPower.RemoveAt(0);

                        Instantiate(smokeAnim, spawnPos, Quaternion.identity);

                        // The call is made by name through Invoke, so renaming letEnemyMove
                        // silently stops it.
                        Invoke("letEnemyMove", 0.3f);
                    }
                }
                else {
                    MusicScript.music.makeNoPowerSound();
                    Debug.Log("errorSOund");
                }
            }

            if (shadow) {
                shadow = false;

                // A charge is spent only while the count is above 0; at 0, the no-power sound
                // plays and no coin drops.
                if (noOfShadowPower > 0) {
                    MusicScript.music.makeDropCoinSound();

                    noOfShadowPower--;

                    GameObject but = Instantiate(shadowCoin, player.transform.position, Quaternion.identity) as GameObject;
                    but.name = "shadowPower";

                    activatedPower.Add(but);
                }
                else {
                    MusicScript.music.makeNoPowerSound();
                    Debug.Log("errorSOund");
                }
            }

            if (skip) {
                skip = false;

                if (noOfSkipPower > 0) {
                    MusicScript.music.makeDropCoinSound();

                    noOfSkipPower--;
                    if (noOfSkipPower == 0) {
                        noOfSkipPower = 0;
                    }

                    // Skip coins use the same shadowCoin prefab; only the name set next tells
                    // Activate which kind it is.
                    GameObject but = Instantiate(shadowCoin, player.transform.position, Quaternion.identity) as GameObject;
                    but.name = "skipPower";

                    activatedPower.Add(but);
                }
                else {
                    MusicScript.music.makeNoPowerSound();
                    Debug.Log("errorSOund");
                }
            }
        }
    }

    void letEnemyMove() {
        // Goes through the inspector-assigned enemyScript list in order.
        foreach (EnemyScript index in enemyScript) {
            index.letEnemyMove();
        }
    }
}
