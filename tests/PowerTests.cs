// Jobs 20 and 21: the powers and the decoy.
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests : Play
{
	static int count(string name)
	{
		return Engine.Objects.Count(go => go.name == name);
	}

	[Fact]
	public void coinsAreDroppedAndActivatedOldestFirst()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		Game.tap("Shadow");
		Assert.True(at("shadowPower") == Scenes.node(0, 0));
		Assert.Equal("1", the<TextMesh>("ShadowCount").text);
		Assert.True(played("dropCoinSound"));

		step(KeyCode.D);
		Game.tap("Skip");
		Assert.True(at("skipPower") == Scenes.node(1, 0));
		Assert.Equal("1", the<TextMesh>("SkipCount").text);

		// Activate spends coins oldest first: the shadow coin dropped at node (0,0) becomes the
		// decoy there, before the skip coin is used.
		Game.tap("Activate");
		Assert.True(at("Decoy(Clone)") == Scenes.node(0, 0));
		Assert.Equal(1, count("Smoke(Clone)"));

		// The second Activate spends the skip coin, and one second later the patroller has left
		// its spot.
		Vector3 patroller = at("Patroller");
		Game.tap("Activate");
		Game.wait(1f);
		Assert.False(at("Patroller") == patroller);

		Assert.False(played("noPowerSound"));
		Game.tap("Activate");
		Assert.True(played("noPowerSound"));

		// Clearing the record keeps the earlier noPowerSound from passing the next check; one more
		// shadow can still be dropped, but a second cannot.
		AudioSource.played.Clear();
		Game.tap("Shadow");
		Assert.False(played("noPowerSound"));
		Game.tap("Shadow");
		Assert.True(played("noPowerSound"));

		Game.press(KeyCode.P);
		Assert.Equal(2, count("Decoy(Clone)"));
	}

	[Fact]
	public void aDecoyStopsTheGuardsThatSeeItDrawsACatcherAndLastsFiveSteps()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		step(KeyCode.D);
		Game.press(KeyCode.P);
		Game.wait(1.5f);
		Assert.True(at("StartCatcher") == Scenes.node(0, 0));
		Assert.True(the<EnemyScript>("StartWatcher").lookRight);

		// The decoy holds the watcher's gaze through four steps and is gone after the fifth.
		foreach(KeyCode key in new[] { KeyCode.D, KeyCode.A, KeyCode.D, KeyCode.A })
		{
			step(key);
			Assert.True(the<EnemyScript>("StartWatcher").lookRight);
			Assert.True(shown("Decoy(Clone)"));
		}
		step(KeyCode.D);
		Assert.Equal(0, count("Decoy(Clone)"));
		Assert.Equal(3, PowerControlsScript.noOfShadowPower);
		Assert.True(played("poofSound"));
	}
}
