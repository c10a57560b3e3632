// The game's scenes, built in code from the scripts of src/ as the Unity scenes would hold them,
// with blank placeholder sprites, clips and animators. README.md lists what each level holds.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Game.start hands every scene load to build, so each scene exists only as the objects made here.
/// Scripts are added as components and their public fields are filled directly. Children are made
/// in the order the scripts read them by index, so moving a make call can change which object a
/// script gets.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Nodes are 0.64 apart: the assassin steps over one 0.32 road tile onto the node beyond it.
	/// </summary>
	public static Vector3 node(float i, float j)
	{
		// Node (i, j) sits at x = -4 + 0.64i and y = -1.5 + 0.64j. For example, node(0,0) is (-4,
		// -1.5) and node(4,0) is (-1.44, -1.5). A half node such as node(0.5,0) gives (-3.68,
		// -1.5), the road tile between two nodes.
		return new Vector3(-4f + 0.64f * i, -1.5f + 0.64f * j, 0f);
	}

	public static void build(string name)
	{
		// Only the exact name MainMenu builds the menu. Every other name, including one that no
		// level uses, gets the shared level layout.
		if(name == "MainMenu")
		{
			buildMainMenu();
		}
		else
		{
			buildLevel(name);
		}
	}

	static GameObject make(string name, Vector3 position, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root of the scene.
		if(parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.position = position;
		return go;
	}

	static SpriteRenderer sprite(GameObject go, string spriteName, float width, float height)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		// Each call makes its own Sprite, so no two renderers share one.
		renderer.sprite = new Sprite(spriteName, width, height);
		return renderer;
	}

	static TextMesh text(GameObject go, string words)
	{
		// Game.look finds text through go.renderer and then reads the TextMesh, so text made
		// without this MeshRenderer would never be listed.
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = words;
		// White has alpha 1, so the text counts as seen. Callers that later set Color.clear, such
		// as the level titles and the rate text, hide it from look.
		mesh.color = Color.white;
		return mesh;
	}

	static BoxCollider2D box(GameObject go, float width, float height, int layer)
	{
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(width, height);
		// The layer is set on the whole GameObject, so the last collider helper called on an
		// object decides its layer.
		go.layer = layer;
		return collider;
	}

	static CircleCollider2D circle(GameObject go, float radius, int layer)
	{
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		go.layer = layer;
		return collider;
	}

	static Animator animator(GameObject go, string state)
	{
		Animator anim = go.AddComponent<Animator>();
		// The state name is set directly as the animator's starting state.
		anim.currentState = state;
		return anim;
	}

	static GameObject button(string name, Vector3 position, GameObject parent, float size, int layer)
	{
		GameObject go = make(name, position, parent);
		// The whole name is lowercased, so MenuLeft gets the sprite menuleftButton. roundButton
		// lowercases only the first letter.
		sprite(go, name.ToLower() + "Button", size, size);
		box(go, size, size, layer);
		return go;
	}

	public static string levelName(int stage, int level)
	{
		// levelName(1,1) is Map1, levelName(1,2) is Level102, and levelName(3,5) is Level305. The
		// single "0" fits only the levels 1 to 9 that callers pass.
		return (stage == 1 && level == 1) ? "Map1" : "Level" + stage + "0" + level;
	}

	// ---------------------------------------------------------------- MainMenu

	static void buildMainMenu()
	{
		// Levels never build these objects. They exist in a level only because a MainMenu load
		// made them first, and Game.start always opens on MainMenu.
		buildKeptObjects();

		GameObject cam = make("Main Camera", new Vector3(0f, 0f, -10f), null);
		// The tag lets Camera.main find this camera. Game.tap, find and inView all project through
		// Camera.main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		MenuController menu = cam.AddComponent<MenuController>();
		menu.duration = 0.5f;
		// Page controls are children of the camera, as MenuController expects.
		button("MenuUp", new Vector3(0f, 4f, 0f), cam, 1f, 0);
		menu.MenuLeft = button("MenuLeft", new Vector3(-7f, 0f, 0f), cam, 1f, 0);
		menu.MenuRight = button("MenuRight", new Vector3(7f, 0f, 0f), cam, 1f, 0);

		GameObject background = make("Background", new Vector3(0f, -4.7f, 0f), null);
		// Sorting order -10 keeps the background out of Game.look, which skips anything sorted
		// below zero.
		sprite(background, "stageBackground", 20f, 10f).sortingOrder = -10;
		menu.bgSize = background;
		// The title, the credits and the exit dialog travel with the background to the page's x.

		text(make("GameTitle", new Vector3(0f, 3.6f, 0f), background), "Stealth");
		menu.ply = button("Play", new Vector3(0f, 2.2f, 0f), background, 1f, 0).transform;
		// The Play collider is widened to 2 by 1 while its sprite stays 1 by 1, so taps just
		// beside it still land.
		menu.ply.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
		menu.rat = roundButton("Rate", new Vector3(-3f, 1f, 0f), background).transform;
		menu.snd = roundButton("Sounds", new Vector3(0f, 1f, 0f), background).transform;
		menu.cred = roundButton("Credits", new Vector3(3f, 1f, 0f), background).transform;
		// soundOn reuses the Sounds button's own sprite, and soundOff is a separate sprite named
		// soundsOffButton.
		menu.soundOn = menu.snd.GetComponent<SpriteRenderer>().sprite;
		menu.soundOff = new Sprite("soundsOffButton", 1f, 1f);

		menu.transparent = Color.clear;
		menu.visible = Color.white;
		menu.transparentExit = Color.clear;
		menu.visibleExit = new Color(1f, 1f, 1f, 0f);
		menu.transparentGameTextExit = Color.clear;
		menu.visibleGameTextExit = new Color(1f, 1f, 1f, 0f);
		menu.transparentGameExit = Color.clear;
		menu.visibleGameExit = new Color(1f, 1f, 1f, 0f);

		GameObject creditsBg = make("CreditsBg", Vector3.zero, background);
		animator(creditsBg, "creditsIdle");
		// The panel's renderer starts disabled, so look shows no credits panel until something
		// enables it.
		sprite(make("CreditsPanel", Vector3.zero, creditsBg), "creditsPanel", 8f, 6f).enabled = false;
		menu.creditsBg = creditsBg.transform;
		GameObject creditText = make("CreditText", Vector3.zero, background);
		animator(creditText, "creditTextIdle");
		// Behind everything until showCreditText raises it.
		text(make("CreditLine", new Vector3(0f, 1f, 0f), creditText), "Made by the developers");
		// GetChild(0) is CreditLine, the only child made under creditText.
		creditText.transform.GetChild(0).renderer.sortingOrder = -1;
		menu.creditText = creditText.transform;
		menu.creditExit = roundButton("ExitCredits", new Vector3(6f, 4f, 0f), background).transform;
		// With its collider disabled, the credits exit button loses the collider point in
		// Game.find's score until the collider is enabled.
		menu.creditExit.GetComponent<CircleCollider2D>().enabled = false;

		GameObject exitBg = make("ExitDialog", Vector3.zero, background);
		sprite(exitBg, "exitDialog", 6f, 4f).enabled = false;
		animator(exitBg, "exitIdle");
		menu.exitGameBg = exitBg;
		GameObject exitText = make("ExitText", Vector3.zero, background);
		text(make("ExitQuestion", new Vector3(0f, 2.8f, 0f), exitText), "Leave the game?");
		menu.yesButton = roundButton("Yes", new Vector3(-1.5f, 1.8f, 0f), exitText).transform;
		menu.noButton = roundButton("No", new Vector3(1.5f, 1.8f, 0f), exitText).transform;
		menu.yesButton.GetComponent<CircleCollider2D>().enabled = false;
		menu.noButton.GetComponent<CircleCollider2D>().enabled = false;
		menu.exitText = exitText.transform;

		GameObject theme = make("Theme", Vector3.zero, null);
		// The theme's AudioSource starts disabled.
		theme.AddComponent<AudioSource>().enabled = false;
		menu.theme = theme;

		// Created before the pages, so it picks the enabled page before their Updates run.
		GameObject pages = make("StagePages", Vector3.zero, null);
		pages.AddComponent<ParentStageScreenScript>();
		// Five pages are built, one per stage, 20 units apart on x: 0, 20, 40, 60 and 80.
		for(int stage = 1; stage <= 5; stage++)
		{
			buildStagePage(pages, stage);
		}

		// At x 84.5, the Lock button sits 4.5 right of the centre of the stage five page.
		GameObject lockButton = button("Lock", new Vector3(84.5f, -4.7f, 0f), null, 1f, 0);
		menu.lck = lockButton.transform;
		menu.lockButton = lockButton;
	}

	static GameObject roundButton(string name, Vector3 position, GameObject parent)
	{
		GameObject go = make(name, position, parent);
		// ExitCredits becomes exitCreditsButton because only the first character is lowercased.
		sprite(go, char.ToLower(name[0]) + name.Substring(1) + "Button", 1f, 1f);
		circle(go, 0.5f, 0);
		return go;
	}

	static readonly string[] buttonNames = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

	static void buildStagePage(GameObject pages, int stage)
	{
		// Stage 3 gives the centre (40, -4.7).
		Vector3 centre = new Vector3(20f * (stage - 1), -4.7f, 0f);
		GameObject page = make("Stage" + stage, centre, pages);
		StageScreenScript screen = page.AddComponent<StageScreenScript>();
		// There are nine open sprites per stage, named by stage and button number. Stage 2, index
		// 4 gives level25Open.
		screen.levelStatus = new Sprite[9];
		screen.coinStatus = new Sprite[] { new Sprite("coinEmpty", 0.3f, 0.3f), new Sprite("coinEarned", 0.3f, 0.3f) };
		GameObject levels = make("Levels", centre, page);
		GameObject coins = make("Coins", centre, page);
		for(int i = 0; i < 9; i++)
		{
			screen.levelStatus[i] = new Sprite("level" + stage + (i + 1) + "Open", 1f, 1f);
			// i % 3 picks the column at x -2, 0 or 2, and i / 3 picks the row at y -1, -2.5 or -4.
			// For example, i = 5 lands at centre + (2, -2.5), and its coin sits a further (0.6,
			// -0.5) away.
			Vector3 place = centre + new Vector3(-2f + 2f * (i % 3), -1f - 1.5f * (i / 3), 0f);
			GameObject level = make(buttonNames[i], place, levels);
			sprite(level, "levelLocked", 1f, 1f);
			// Every level button starts with the levelLocked sprite and a disabled collider.
			box(level, 1f, 1f, 0).enabled = false;
			sprite(make("Coin" + (i + 1), place + new Vector3(0.6f, -0.5f, 0f), coins), "coinEmpty", 0.3f, 0.3f);
		}
	}

	/// <summary>
	/// PlayerDataScript, MusicScript, MissionScript and MissionOptionsScript: kept across scene
	/// loads by their own Awake. A MainMenu loaded again brings copies that destroy themselves.
	/// </summary>
	static void buildKeptObjects()
	{
		make("PlayerData", Vector3.zero, null).AddComponent<PlayerDataScript>();

		GameObject musicObject = make("Music", Vector3.zero, null);
		MusicScript music = musicObject.AddComponent<MusicScript>();
		// Reflection fills every public instance field of MusicScript by type. Each AudioClip
		// field gets a clip named after the field, and each GameObject field gets a child track
		// with a disabled AudioSource. Fields of other types are left alone, and a new field of
		// either type is filled with no change here.
		foreach(FieldInfo field in typeof(MusicScript).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if(field.FieldType == typeof(AudioClip))
			{
				// Game.frame prints clip.name, so played sounds appear under the MusicScript field
				// names.
				field.SetValue(music, new AudioClip(field.Name));
			}
			if(field.FieldType == typeof(GameObject))
			{
				GameObject track = make(field.Name + "Track", Vector3.zero, musicObject);
				track.AddComponent<AudioSource>().enabled = false;
				field.SetValue(music, track);
			}
		}

		GameObject missionObject = make("Mission", Vector3.zero, null);
		MissionScript mission = missionObject.AddComponent<MissionScript>();
		// Children in the order MissionScript reads them.
		GameObject counter = make("MovesCounter", new Vector3(-6.2f, 4.4f, 0f), missionObject);
		// The move count text sits at the same point as its parent and starts at "0".
		text(make("Moves", new Vector3(-6.2f, 4.4f, 0f), counter), "0");
		GameObject gameOver = make("GameOver", new Vector3(0f, 0.5f, 0f), missionObject);
		// The GameOver panel's sprite starts disabled, while its three message texts are made
		// white like any other text.
		sprite(gameOver, "gameOverPanel", 6f, 4f).enabled = false;
		text(make("Unseen", new Vector3(0f, 1.2f, 0f), gameOver), "You were seen");
		text(make("OutOfMoves", new Vector3(0f, 0.5f, 0f), gameOver), "Out of moves");
		text(make("Caught", new Vector3(0f, -0.2f, 0f), gameOver), "You were caught");
		animator(make("EndAnimation", new Vector3(0f, 0f, 0f), missionObject), "endIdle");
		mission.retry = endButton("Retry", -1.2f, missionObject);
		mission.next = endButton("Next", 0f, missionObject);
		mission.rate = endButton("Rate", 1.2f, missionObject);
		GameObject pausePanel = make("PausePanel", Vector3.zero, missionObject);
		sprite(pausePanel, "pausePanel", 6f, 4f);
		pausePanel.AddComponent<UnpauseScript>();
		GameObject unpause = make("Unpause", new Vector3(0f, -1f, 0f), pausePanel);
		text(unpause, "Resume");
		// Unpause is put on layer 11, apart from the buttons on layers 0, 9 and 13.
		box(unpause, 2f, 1f, 11);
		GameObject titles = make("LevelTitles", new Vector3(0f, 2.6f, 0f), missionObject);
		for(int stage = 1; stage <= 5; stage++)
		{
			for(int level = 1; level <= 9; level++)
			{
				string name = levelName(stage, level);
				// Forty-five titles are made, one per stage and level, each named by levelName
				// plus Title. For example, Level305Title reads "Level 3-5". Each starts
				// Color.clear, so look shows none of them.
				text(make(name + "Title", new Vector3(0f, 2.6f, 0f), titles), "Level " + stage + "-" + level).color = Color.clear;
			}
		}
		// gameInfoText is the parent of all the titles, in stage then level order.
		mission.gameInfoText = titles.transform;
		mission.moveText = make("MovesLabel", new Vector3(-7.2f, 4.4f, 0f), missionObject);
		text(mission.moveText, "Moves");
		mission.rateText = make("RateText", new Vector3(0f, 2f, 0f), missionObject);
		text(mission.rateText, "Rate this game").color = Color.clear;
		mission.visibleText = Color.white;
		mission.goVisibleText = Color.red;
		mission.goSlightlyVisibleText = new Color(1f, 0f, 0f, 0.3f);
		mission.goTransparentText = Color.clear;

		make("MissionOptions", Vector3.zero, null).AddComponent<MissionOptionsScript>();
	}

	static GameObject endButton(string name, float x, GameObject parent)
	{
		// The three end buttons share y 3.6 at x -1.2, 0 and 1.2, each with its sprite and
		// collider disabled.
		GameObject go = make(name, new Vector3(x, 3.6f, 0f), parent);
		sprite(go, name.ToLower() + "Button", 0.8f, 0.8f).enabled = false;
		circle(go, 0.4f, 0).enabled = false;
		return go;
	}

	// ---------------------------------------------------------------- Levels

	/// <summary>
	/// One layout serves every level. The assassin's road runs along row 0 from the start (0,0)
	/// to the end (4,0); teleport tiles stand at (0,-1) and (3,-1); branches lead to the guards
	/// beside the road. Map1 holds only the regular guard; every other level holds them all.
	/// </summary>
	static void buildLevel(string name)
	{
		GameObject cam = make("Main Camera", new Vector3(0f, 0f, -10f), null);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject road = make("Road", Vector3.zero, null);
		// Each row is one edge given as two nodes, (i1, j1) and (i2, j2), in node units.
		int[,] edges = {
			{0,0, 1,0}, {1,0, 2,0}, {2,0, 3,0}, {3,0, 4,0},     // the road from start to end
			{0,0, 0,-1}, {3,0, 3,-1},                           // to the teleport tiles
			{1,0, 1,1}, {1,1, 1,2},                             // to the regular guard
			{2,0, 2,1},                                         // in front of the long-sighted guard
			{3,0, 3,1}, {3,1, 3,2},                             // to the catcher
			{1,0, 1,-1}, {1,-1, 1,-2},                          // to the short-sighted guard
			{0,0, 0,1},                                         // under the catcher beside the start
			{6,4, 7,4}, {7,4, 8,4},                             // the patroller's beat
			{9,4, 10,4},                                        // the turner's beat
			{10,5, 11,5}, {10,6, 11,6}, {10,5, 10,6}, {11,5, 11,6}, // the clown's square
		};
		HashSet<Vector2> laid = new HashSet<Vector2>();
		for(int e = 0; e < edges.GetLength(0); e++)
		{
			// Both ends and the midpoint of each edge get a tile. The edge {1,0, 1,1} lays (1,0),
			// (1,1) and (1,0.5), which sits at y -1.18. Node (1,0) ends four edges but is laid
			// once, because roadTile skips repeats.
			roadTile(road, edges[e, 0], edges[e, 1], laid);
			roadTile(road, edges[e, 2], edges[e, 3], laid);
			roadTile(road, (edges[e, 0] + edges[e, 2]) / 2f, (edges[e, 1] + edges[e, 3]) / 2f, laid);
		}

		GameObject startTile = make("Start", node(0, 0), null);
		sprite(startTile, "startTile", 0.32f, 0.32f);
		GameObject endTile = make("End", node(4, 0), null);
		sprite(endTile, "endTile", 0.32f, 0.32f);
		GameObject teleportA = make("TeleportA", node(0, -1), null);
		sprite(teleportA, "teleportTile", 0.32f, 0.32f);
		GameObject teleportB = make("TeleportB", node(3, -1), null);
		sprite(teleportB, "teleportTile", 0.32f, 0.32f);

		// The assassin starts on the start node. Its circle is on layer 12, like the decoy's.
		GameObject assassin = make("Assassin", node(0, 0), null);
		assassin.tag = "Assassin";
		sprite(assassin, "assassinDown", 0.32f, 0.32f);
		circle(assassin, 0.15f, 12);
		AssassinController assassinController = assassin.AddComponent<AssassinController>();
		assassinController.endTile = endTile.transform;
		// The array order pairs TeleportA with TeleportB, as tile 0 and tile 1.
		assassinController.teleportTiles = new Transform[] { teleportA.transform, teleportB.transform };

		GameObject controllerObject = make("Controller", node(0, 0), null);
		ControllerScript controller = controllerObject.AddComponent<ControllerScript>();
		controller.assassin = assassin;
		controller.startTile = startTile.transform;
		controller.road = road.transform;
		controller.duration = 0.3f;
		controller.spriteUp = new Sprite("assassinUp", 0.32f, 0.32f);
		controller.spriteDown = new Sprite("assassinDown", 0.32f, 0.32f);
		controller.spriteLeft = new Sprite("assassinLeft", 0.32f, 0.32f);
		controller.spriteRight = new Sprite("assassinRight", 0.32f, 0.32f);
		// Arrows in the order ControllerScript reads them: right, up, left, down.
		sprite(make("ArrowRight", node(1, 0), controllerObject), "arrowRight", 0.32f, 0.32f);
		sprite(make("ArrowUp", node(0, 1), controllerObject), "arrowUp", 0.32f, 0.32f);
		sprite(make("ArrowLeft", node(-1, 0), controllerObject), "arrowLeft", 0.32f, 0.32f);
		sprite(make("ArrowDown", node(0, -1), controllerObject), "arrowDown", 0.32f, 0.32f);

		GameObject saw = make("Saw", Vector3.zero, null);
		animator(saw, "sawIdle");

		List<EnemyScript> guards = new List<EnemyScript>();
		// The regular guard stands at node (1,2), the far end of the branch from (1,0).
		EnemyScript regular = guard("RegularGuard", 1, 2, assassin, road, saw, guards);
		regular.regularGuy = true;
		regular.isStatic = true;
		regular.dualMV = true;
		regular.lookUp = true;
		if(name != "Map1")
		{
			EnemyScript watcher = guard("LongSightedGuard", 2, 2, assassin, road, saw, guards);
			watcher.isLongSighted = true;
			watcher.isStatic = true;
			watcher.dualMV = true;
			watcher.lookUp = true;

			EnemyScript catcher = guard("Catcher", 3, 2, assassin, road, saw, guards);
			catcher.catcher = true;
			catcher.isStatic = true;
			catcher.dualMV = true;
			catcher.moveDown = true;
			catcher.lookUp = true;

			// Two guards beside the start look at it after every odd step of the assassin.
			EnemyScript startWatcher = guard("StartWatcher", -1, 0, assassin, road, saw, guards);
			startWatcher.isLongSighted = true;
			startWatcher.isStatic = true;
			startWatcher.dualMV = true;
			startWatcher.lookLeft = true;

			EnemyScript startCatcher = guard("StartCatcher", 0, 1, assassin, road, saw, guards);
			startCatcher.catcher = true;
			startCatcher.isStatic = true;
			startCatcher.dualMV = true;
			startCatcher.moveDown = true;
			startCatcher.lookUp = true;

			EnemyScript sentry = guard("ShortSightedGuard", 1, -2, assassin, road, saw, guards);
			sentry.isStatic = true;
			sentry.lookUp = true;

			// The Patroller starts at (6,4), the left end of its beat to (8,4). The Turner starts
			// at (9,4), with a beat to (10,4).
			EnemyScript patroller = guard("Patroller", 6, 4, assassin, road, saw, guards);
			patroller.moveRight = true;

			EnemyScript turner = guard("Turner", 9, 4, assassin, road, saw, guards);
			turner.isTurner = true;
			turner.moveRight = true;

			// No edge touches (6,6) or (8,6), so TripleGuard and AllRoundGuard stand off the road.
			EnemyScript triple = guard("TripleGuard", 6, 6, assassin, road, saw, guards);
			triple.isStatic = true;
			triple.tripleMV = true;
			triple.LUR = true;
			triple.lookLeft = true;

			EnemyScript allRound = guard("AllRoundGuard", 8, 6, assassin, road, saw, guards);
			allRound.isStatic = true;
			allRound.allMV = true;
			allRound.CW = true;
			allRound.lookLeft = true;

			// The Clown starts at (10,5), one corner of its 2 by 2 square of edges.
			EnemyScript clown = guard("Clown", 10, 5, assassin, road, saw, guards);
			clown.clown = true;
			clown.lookRight = true;
		}

		GameObject controls = make("Controls", Vector3.zero, null);
		controls.AddComponent<ControlsScript>();
		// The four arrow buttons form a cross 0.8 either side of (-6.4, -3.8), all on layer 9.
		button("Up", new Vector3(-6.4f, -3f, 0f), controls, 0.7f, 9);
		button("Down", new Vector3(-6.4f, -4.6f, 0f), controls, 0.7f, 9);
		button("Left", new Vector3(-7.2f, -3.8f, 0f), controls, 0.7f, 9);
		button("Right", new Vector3(-5.6f, -3.8f, 0f), controls, 0.7f, 9);
		controller.restartImage = button("Restart", new Vector3(6.6f, 4.4f, 0f), controls, 0.7f, 9);
		controller.pauseImage = button("Pause", new Vector3(7.6f, 4.4f, 0f), controls, 0.7f, 9);

		// Coin, Smoke and Decoy are made with CreatePrefab instead of make, and are handed to the
		// scripts through their fields.
		GameObject coin = GameObject.CreatePrefab("Coin");
		sprite(coin, "coin", 0.2f, 0.2f);
		GameObject smoke = GameObject.CreatePrefab("Smoke");
		sprite(smoke, "smoke", 0.32f, 0.32f);
		smoke.AddComponent<SmokeAnimScript>();
		GameObject decoy = GameObject.CreatePrefab("Decoy");
		// The decoy carries the Dummy tag and sits on layer 12, the same layer as the assassin.
		decoy.tag = "Dummy";
		sprite(decoy, "decoy", 0.32f, 0.32f);
		circle(decoy, 0.15f, 12);
		decoy.AddComponent<DuumyScript>().smokeAnim = smoke;

		GameObject powersObject = make("Powers", Vector3.zero, null);
		PowerControlsScript powers = powersObject.AddComponent<PowerControlsScript>();
		powers.startPos = startTile;
		powers.shadowCoin = coin;
		powers.smokeAnim = smoke;
		powers.dummy = decoy;
		powers.playerHasPower = true;
		// Two powers, which matches the "2" shown by ShadowCount and SkipCount.
		powers.noOfPower = 2;
		powers.player = assassin;
		// PowerControlsScript gets the same list object the guards were added to, in creation
		// order.
		powers.enemyScript = guards;
		button("Activate", new Vector3(5.4f, -4.2f, 0f), powersObject, 0.8f, 13);
		// Each count text is a child of its power button and sits 0.6 above it.
		text(make("ShadowCount", new Vector3(6.6f, -3.6f, 0f), button("Shadow", new Vector3(6.6f, -4.2f, 0f), powersObject, 0.8f, 13)), "2");
		text(make("SkipCount", new Vector3(7.6f, -3.6f, 0f), button("Skip", new Vector3(7.6f, -4.2f, 0f), powersObject, 0.8f, 13)), "2");

		// The crystal stands at node (5,0), one node past the End tile. The water splash stands at
		// node (5,-2).
		GameObject crystal = make("Crystal", node(5, 0), null);
		sprite(crystal, "crystal", 0.32f, 0.32f);
		animator(crystal, "crytsalanim");
		crystal.AddComponent<CrystalAnimScript>();

		GameObject water = make("WaterSplash", node(5, -2), null);
		sprite(water, "waterSplash", 0.32f, 0.32f);
		animator(water, "splash");
		water.AddComponent<WaterAnimScript>();

		// Only Map1, Level102 and Level207 get a tutorial object, each with its own script and a
		// disabled animator.
		if(name == "Map1" || name == "Level102" || name == "Level207")
		{
			GameObject tutorial = make("Tutorial", new Vector3(0f, -3.4f, 0f), null);
			text(tutorial, "Reach the exit unseen");
			animator(tutorial, "tutorial").enabled = false;
			if(name == "Map1") tutorial.AddComponent<Tutorial101Script>();
			if(name == "Level102") tutorial.AddComponent<Tutorial102>();
			if(name == "Level207") tutorial.AddComponent<Tutorial207Script>();
		}

		// Only Level409 gets the Ending object.
		if(name == "Level409")
		{
			GameObject ending = make("Ending", new Vector3(0f, 1f, 0f), null);
			sprite(ending, "ending", 4f, 2f);
			animator(ending, "endingIdle");
			ending.AddComponent<End409Script>();
		}
	}

	static void roadTile(GameObject road, float i, float j, HashSet<Vector2> laid)
	{
		// HashSet.Add returns false for coordinates already laid, so a shared node or midpoint
		// gets a single tile. Halves such as 0.5 are exact in float, so repeats match.
		if(laid.Add(new Vector2(i, j)))
		{
			GameObject tile = make("Tile", node(i, j), road);
			tile.tag = "passable";
			// Sorting order -1 keeps road tiles out of Game.look.
			sprite(tile, "road", 0.32f, 0.32f).sortingOrder = -1;
		}
	}

	static EnemyScript guard(string name, float i, float j, GameObject assassin, GameObject road, GameObject saw, List<EnemyScript> guards)
	{
		// The post is a separate root object at the guard's first node. Nothing here moves it when
		// the guard moves, so startPos keeps that node.
		GameObject post = make(name + "Post", node(i, j), null);
		GameObject go = make(name, node(i, j), null);
		// The guard starts showing guardDown, while spriteDown below is a separate Sprite with the
		// same name.
		sprite(go, "guardDown", 0.32f, 0.32f);
		circle(go, 0.15f, 0);
		EnemyScript enemy = go.AddComponent<EnemyScript>();
		enemy.player = assassin.transform;
		enemy.startPos = post.transform;
		enemy.road = road.transform;
		enemy.sawImage = saw;
		enemy.spriteUp = new Sprite("guardUp", 0.32f, 0.32f);
		enemy.spriteDown = new Sprite("guardDown", 0.32f, 0.32f);
		enemy.spriteLeft = new Sprite("guardLeft", 0.32f, 0.32f);
		enemy.spriteRight = new Sprite("guardRight", 0.32f, 0.32f);
		// The list order is creation order: the regular guard first, then the rest in the order
		// made above.
		guards.Add(enemy);
		return enemy;
	}
}
