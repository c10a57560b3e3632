/*
 * Runs the in-level session as one persistent singleton. When a named level scene has finished
 * loading, Update copies that level's totals from PlayerDataScript.pds into static counters. Each
 * frame it then clamps those counters and drives the move label, text fades, sound volume,
 * game-over display and player control. A win, signalled by the static saved flag, leads through a
 * delayed showLevelText call that reveals the retry, next and rate buttons, marks the level done
 * in tempStageStatus and stores it with the stage's save method. Finishing level 9 of stages one
 * to four sets a flag that FixedUpdate uses to write the next stage's save file and mark the
 * unlock. restart reloads the current scene and cleanForNext clears the overlay without loading;
 * both clear the per-scene flags so setup and saving run once more for the next scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class MissionScript : MonoBehaviour
{	
	/// <summary>
	/// Single instance kept alive across scenes by Awake; other scripts reach this object through
	/// this static reference.
	/// </summary>
	public static MissionScript ms;
	
	/// <summary>
	/// Set once the current scene's level totals have been copied in Update. restart and
	/// cleanForNext clear it, so the next scene is read exactly once.
	/// </summary>
	private bool alreadyLoaded;
	/// <summary>
	/// Guards showLevelText so a level's completion is saved once, even though Update keeps
	/// re-scheduling showLevelText while saved is true.
	/// </summary>
	private bool alreadyPlayerDataSaved;
 	/// <summary>
 	/// Set in showLevelText when level 9 of stage one, two, three or four is saved; FixedUpdate
 	/// reads these flags to create the following stage's save data.
 	/// </summary>
 	private bool isOneFinished;
 	private bool isTwoFinished;
 	private bool isThreeFinished;
 	private bool isFourFinished;

	// Level definition scripts for stage-one
	Level level101;
	Level level102;
	Level level103;
	Level level104;
	Level level105;
	Level level106;
	Level level107;
	Level level108;
	Level level109;
	
	// Level definition scripts for stage-two
	Level level201;
	Level level202;
	Level level203;
	Level level204;
	Level level205;
	Level level206;
	Level level207;
	Level level208;
	Level level209;

	// Level definition scripts for stage-three
	Level level301;
	Level level302;
	Level level303;
	Level level304;
	Level level305;
	Level level306;
	Level level307;
	Level level308;
	Level level309;
	
	// Level definition scripts for stage-four
	
	Level level401;
	Level level402;
	Level level403;
	Level level404;
	Level level405;
	Level level406;
	Level level407;
	Level level408;
	Level level409;
	
	// Level definition scripts for stage-five

	Level level501;
	Level level502;
	Level level503;
	Level level504;
	Level level505;
	Level level506;
	Level level507;
	Level level508;
	Level level509;

	/// <summary>
	/// Static so other scripts can read and change the live counters without a reference. Update
	/// fills them from the level data once per scene load and clamps them every frame.
	/// </summary>
	public static int stageNo;
	/// <summary>
	/// Reaching 0 schedules a game over; a negative value is first raised to 0.
	/// </summary>
	public static int unseen;
	public static int loot;
	/// <summary>
	/// A value below 0 ends the game, while the move label shows 0 for it.
	/// </summary>
	public static int moves;

	/// <summary>
	/// While true, Update plays the end animation and schedules showLevelText; it is cleared
	/// whenever a new level's totals are read.
	/// </summary>
	public static bool saved;
	/// <summary>
	/// Enables the Escape handler in Update. Each level block sets it, and goBackToMainMenu clears
	/// it.
	/// </summary>
	public static bool inGame;

 	/// <summary>
 	/// Once this is 0 with the game still running, player control depends on whether the player
 	/// stands on the end tile.
 	/// </summary>
 	public static int noOfEnemies;

	/// <summary>
	/// Hidden, with their colliders, by restart and cleanForNext, and shown again by showLevelText.
	/// </summary>
	public GameObject retry;
	public GameObject next;
	public GameObject rate;
	
	//Setting level's name
	public GameObject moveText;
	public GameObject rateText;
	/// <summary>
	/// Its children are the level-name texts, one per level in play order. Update picks child
	/// (stage-1)*9+(level-1).
	/// </summary>
	public Transform gameInfoText;
	
	// Used to lerp alpha of main game text
	Transform levelText;   
	/// <summary>
	/// Black with alpha 0, built in Start; both fades start from this colour.
	/// </summary>
	Color transparentText;
	/// <summary>
	/// Its alpha is forced to 0 until showLevelText sets it to 1, so the fades in Update stay
	/// invisible before a win.
	/// </summary>
	public Color visibleText;
	
	// Used to lerpt alpha of game over text
 	public Color goVisibleText;
	/// <summary>
	/// Colour given to every game-over line; the line matching the cause is then switched to
	/// goVisibleText.
	/// </summary>
	public Color goSlightlyVisibleText;
	/// <summary>
	/// Colour restart gives the game-over lines so they are hidden on the reloaded scene.
	/// </summary>
	public Color goTransparentText;

	/// <summary>
	/// Seconds since the fade start. It grows every frame in Update and is reset to 0 once per win
	/// in showLevelText.
	/// </summary>
	float accumTime;
	/// <summary>
	/// Fade length in seconds. With 0.5, an accumTime of 0.25 gives a lerp factor of 0.5.
	/// </summary>
	float duration;

	/// <summary>
	/// Keeps showLevelText from restarting the fade on its repeated calls; restart and cleanForNext
	/// clear it.
	/// </summary>
	bool resetColorLerpTime;
 	
 	/// <summary>
 	/// Static flag checked every frame; while it holds, the game-over overlay is shown and restart
 	/// is scheduled 2.5 s later.
 	/// </summary>
 	public static bool gameOver;
	/// <summary>
	/// Drives AudioListener.volume every frame: 1 when true, 0 when false.
	/// </summary>
	public static bool isSoundOn;
	/// <summary>
	/// Value written to the move label: equal to moves, but never below 0.
	/// </summary>
	int movelabel;

	/// <summary>
	/// The first instance becomes ms and is kept through scene loads by DontDestroyOnLoad. Any
	/// later copy destroys its own GameObject, so only one overlay and one set of counters exist.
	/// </summary>
	void Awake()
	{
		//Call once at the start of the level
		if (ms == null) 
		{
			ms = this;
			DontDestroyOnLoad (gameObject);
		} 
		else if (ms != this) 
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs once for the surviving instance, because the object persists; per-level setup happens
	/// in Update instead.
	/// </summary>
	void Start ()
	{
		gameOver = false;
		alreadyLoaded = false;
		alreadyPlayerDataSaved = false;
		inGame = false;

		isSoundOn = true;

		// Starting both at 1 keeps the unseen==0 and moves<0 checks in Update from ending the game
		// before any level has loaded its totals.
		unseen = 1;
		moves = 1;

		isOneFinished = false;
		isTwoFinished = false;
		isThreeFinished = false;
		isFourFinished = false;
		
		// Initialization of level scripts for stage-one

		level101 = PlayerDataScript.pds.level101;
		level102 = PlayerDataScript.pds.level102;
		level103 = PlayerDataScript.pds.level103;
		level104 = PlayerDataScript.pds.level104;
		level105 = PlayerDataScript.pds.level105;
		level106 = PlayerDataScript.pds.level106;
		level107 = PlayerDataScript.pds.level107;
		level108 = PlayerDataScript.pds.level108;
		level109 = PlayerDataScript.pds.level109;

		// Initialization of level scripts for stage-two
	
		level201 = PlayerDataScript.pds.level201;
		level202 = PlayerDataScript.pds.level202;
		level203 = PlayerDataScript.pds.level203;
		level204 = PlayerDataScript.pds.level204;
		level205 = PlayerDataScript.pds.level205;
		level206 = PlayerDataScript.pds.level206;
		level207 = PlayerDataScript.pds.level207;
		level208 = PlayerDataScript.pds.level208;
		level209 = PlayerDataScript.pds.level209;

		// Initialization of level scripts for stage-three

		level301 = PlayerDataScript.pds.level301;
		level302 = PlayerDataScript.pds.level302;
		level303 = PlayerDataScript.pds.level303;
		level304 = PlayerDataScript.pds.level304;
		level305 = PlayerDataScript.pds.level305;
		level306 = PlayerDataScript.pds.level306;
		level307 = PlayerDataScript.pds.level307;
		level308 = PlayerDataScript.pds.level308;
		level309 = PlayerDataScript.pds.level309;

		// Initialization of level scripts for stage-four

		level401 = PlayerDataScript.pds.level401;
		level402 = PlayerDataScript.pds.level402;
		level403 = PlayerDataScript.pds.level403;
		level404 = PlayerDataScript.pds.level404;
		level405 = PlayerDataScript.pds.level405;
		level406 = PlayerDataScript.pds.level406;
		level407 = PlayerDataScript.pds.level407;
		level408 = PlayerDataScript.pds.level408;
		level409 = PlayerDataScript.pds.level409;

		// Initialization of level scripts for stage-five

		level501 = PlayerDataScript.pds.level501;
		level502 = PlayerDataScript.pds.level502;
		level503 = PlayerDataScript.pds.level503;
		level504 = PlayerDataScript.pds.level504;
		level505 = PlayerDataScript.pds.level505;
		level506 = PlayerDataScript.pds.level506;
		level507 = PlayerDataScript.pds.level507;
		level508 = PlayerDataScript.pds.level508;
		level509 = PlayerDataScript.pds.level509;
	 
		// Child 0's first child holds the TextMesh that Update writes movelabel into.
		transform.GetChild(0).GetChild(0).renderer.sortingOrder = 2;
		
 		moveText.renderer.sortingOrder = 9;
		rateText.renderer.sortingOrder = 11;

		// Built here rather than in the inspector: black with alpha 0.
		transparentText = Color.black;
		transparentText.a = 0;

		// Keeps level-name text fully transparent until showLevelText raises this alpha.
		visibleText.a = 0;
		
		duration = 0.5f;

		resetColorLerpTime = false;

		// Default level text until the matching block in Update picks the loaded level's own
		// child.
		levelText = gameInfoText.GetChild(0);
		// Child 1 holds the game-over lines. Sorting order -2 keeps them behind the scene until
		// gameOver raises them to 11.
		foreach(Transform child in transform.GetChild(1))
		{
			child.renderer.sortingOrder = -2;
		}
	}
	
	/// <summary>
	/// Each stage block fires when that stage's nextStageUnlock is still false,
	/// tempStageStatus.lvlNineSaved is set and the matching finished flag was raised in
	/// showLevelText. For stages one to three it creates the next stage's save file holding a fresh
	/// StageStatus with all flags false. It then sets tempStageStatus.nextStageUnlock and calls the
	/// finished stage's save method. The stage-four block only sets the flag and saves.
	/// </summary>
	void FixedUpdate()
	{
 		//For saving next level game data

		if(!PlayerDataScript.pds.stageOneStatus.nextStageUnlock && PlayerDataScript.pds.tempStageStatus.lvlNineSaved && isOneFinished)
		{
			BinaryFormatter stage2BF = new BinaryFormatter ();
			// File.Create replaces any existing savedData200.dat, so stage two starts with
			// all-false progress each time this block runs.
			FileStream stage2File = File.Create(Application.persistentDataPath + "/savedData200.dat");

			// Stage number 2 followed by eleven false flags; the same object is kept in
			// PlayerDataScript.pds.stageTwoStatus and written to disk.
			PlayerDataScript.pds.stageTwoStatus = new StageStatus(2, false, false, false, false, false, false, false, false, false, false, false);
			stage2BF.Serialize(stage2File, PlayerDataScript.pds.stageTwoStatus);
			// Closing the stream flushes the serialized bytes to the file.
			stage2File.Close();
			// Set after the next stage's file exists; save100 is then called for stage one.
			PlayerDataScript.pds.tempStageStatus.nextStageUnlock = true;
			PlayerDataScript.pds.save100();
		}
		if(!PlayerDataScript.pds.stageTwoStatus.nextStageUnlock && PlayerDataScript.pds.tempStageStatus.lvlNineSaved && isTwoFinished)
		{
			BinaryFormatter stage3BF = new BinaryFormatter ();
			// Same steps for stage three, written to savedData300.dat.
			FileStream stage3File = File.Create(Application.persistentDataPath + "/savedData300.dat");

			PlayerDataScript.pds.stageThreeStatus = new StageStatus(3, false, false, false, false, false, false, false, false, false, false, false);
			stage3BF.Serialize(stage3File, PlayerDataScript.pds.stageThreeStatus);
			stage3File.Close();
			PlayerDataScript.pds.tempStageStatus.nextStageUnlock = true;
			PlayerDataScript.pds.save200();
		}

		if(!PlayerDataScript.pds.stageThreeStatus.nextStageUnlock && PlayerDataScript.pds.tempStageStatus.lvlNineSaved && isThreeFinished)
		{
			BinaryFormatter stage4BF = new BinaryFormatter ();
			// Same steps for stage four, written to savedData400.dat.
			FileStream stage4File = File.Create(Application.persistentDataPath + "/savedData400.dat");

			PlayerDataScript.pds.stageFourStatus = new StageStatus(4, false, false, false, false, false, false, false, false, false, false, false);
			stage4BF.Serialize(stage4File, PlayerDataScript.pds.stageFourStatus);
			stage4File.Close();
			PlayerDataScript.pds.tempStageStatus.nextStageUnlock = true;
			PlayerDataScript.pds.save300();
		}

		// The stage-four block creates no following save file; it only sets the unlock flag and
		// calls save400.
		if(!PlayerDataScript.pds.stageFourStatus.nextStageUnlock && PlayerDataScript.pds.tempStageStatus.lvlNineSaved && isFourFinished)
		{
			PlayerDataScript.pds.tempStageStatus.nextStageUnlock = true;
			PlayerDataScript.pds.save400();
		}
	}

	/// <summary>
	/// accumTime advances even while a scene loads. The level block is skipped during a load, so
	/// the counters and texts are set up only once the new scene is in place.
	/// </summary>
	void Update ()
	{
		accumTime = accumTime + Time.deltaTime;
		if(!Application.isLoadingLevel)
		{
			// Each block matches one scene name and copies that level's stageNo and totals into
			// the statics; alreadyLoaded limits this to the first matching frame. Map1 is the
			// scene for level101 and uses gameInfoText child 0.
			if (Application.loadedLevelName=="Map1" && !alreadyLoaded)
			{
				stageNo = level101.stageNo;

				noOfEnemies = level101.totalEnemies;
				unseen = level101.totalSeen;
				loot = level101.totalLoots;
				moves = level101.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(0);
				// Clears a win left over from the previous scene, so the end sequence doesn't
				// start on arrival.
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level102" && !alreadyLoaded)
			{
				stageNo = level102.stageNo;

				noOfEnemies = level102.totalEnemies;
				unseen = level102.totalSeen;
				loot = level102.totalLoots;
				moves = level102.totalMoves;

				inGame = true;
				// Level102 uses child 1. The index rises by one per level across all stages; for
				// example, Level305 gives (3-1)*9+(5-1)=22.
				levelText = gameInfoText.GetChild(1);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level103" && !alreadyLoaded)
			{
				stageNo = level103.stageNo;

				noOfEnemies = level103.totalEnemies;
				unseen = level103.totalSeen;
				loot = level103.totalLoots;
				moves = level103.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(2);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level104" && !alreadyLoaded)
			{
				stageNo = level104.stageNo;

				noOfEnemies = level104.totalEnemies;
				unseen = level104.totalSeen;
				loot = level104.totalLoots;
				moves = level104.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(3);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level105" && !alreadyLoaded)
			{
				stageNo = level105.stageNo;

				noOfEnemies = level105.totalEnemies;
				unseen = level105.totalSeen;
				loot = level105.totalLoots;
				moves = level105.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(4);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level106" && !alreadyLoaded)
			{
				stageNo = level106.stageNo;

				noOfEnemies = level106.totalEnemies;
				unseen = level106.totalSeen;
				loot = level106.totalLoots;
				moves = level106.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(5);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level107" && !alreadyLoaded)
			{
				stageNo = level107.stageNo;

				noOfEnemies = level107.totalEnemies;
				unseen = level107.totalSeen;
				loot = level107.totalLoots;
				moves = level107.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(6);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level108" && !alreadyLoaded)
			{
				stageNo = level108.stageNo;

				noOfEnemies = level108.totalEnemies;
				unseen = level108.totalSeen;
				loot = level108.totalLoots;
				moves = level108.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(7);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level109" && !alreadyLoaded)
			{
				stageNo = level109.stageNo;

				noOfEnemies = level109.totalEnemies;
				unseen = level109.totalSeen;
				loot = level109.totalLoots;
				moves = level109.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(8);
				saved = false;
				alreadyLoaded = true;
			}
			// Stage two continues the numbering at child 9.
			if (Application.loadedLevelName=="Level201" && !alreadyLoaded)
			{
				stageNo = level201.stageNo;

				noOfEnemies = level201.totalEnemies;
				unseen = level201.totalSeen;
				loot = level201.totalLoots;
				moves = level201.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(9);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level202" && !alreadyLoaded)
			{
				stageNo = level202.stageNo;

				noOfEnemies = level202.totalEnemies;
				unseen = level202.totalSeen;
				loot = level202.totalLoots;
				moves = level202.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(10);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level203" && !alreadyLoaded)
			{
				stageNo = level203.stageNo;

				noOfEnemies = level203.totalEnemies;
				unseen = level203.totalSeen;
				loot = level203.totalLoots;
				moves = level203.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(11);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level204" && !alreadyLoaded)
			{
				stageNo = level204.stageNo;

				noOfEnemies = level204.totalEnemies;
				unseen = level204.totalSeen;
				loot = level204.totalLoots;
				moves = level204.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(12);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level205" && !alreadyLoaded)
			{
				stageNo = level205.stageNo;

				noOfEnemies = level205.totalEnemies;
				unseen = level205.totalSeen;
				loot = level205.totalLoots;
				moves = level205.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(13);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level206" && !alreadyLoaded)
			{
				stageNo = level206.stageNo;

				noOfEnemies = level206.totalEnemies;
				unseen = level206.totalSeen;
				loot = level206.totalLoots;
				moves = level206.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(14);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level207" && !alreadyLoaded)
			{
				stageNo = level207.stageNo;

				noOfEnemies = level207.totalEnemies;
				unseen = level207.totalSeen;
				loot = level207.totalLoots;
				moves = level207.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(15);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level208" && !alreadyLoaded)
			{
				stageNo = level208.stageNo;

				noOfEnemies = level208.totalEnemies;
				unseen = level208.totalSeen;
				loot = level208.totalLoots;
				moves = level208.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(16);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level209" && !alreadyLoaded)
			{
				stageNo = level209.stageNo;

				noOfEnemies = level209.totalEnemies;
				unseen = level209.totalSeen;
				loot = level209.totalLoots;
				moves = level209.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(17);
				saved = false;
				alreadyLoaded = true;
			}
			// Stage three starts at child 18.
			if (Application.loadedLevelName=="Level301" && !alreadyLoaded)
			{
				stageNo = level301.stageNo;

				noOfEnemies = level301.totalEnemies;
				unseen = level301.totalSeen;
				loot = level301.totalLoots;
				moves = level301.totalMoves;
				
				inGame = true;
				levelText = gameInfoText.GetChild(18);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level302" && !alreadyLoaded)
			{
				stageNo = level302.stageNo;

				noOfEnemies = level302.totalEnemies;
				unseen = level302.totalSeen;
				loot = level302.totalLoots;
				moves = level302.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(19);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level303" && !alreadyLoaded)
			{
				stageNo = level303.stageNo;

				noOfEnemies = level303.totalEnemies;
				unseen = level303.totalSeen;
				loot = level303.totalLoots;
				moves = level303.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(20);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level304" && !alreadyLoaded)
			{
				stageNo = level304.stageNo;

				noOfEnemies = level304.totalEnemies;
				unseen = level304.totalSeen;
				loot = level304.totalLoots;
				moves = level304.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(21);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName == "Level305" && !alreadyLoaded)
			{
				stageNo = level305.stageNo;

				noOfEnemies = level305.totalEnemies;
				unseen = level305.totalSeen;
				loot = level305.totalLoots;
				moves = level305.totalMoves;
				
				inGame = true;
				levelText = gameInfoText.GetChild(22);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName == "Level306" && !alreadyLoaded)
			{
				stageNo = level306.stageNo;

				noOfEnemies = level306.totalEnemies;
				unseen = level306.totalSeen;
				loot = level306.totalLoots;
				moves = level306.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(23);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName == "Level307" && !alreadyLoaded)
			{
				stageNo = level307.stageNo;

				noOfEnemies = level307.totalEnemies;
				unseen = level307.totalSeen;
				loot = level307.totalLoots;
				moves = level307.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(24);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName == "Level308" && !alreadyLoaded)
			{
				stageNo = level308.stageNo;

				noOfEnemies = level308.totalEnemies;
				unseen = level308.totalSeen;
				loot = level308.totalLoots;
				moves = level308.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(25);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName == "Level309" && !alreadyLoaded)
			{
				stageNo = level309.stageNo;

				noOfEnemies = level309.totalEnemies;
				unseen = level309.totalSeen;
				loot = level309.totalLoots;
				moves = level309.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(26);
				saved = false;
				alreadyLoaded = true;
			}
			// Stage four starts at child 27.
			if(Application.loadedLevelName == "Level401" && !alreadyLoaded)
			{
				stageNo = level401.stageNo;

				noOfEnemies = level401.totalEnemies;
				unseen = level401.totalSeen;
				loot = level401.totalLoots;
				moves = level401.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(27);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level402" && !alreadyLoaded)
			{
				stageNo = level402.stageNo;

				noOfEnemies = level402.totalEnemies;
				unseen = level402.totalSeen;
				loot = level402.totalLoots;
				moves = level402.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(28);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level403" && !alreadyLoaded)
			{
				stageNo = level403.stageNo;

				noOfEnemies = level403.totalEnemies;
				unseen = level403.totalSeen;
				loot = level403.totalLoots;
				moves = level403.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(29);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level404" && !alreadyLoaded)
			{
				stageNo = level404.stageNo;

				noOfEnemies = level404.totalEnemies;
				unseen = level404.totalSeen;
				loot = level404.totalLoots;
				moves = level404.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(30);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level405" && !alreadyLoaded)
			{
				stageNo = level405.stageNo;

				noOfEnemies = level405.totalEnemies;
				unseen = level405.totalSeen;
				loot = level405.totalLoots;
				moves = level405.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(31);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level406" && !alreadyLoaded)
			{
				stageNo = level406.stageNo;

				noOfEnemies = level406.totalEnemies;
				unseen = level406.totalSeen;
				loot = level406.totalLoots;
				moves = level406.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(32);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level407" && !alreadyLoaded)
			{
				stageNo = level407.stageNo;

				noOfEnemies = level407.totalEnemies;
				unseen = level407.totalSeen;
				loot = level407.totalLoots;
				moves = level407.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(33);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level408" && !alreadyLoaded)
			{
				stageNo = level408.stageNo;

				noOfEnemies = level408.totalEnemies;
				unseen = level408.totalSeen;
				loot = level408.totalLoots;
				moves = level408.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(34);
				saved = false;
				alreadyLoaded = true;
			}
			if(Application.loadedLevelName == "Level409" && !alreadyLoaded)
			{
				stageNo = level409.stageNo;

				noOfEnemies = level409.totalEnemies;
				unseen = level409.totalSeen;
				loot = level409.totalLoots;
				moves = level409.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(35);
				saved = false;
				alreadyLoaded = true;
			}

			// Stage five starts at child 36 and ends at 44 for Level509.
			if (Application.loadedLevelName=="Level501" && !alreadyLoaded)
			{
				stageNo = level501.stageNo;

				noOfEnemies = level501.totalEnemies;
				unseen = level501.totalSeen;
				loot = level501.totalLoots;
				moves = level501.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(36);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level502" && !alreadyLoaded)
			{
				stageNo = level502.stageNo;

				noOfEnemies = level502.totalEnemies;
				unseen = level502.totalSeen;
				loot = level502.totalLoots;
				moves = level502.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(37);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level503" && !alreadyLoaded)
			{
				stageNo = level503.stageNo;

				noOfEnemies = level503.totalEnemies;
				unseen = level503.totalSeen;
				loot = level503.totalLoots;
				moves = level503.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(38);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level504" && !alreadyLoaded)
			{
				stageNo = level504.stageNo;

				noOfEnemies = level504.totalEnemies;
				unseen = level504.totalSeen;
				loot = level504.totalLoots;
				moves = level504.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(39);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level505" && !alreadyLoaded)
			{
				stageNo = level505.stageNo;

				noOfEnemies = level505.totalEnemies;
				unseen = level505.totalSeen;
				loot = level505.totalLoots;
				moves = level505.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(40);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level506" && !alreadyLoaded)
			{
				stageNo = level506.stageNo;

				noOfEnemies = level506.totalEnemies;
				unseen = level506.totalSeen;
				loot = level506.totalLoots;
				moves = level506.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(41);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level507" && !alreadyLoaded)
			{
				stageNo = level507.stageNo;

				noOfEnemies = level507.totalEnemies;
				unseen = level507.totalSeen;
				loot = level507.totalLoots;
				moves = level507.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(42);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level508" && !alreadyLoaded)
			{
				stageNo = level508.stageNo;

				noOfEnemies = level508.totalEnemies;
				unseen = level508.totalSeen;
				loot = level508.totalLoots;
				moves = level508.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(43);
				saved = false;
				alreadyLoaded = true;
			}
			if (Application.loadedLevelName=="Level509" && !alreadyLoaded)
			{
				stageNo = level509.stageNo;

				noOfEnemies = level509.totalEnemies;
				unseen = level509.totalSeen;
				loot = level509.totalLoots;
				moves = level509.totalMoves;

				inGame = true;
				levelText = gameInfoText.GetChild(44);
				saved = false;
				alreadyLoaded = true;
			}

			// Clamped so the checks below only see 0 or more.
			if(unseen < 0)
			{
				unseen = 0;
			}
			
			// Runs every frame while unseen is 0, and each pass schedules callGameOver one second
			// later. ControllerScript.controlOn is cleared at once.
			if(unseen==0) 
			{
				ControllerScript.controlOn = false;
				Invoke("callGameOver", 1f);
			}

			// Clamped to 0 like unseen; loot plays no part in game over here.
			if(loot<0)
			{
				loot = 0;
			}

			// moves itself stays negative so the game-over check below still sees it; only the
			// displayed value is clamped. For example, moves -1 shows "0" and sets gameOver.
			if(moves<0)
			{
				movelabel = 0;
			}
			else
			{
				movelabel = moves;
			}

			if(moves<0)
				gameOver = true;

			// Written every frame, so the label follows changes to moves made elsewhere.
			transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = movelabel.ToString();

			// Color.Lerp clamps its factor to 0..1. With duration 0.5, the alpha reaches
			// visibleText's 0.5 s after accumTime was reset. Before a win both ends have alpha 0,
			// so the text stays hidden.
			rateText.GetComponent<TextMesh>().color = Color.Lerp(transparentText, visibleText, accumTime/duration);
			// Raised every frame so the chosen level text draws at the same order as the game-over
			// lines.
			levelText.renderer.sortingOrder = 11;
			levelText.GetComponent<TextMesh>().color = Color.Lerp(transparentText, visibleText, accumTime/duration);	
			
			if(isSoundOn)
			{
				AudioListener.volume = 1;
			}
			 else
			{
				AudioListener.volume = 0;
			}
			
			// While gameOver holds, each frame shows the game-over sprite, cuts control, dims
			// every line and lights the lines whose cause applies. It also schedules restart 2.5 s
			// later; restart clears gameOver and cancels pending calls.
			if(gameOver)
			{
				transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
				ControllerScript.controlOn = false;
				foreach(Transform child in transform.GetChild(1))
				{
					child.renderer.sortingOrder = 11;
					child.GetComponent<TextMesh>().color = goSlightlyVisibleText;
				}
				// Child 0 of the game-over group marks unseen reaching 0.
				if(unseen==0)
				{
					transform.GetChild(1).GetChild(0).GetComponent<TextMesh>().color = goVisibleText;
				}
				// Child 1 marks moves falling below 0.
				if(moves<0)
				{
					transform.GetChild(1).GetChild(1).GetComponent<TextMesh>().color = goVisibleText;
				}
				// Child 2 marks ControllerScript.dead.
				if(ControllerScript.dead)
				{
					transform.GetChild(1).GetChild(2).GetComponent<TextMesh>().color = goVisibleText; 
				}
				Invoke("restart", 2.5f);
			}
			
			// While saved is true, this plays the end animation and schedules showLevelText on
			// every frame; showLevelText relies on its own flags to act only once.
			if(saved)
			{
				transform.GetChild(2).GetComponent<Animator>().SetBool("goPlayEnd", true);
				Invoke("showLevelText", 1.5f);
			}
			
			// After all enemies are gone and the game is still running, control is off while
			// AssassinController.playerOnEndTile is true and on otherwise.
			if(noOfEnemies==0 && !gameOver && unseen > 0)
			{
				if(AssassinController.playerOnEndTile)
				{
					ControllerScript.controlOn = false;
				}
				else
				{
					ControllerScript.controlOn = true;
				}
			}
		}
		
		// Checked even while a scene loads, outside the guard above.
		if(inGame)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// restart runs first because its CancelInvoke would otherwise drop the
				// goBackToMainMenu call scheduled on the next line.
				restart();
				Invoke("goBackToMainMenu", 0.8f);
			}
		}
	}

	/// <summary>
	/// Target of the delayed Invoke in Update after unseen reaches 0.
	/// </summary>
	void callGameOver()
	{
		gameOver = true;
	}
	
	/// <summary>
	/// Clearing inGame stops the Escape handler until a level block sets it again.
	/// </summary>
	void goBackToMainMenu()
	{
		inGame = false;
		Application.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Shows the three end buttons and their colliders, starts the level-name fade once, and
	/// records the level as saved. The scene name selects which tempStageStatus flag is set,
	/// lvlOneSaved to lvlNineSaved by level number, and which stage save method is called, save100
	/// to save500. alreadyPlayerDataSaved stops repeat saves from the calls Update keeps
	/// scheduling.
	/// </summary>
	void showLevelText()
	{
		retry.GetComponent<SpriteRenderer>().enabled = true;
		retry.GetComponent<CircleCollider2D>().enabled = true;

		next.GetComponent<SpriteRenderer>().enabled = true;
		next.GetComponent<CircleCollider2D>().enabled = true;

		rate.GetComponent<SpriteRenderer>().enabled = true;
		rate.GetComponent<CircleCollider2D>().enabled = true;

		// Resets accumTime only on the first call, so later calls don't restart the fade from
		// transparent.
		if(!resetColorLerpTime)
		{
			accumTime = 0;
			resetColorLerpTime = true;
		}
		// Raising the alpha here is what makes the lerps in Update fade the level text in.
		visibleText.a = 1;


		
		// Map1 is level 1 of stage one, so it sets lvlOneSaved and uses save100.
		if (Application.loadedLevelName=="Map1" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlOneSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level102" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlTwoSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level103" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlThreeSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level104" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFourSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level105" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFiveSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level106" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSixSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level107" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSevenSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level108" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlEightSaved = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level109" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlNineSaved = true;
			// Level 9 also raises the stage's finished flag, which FixedUpdate acts on in its next
			// step.
			isOneFinished = true;
			PlayerDataScript.pds.save100();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level201" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlOneSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level202" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlTwoSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level203" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlThreeSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level204" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFourSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level205" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFiveSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level206" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSixSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level207" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSevenSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level208" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlEightSaved = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level209" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlNineSaved = true;
			// Same for stage two; FixedUpdate then creates the stage-three save file.
			isTwoFinished = true;
			PlayerDataScript.pds.save200();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level301" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlOneSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level302" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlTwoSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level303" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlThreeSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level304" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFourSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level305" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFiveSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level306" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSixSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level307" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSevenSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level308" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlEightSaved = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level309" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlNineSaved = true;
			// Same for stage three; FixedUpdate then creates the stage-four save file.
			isThreeFinished = true;
			PlayerDataScript.pds.save300();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level401" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlOneSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level402" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlTwoSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level403" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlThreeSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level404" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFourSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level405" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFiveSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level406" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSixSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level407" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSevenSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level408" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlEightSaved = true;
			PlayerDataScript.pds.save400();
			alreadyPlayerDataSaved = true;
		}

		if (Application.loadedLevelName=="Level409" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlNineSaved = true;
			// For stage four, FixedUpdate only sets the unlock flag and calls save400.
			isFourFinished = true;
			alreadyPlayerDataSaved = true;
			PlayerDataScript.pds.save400();
		}

		if (Application.loadedLevelName=="Level501" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlOneSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level502" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlTwoSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level503" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlThreeSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level504" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFourSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level505" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlFiveSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level506" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSixSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level507" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlSevenSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level508" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlEightSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
		
		if (Application.loadedLevelName=="Level509" && !alreadyPlayerDataSaved)
		{	PlayerDataScript.pds.tempStageStatus.lvlNineSaved = true;
			PlayerDataScript.pds.save500();
			alreadyPlayerDataSaved = true;
		}
	}

	/// <summary>
	/// Shows the pause panel (child 6) at once, then waits 0.3 s of scaled time. Time is frozen
	/// only if the panel is still active after the wait, so hiding it within that window leaves the
	/// game running. Nothing here sets Time.timeScale back.
	/// </summary>
	public IEnumerator pause()
	{
		transform.GetChild(6).gameObject.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		if(transform.GetChild(6).gameObject.activeInHierarchy)
		{
			Time.timeScale = 0;
		}
	}
	
	/// <summary>
	/// Because this object persists across scene loads, its overlay is reset by hand: buttons are
	/// hidden, the fade is reset, the game-over lines are sent back behind and made transparent,
	/// and the end animation is stopped. It then reloads the scene whose name matches. Finally it
	/// clears the per-scene flags, so Update reads the level totals again and a later win can save
	/// again.
	/// </summary>
	public void restart()
	{
		retry.GetComponent<SpriteRenderer>().enabled = false;
		retry.GetComponent<CircleCollider2D>().enabled = false;
		
		next.GetComponent<SpriteRenderer>().enabled = false;
		next.GetComponent<CircleCollider2D>().enabled = false;

		rate.GetComponent<SpriteRenderer>().enabled = false;
		rate.GetComponent<CircleCollider2D>().enabled = false;

		resetColorLerpTime = false;
		// Hides the level text again for the reloaded level.
		visibleText.a = 0;
		foreach (Transform child in transform.GetChild(1))
		{
			child.renderer.sortingOrder = -2;
			child.GetComponent<TextMesh>().color = goTransparentText;
		}
		
		MusicScript.soundOn = true;
		transform.GetChild(2).GetComponent<Animator>().SetBool("goPlayEnd", false);
		// At most one name can match, so at most one reload is requested; a scene not listed here
		// is not reloaded.
		if (Application.loadedLevelName=="Map1"){Application.LoadLevel("Map1");}
		if (Application.loadedLevelName=="Level102"){Application.LoadLevel("Level102");}
		if (Application.loadedLevelName=="Level103"){Application.LoadLevel("Level103");}
		if (Application.loadedLevelName=="Level104"){Application.LoadLevel("Level104");}
		if (Application.loadedLevelName=="Level105"){Application.LoadLevel("Level105");}
		if (Application.loadedLevelName=="Level106"){Application.LoadLevel("Level106");}
		if (Application.loadedLevelName=="Level107"){Application.LoadLevel("Level107");}
		if (Application.loadedLevelName=="Level108"){Application.LoadLevel("Level108");}
		if (Application.loadedLevelName=="Level109"){Application.LoadLevel("Level109");}
		if (Application.loadedLevelName=="Level201"){Application.LoadLevel("Level201");}
		if (Application.loadedLevelName=="Level202"){Application.LoadLevel("Level202");}
		if (Application.loadedLevelName=="Level203"){Application.LoadLevel("Level203");}
		if (Application.loadedLevelName=="Level204"){Application.LoadLevel("Level204");}
		if (Application.loadedLevelName=="Level205"){Application.LoadLevel("Level205");}
		if (Application.loadedLevelName=="Level206"){Application.LoadLevel("Level206");}
		if (Application.loadedLevelName=="Level207"){Application.LoadLevel("Level207");}
		if (Application.loadedLevelName=="Level208"){Application.LoadLevel("Level208");}
		if (Application.loadedLevelName=="Level209"){Application.LoadLevel("Level209");}
		if (Application.loadedLevelName=="Level301"){Application.LoadLevel("Level301");}
		if (Application.loadedLevelName=="Level302"){Application.LoadLevel("Level302");}
		if (Application.loadedLevelName=="Level303"){Application.LoadLevel("Level303");}
		if (Application.loadedLevelName=="Level304"){Application.LoadLevel("Level304");}
		if (Application.loadedLevelName=="Level305"){Application.LoadLevel("Level305");}
		if (Application.loadedLevelName=="Level306"){Application.LoadLevel("Level306");}
		if (Application.loadedLevelName=="Level307"){Application.LoadLevel("Level307");}
		if (Application.loadedLevelName=="Level308"){Application.LoadLevel("Level308");}
		if (Application.loadedLevelName=="Level309"){Application.LoadLevel("Level309");}
		if (Application.loadedLevelName=="Level401"){Application.LoadLevel("Level401");}
		if (Application.loadedLevelName=="Level402"){Application.LoadLevel("Level402");}
		if (Application.loadedLevelName=="Level403"){Application.LoadLevel("Level403");}
		if (Application.loadedLevelName=="Level404"){Application.LoadLevel("Level404");}
		if (Application.loadedLevelName=="Level405"){Application.LoadLevel("Level405");}
		if (Application.loadedLevelName=="Level406"){Application.LoadLevel("Level406");}
		if (Application.loadedLevelName=="Level407"){Application.LoadLevel("Level407");}
		if (Application.loadedLevelName=="Level408"){Application.LoadLevel("Level408");}
		if (Application.loadedLevelName=="Level409"){Application.LoadLevel("Level409");}
		if (Application.loadedLevelName=="Level501"){Application.LoadLevel("Level501");}
		if (Application.loadedLevelName=="Level502"){Application.LoadLevel("Level502");}
		if (Application.loadedLevelName=="Level503"){Application.LoadLevel("Level503");}
		if (Application.loadedLevelName=="Level504"){Application.LoadLevel("Level504");}
		if (Application.loadedLevelName=="Level505"){Application.LoadLevel("Level505");}
		if (Application.loadedLevelName=="Level506"){Application.LoadLevel("Level506");}
		if (Application.loadedLevelName=="Level507"){Application.LoadLevel("Level507");}
		if (Application.loadedLevelName=="Level508"){Application.LoadLevel("Level508");}
		if (Application.loadedLevelName=="Level509"){Application.LoadLevel("Level509");}
		
		// These lines still run within this call after the reload request.
		alreadyLoaded = false;
		alreadyPlayerDataSaved = false;
		
		// Clearing gameOver stops Update from re-showing the overlay and re-scheduling restart on
		// the next frame.
		gameOver = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
		// Cancels every pending Invoke on this script, including the repeated callGameOver,
		// restart and showLevelText calls scheduled by Update.
		CancelInvoke();
	}
	
	/// <summary>
	/// Resets the same buttons, fade, animation and flags as restart, but loads no scene. Instead
	/// of touching the game-over lines, it fades every level-name text to transparent, leaving the
	/// scene change to the caller.
	/// </summary>
	public void cleanForNext()
	{
		retry.GetComponent<SpriteRenderer>().enabled = false;
		retry.GetComponent<CircleCollider2D>().enabled = false;
		
		next.GetComponent<SpriteRenderer>().enabled = false;
		next.GetComponent<CircleCollider2D>().enabled = false;

		rate.GetComponent<SpriteRenderer>().enabled = false;
		rate.GetComponent<CircleCollider2D>().enabled = false;

		resetColorLerpTime = false;
		visibleText.a = 0;

		// Iterating a Transform visits its direct children, here the level-name texts.
		foreach(Transform child in gameInfoText)
		{
			child.gameObject.GetComponent<TextMesh>().color = transparentText;
		}
		
		// Stops the end animation so it doesn't replay when the next level starts.
		transform.GetChild(2).GetComponent<Animator>().SetBool("goPlayEnd", false);

		MusicScript.soundOn = true;

		alreadyLoaded = false;
		alreadyPlayerDataSaved = false;
		
		gameOver = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
		CancelInvoke();
	}
}
