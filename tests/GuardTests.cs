// Jobs 18 and 19: the guards.
using UnityEngine;
using Xunit;

public class GuardTests : Play
{
	static EnemyScript guard(string name)
	{
		return the<EnemyScript>(name);
	}

	[Fact]
	public void eachGuardActsOncePerStepInItsOwnWay()
	{
		// Z and half a second open Level102; each step is a key press and then 1.5 s for the move
		// and the guards' turn.
		Game.press(KeyCode.Z);
		Game.wait(0.5f);

		step(KeyCode.D);
		// Over three steps the Patroller goes (7,4), (8,4), (7,4), while the Turner holds (10,4)
		// twice, faces left, and only then moves to (9,4).
		Assert.True(at("Patroller") == Scenes.node(7, 4));
		Assert.True(at("Turner") == Scenes.node(10, 4));
		Assert.True(guard("TripleGuard").lookUp);
		Assert.True(guard("AllRoundGuard").lookUp);

		step(KeyCode.D);
		Assert.True(at("Patroller") == Scenes.node(8, 4));
		Assert.True(at("Turner") == Scenes.node(10, 4));
		Assert.Equal("guardLeft", the<SpriteRenderer>("Turner").sprite.name);
		Assert.True(guard("TripleGuard").lookRight);
		Assert.True(guard("AllRoundGuard").lookRight);

		step(KeyCode.A);
		Assert.True(at("Patroller") == Scenes.node(7, 4));
		Assert.True(at("Turner") == Scenes.node(9, 4));
		Assert.True(guard("TripleGuard").lookUp);
		Assert.True(guard("AllRoundGuard").lookDown);

		step(KeyCode.D);
		Assert.True(guard("TripleGuard").lookLeft);
		Assert.True(guard("AllRoundGuard").lookLeft);
		EnemyScript clown = guard("Clown");
		// The Clown's direction is left open, so any set move flag passes; Play seeds Random with
		// 1 before each run.
		Assert.True(clown.moveUp || clown.moveDown || clown.moveLeft || clown.moveRight);
	}

	[Fact]
	public void aShortSightedGuardSeenFromTheFrontCatchesByTouch()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		step(KeyCode.D);
		step(KeyCode.S);
		// D then one S is not yet a catch; the second S is, shown by the sound, both static flags
		// and the red Caught text.
		Assert.False(played("caughtSound"));
		step(KeyCode.S);
		Assert.True(played("caughtSound"));
		Assert.True(MissionScript.gameOver);
		Assert.True(ControllerScript.dead);
		Assert.Equal(Color.red, the<TextMesh>("Caught").color);
	}

	[Fact]
	public void aRegularGuardTakenFromBehindDiesAndTheMissionThenHandsBackControl()
	{
		// In Level One, D then W twice takes the RegularGuard without ending the game.
		openLevel(1, "One");
		step(KeyCode.D);
		step(KeyCode.W);
		step(KeyCode.W);
		Assert.Equal(0, MissionScript.noOfEnemies);
		Assert.False(the<CircleCollider2D>("RegularGuard").enabled);
		Assert.True(played("throwEnemySound"));
		Assert.False(MissionScript.gameOver);

		// Control stays on through these four steps; the next D reaches the end tile, which turns
		// control off and saves.
		foreach(KeyCode key in new[] { KeyCode.S, KeyCode.S, KeyCode.D, KeyCode.D })
		{
			step(key);
			Assert.True(ControllerScript.controlOn);
		}
		step(KeyCode.D);
		Assert.True(AssassinController.playerOnEndTile);
		Assert.False(ControllerScript.controlOn);
		Assert.True(MissionScript.saved);
	}

	[Fact]
	public void aCatcherLungesAtTheAssassinItSees()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		step(KeyCode.D);
		step(KeyCode.D);
		step(KeyCode.D);
		Vector3 post = at("Catcher");
		step(KeyCode.W);
		Assert.False(at("Catcher") == post);
		Assert.True(MissionScript.gameOver);
		Assert.True(ControllerScript.dead);
	}
}
