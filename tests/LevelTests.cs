// Jobs 9 to 17: a level.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	static Vector3 assassin()
	{
		return Game.find("Assassin").transform.position;
	}

	static string moves()
	{
		return the<TextMesh>("Moves").text;
	}

	[Fact]
	public void loadingALevelReadsItsTotalsPlaysItsStageTrackAndChoosesItsTitle()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		// Level102 starts with 10 moves, plays the stage one track and gives its own title
		// sortingOrder 11, while Level103's title keeps another.
		Assert.Equal("10", moves());
		Assert.True(the<AudioSource>("stageOneTrack").enabled);
		Assert.False(the<AudioSource>("stageTwoTrack").enabled);
		Assert.Equal(11, the<MeshRenderer>("Level102Title").sortingOrder);
		Assert.NotEqual(11, the<MeshRenderer>("Level103Title").sortingOrder);
	}

	[Fact]
	public void keysAndButtonsMoveOneNodeAlongTheRoadForOneMove()
	{
		openLevel(1, "One");
		Assert.True(shown("ArrowRight"));
		Assert.False(shown("ArrowLeft"));

		// A at the start leads nowhere: the assassin stays on (0,0), the counter stays 14 and no
		// step sound plays, so a refused move costs nothing.
		step(KeyCode.A);
		Assert.True(assassin() == Scenes.node(0, 0));
		Assert.Equal("14", moves());
		Assert.False(played("stepSound"));

		step(KeyCode.D);
		Assert.True(assassin() == Scenes.node(1, 0));
		Assert.Equal("13", moves());
		Assert.True(played("stepSound"));

		Game.tap("Up");
		Game.wait(1.5f);
		Assert.True(assassin() == Scenes.node(1, 1));
		Assert.Equal("12", moves());
	}

	[Fact]
	public void aStepOntoATeleportTileEndsOnItsPartner()
	{
		openLevel(1, "One");
		step(KeyCode.S);
		Assert.True(assassin() == Scenes.node(3, -1));
		Assert.True(played("teleportSound"));
	}

	[Fact]
	public void reachingTheEndCompletesTheLevelAndRecordsIt()
	{
		openLevel(1, "One");
		walkToTheEnd();
		Assert.True(MissionScript.saved);
		Assert.False(the<BoxCollider2D>("Up").enabled);
		Assert.True(the<Animator>("EndAnimation").GetBool("goPlayEnd"));
		Assert.True(shown("Retry") && shown("Next") && the<CircleCollider2D>("Next").enabled);
		Assert.Equal(1f, the<TextMesh>("Map1Title").color.a);
		// load100 reads the stage one file back into tempStageStatus, so these checks show the
		// save reached the file: level one saved, level two not.
		PlayerDataScript.pds.load100();
		Assert.True(PlayerDataScript.pds.tempStageStatus.lvlOneSaved);
		Assert.False(PlayerDataScript.pds.tempStageStatus.lvlTwoSaved);
	}

	[Fact]
	public void theEndButtonsRetryGoOnAndRate()
	{
		openLevel(1, "One");
		walkToTheEnd();
		Game.tap("Rate");
		Assert.Equal(new[] { "market://details?id=com.example.game" }, Application.openedURLs);

		Game.tap("Retry");
		Game.wait(0.5f);
		Assert.Equal("Map1", Application.loadedLevelName);
		Assert.True(assassin() == Scenes.node(0, 0));
		Assert.Equal("14", moves());
		Assert.False(shown("Next"));

		walkToTheEnd();
		Game.tap("Next");
		Game.wait(0.5f);
		Assert.Equal("Level102", Application.loadedLevelName);
		Assert.Equal("10", moves());
	}

	[Fact]
	public void seenByAGuardTheGameIsOverAndTheLevelRestartsWithFreshTotals()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		step(KeyCode.D);
		step(KeyCode.D);
		step(KeyCode.W);
		// D, D, W in Level102 brings the assassin into a guard's view; a second later the
		// game-over screen is up with only Unseen in red.
		Game.wait(1f);
		Assert.True(shown("GameOver"));
		Assert.Equal(Color.red, the<TextMesh>("Unseen").color);
		Assert.NotEqual(Color.red, the<TextMesh>("OutOfMoves").color);
		Assert.NotEqual(Color.red, the<TextMesh>("Caught").color);

		// After 2.5 s more the screen is gone and Level102 restarts with 10 moves; Play's
		// constructor cleared unseen, so 1 counts only this game over.
		Game.wait(2.5f);
		Assert.False(shown("GameOver"));
		Assert.True(assassin() == Scenes.node(0, 0));
		Assert.Equal("10", moves());
		Assert.Equal(1, MissionScript.unseen);
	}

	[Fact]
	public void restartKeyButtonAndEscape()
	{
		openLevel(1, "One");
		step(KeyCode.D);
		// R restarts after half a second and the Restart button after a second, both back to node
		// (0,0), R also with the full 14 moves.
		Game.press(KeyCode.R);
		Game.wait(0.5f);
		Assert.True(assassin() == Scenes.node(0, 0));
		Assert.Equal("14", moves());

		step(KeyCode.D);
		Game.tap("Restart");
		Game.wait(1f);
		Assert.True(assassin() == Scenes.node(0, 0));

		// Escape leaves the level for the main menu's stage view at y = -4.7 and clears inGame.
		Game.press(KeyCode.Escape);
		Game.wait(1.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(-4.7f, Camera.main.transform.position.y, 3);
		Assert.False(MissionScript.inGame);
	}

	[Fact]
	public void pauseFreezesTimeUntilUnpause()
	{
		openLevel(1, "One");
		Game.tap("Pause");
		Game.wait(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(shown("PausePanel"));

		Game.tap("Unpause");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Game.find("PausePanel"));
	}

	[Fact]
	public void zLoadsLevel102()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.1f);
		Assert.Equal("Level102", Application.loadedLevelName);
	}

	[Fact]
	public void movesBelowZeroEndTheGame()
	{
		openLevel(1, "One");
		// Alternating D and A shuttles between nodes (0,0) and (1,0), taking the counter from 14
		// to 0 without ending the game; the fifteenth move ends it, the counter stays at 0 and
		// only OutOfMoves turns red.
		for(int i = 0; i < 14; i++)
		{
			step(i % 2 == 0 ? KeyCode.D : KeyCode.A);
		}
		Assert.False(MissionScript.gameOver);
		Assert.Equal("0", moves());
		step(KeyCode.D);
		Assert.True(MissionScript.gameOver);
		Assert.Equal("0", moves());
		Assert.Equal(Color.red, the<TextMesh>("OutOfMoves").color);
		Assert.NotEqual(Color.red, the<TextMesh>("Unseen").color);
	}

	[Fact]
	public void outOfMovesWithEveryGuardDeadTheAssassinStaysPut()
	{
		openLevel(1, "One");
		// D and W twice take the RegularGuard, then S twice; with nine more alternating steps
		// these fourteen presses use up the 14 moves.
		foreach(KeyCode key in new[] { KeyCode.D, KeyCode.W, KeyCode.W, KeyCode.S, KeyCode.S })
		{
			step(key);
		}
		Assert.Equal(0, MissionScript.noOfEnemies);
		for(int i = 0; i < 9; i++)
		{
			step(i % 2 == 0 ? KeyCode.A : KeyCode.D);
		}
		// The fifteenth press ends the game and turns control off, and a further D leaves the
		// assassin on node (1,0).
		Game.press(KeyCode.D);
		Game.wait(0.5f);
		Assert.True(MissionScript.gameOver);
		Assert.False(ControllerScript.controlOn);
		Game.press(KeyCode.D);
		Game.wait(1f);
		Assert.True(assassin() == Scenes.node(1, 0));
	}

	[Fact]
	public void aTouchThatSlidesOffAButtonIsCancelled()
	{
		// The Vector3 becomes a Vector2 by dropping z; a touch that starts on Play, slides to
		// pixel (0,0) and ends there leaves the camera at y = 0, so no slide happens.
		Vector2 play = Camera.main.WorldToScreenPoint(at("Play"));
		Game.touch(play, TouchPhase.Began);
		Game.touch(Vector2.zero, TouchPhase.Moved);
		Game.touch(Vector2.zero, TouchPhase.Ended);
		Game.wait(1f);
		Assert.Equal(0f, Camera.main.transform.position.y);

		openLevel(1, "One");
		Vector2 right = Camera.main.WorldToScreenPoint(at("Right"));
		Game.touch(right, TouchPhase.Began);
		Game.touch(Vector2.zero, TouchPhase.Moved);
		Game.touch(Vector2.zero, TouchPhase.Ended);
		Game.wait(1.5f);
		Assert.True(assassin() == Scenes.node(0, 0));

		Game.touch(right, TouchPhase.Began);
		Game.touch(right, TouchPhase.Ended);
		Game.wait(1.5f);
		Assert.True(assassin() == Scenes.node(1, 0));
	}
}
