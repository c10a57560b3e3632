// Jobs 22 to 24: progress, music and effects; and the rules of going on from a level's end.
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ProgressTests : Play
{
	[Fact]
	public void progressIsWrittenAndReadBackInTheNextRun()
	{
		// The finished level and the stage-five purchase must both reach the save before newRun,
		// since the asserts after it read them back.
		openLevel(1, "One");
		walkToTheEnd();
		AppStore.Billing.bought.Add("stage_five");
		MissionOptionsScript.mos.checkIfStageFiveAlreadyBought();

		newRun();
		Assert.False(PlayerDataScript.pds.stageFiveStatus.isStageLocked);
		Game.tap("Play");
		Game.wait(1f);
		Assert.Equal("coinEarned", the<SpriteRenderer>("Coin1").sprite.name);
		Assert.True(the<BoxCollider2D>("Two").enabled);
	}

	[Fact]
	public void aSaveHoldingAnotherTypeIsRefused()
	{
		// A list of ints is serialized into the first save file, so load100 meets the wrong type
		// and throws.
		using(FileStream stream = File.Create(file(1)))
		{
			new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 1 });
		}
		Assert.Throws<SerializationException>(() => PlayerDataScript.pds.load100());
		// In the game the exception only cuts short the script's call: the menu goes on.
		openPage(2);
		// The camera standing over page two shows the menu still works after the failed load.
		Assert.Equal(new Vector3(20f, -4.7f, -10f), Camera.main.transform.position);
	}

	[Fact]
	public void musicFollowsTheStageAndStopsOutsideALevel()
	{
		Assert.Contains("music: Theme on", printed(() => Game.wait(3.5f)));
		Assert.Contains("music: stageOneTrack on", printed(() => openLevel(1, "One")));
		Assert.True(the<AudioSource>("stageOneTrack").enabled);
		string back = printed(() => {
			Game.press(KeyCode.Escape);
			Game.wait(1.5f);
		});
		// Escape leads back to the main menu, and the stage track is switched off on the way.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("music: stageOneTrack off", back);
	}

	[Fact]
	public void levelNineUnlocksTheNextStageAndNextOpensItsFirstLevel()
	{
		// Eight levels of stage one are already done, so level nine is the stage's last.
		saveProgress(1, 8);
		openLevel(1, "Nine");
		walkToTheEnd();
		Game.wait(0.5f);
		Assert.True(File.Exists(file(2)));
		Assert.True(PlayerDataScript.pds.stageOneStatus.nextStageUnlock);

		Game.tap("Next");
		Game.wait(0.5f);
		Assert.Equal("Level201", Application.loadedLevelName);
		// Next opens stage two at its first level, with the stage unlocked and only its own track
		// on.
		Assert.Equal(2, PlayerDataScript.pds.tempStageStatus.stageNo);
		Assert.False(PlayerDataScript.pds.tempStageStatus.isStageLocked);
		Assert.True(the<AudioSource>("stageTwoTrack").enabled);
		Assert.False(the<AudioSource>("stageOneTrack").enabled);
	}

	[Fact]
	public void level409EndsOnPlayTwoMarksTheUnlockAndNextLeadsToTheMenuWhileStageFiveIsLocked()
	{
		saveProgress(4, 8);
		openLevel(4, "Nine");
		walkToTheEnd();
		// With stage five unbought, the ending plays its second clip and Next goes to the menu
		// instead of a locked stage.
		Assert.True(the<Animator>("Ending").GetBool("playTwo"));
		Assert.False(the<Animator>("Ending").GetBool("playOne"));
		Assert.True(PlayerDataScript.pds.stageFourStatus.nextStageUnlock);

		Game.tap("Next");
		Game.wait(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void level409EndsOnPlayOneWithStageFiveUnlocked()
	{
		// Marking the purchase and rechecking it before the level flips the ending to playOne.
		AppStore.Billing.bought.Add("stage_five");
		MissionOptionsScript.mos.checkIfStageFiveAlreadyBought();
		saveProgress(4, 8);
		openLevel(4, "Nine");
		walkToTheEnd();
		Assert.True(the<Animator>("Ending").GetBool("playOne"));
		Assert.False(the<Animator>("Ending").GetBool("playTwo"));
	}

	[Fact]
	public void theEndOfTheLastLevelLeadsToTheMenu()
	{
		AppStore.Billing.bought.Add("stage_five");
		saveProgress(5, 8);
		openLevel(5, "Nine");
		walkToTheEnd();
		Game.tap("Next");
		Game.wait(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void effectsPlayAndGoInTime()
	{
		Game.press(KeyCode.Z);
		Game.wait(0.5f);
		Game.tap("Shadow");
		Game.tap("Activate");
		Assert.True(played("poofSound"));
		Assert.NotNull(Game.find("Smoke(Clone)"));
		Game.wait(1f);
		Assert.Null(Game.find("Smoke(Clone)"));

		// The tutorial animator stays off while the water splash is present and starts once the
		// splash is gone.
		Assert.False(the<Animator>("Tutorial").enabled);
		Assert.NotNull(Game.find("WaterSplash"));
		Game.wait(1.5f);
		Assert.True(the<Animator>("Tutorial").enabled);
		Assert.Null(Game.find("WaterSplash"));
		float crystal = the<Animator>("Crystal").GetCurrentAnimatorStateInfo(0).normalizedTime;
		// A normalized time between 0.5 and 0.99 shows the crystal's animation is partway through
		// its first cycle.
		Assert.InRange(crystal, 0.5f, 0.99f);
	}

	[Fact]
	public void theTutorialsOfMap1AndLevel207StartAfterSevenSeconds()
	{
		// Both tutorials wait seven seconds: off at six, on by seven.
		saveProgress(2, 6);
		openLevel(1, "One");
		Game.wait(6f);
		Assert.False(the<Animator>("Tutorial").enabled);
		Game.wait(1f);
		Assert.True(the<Animator>("Tutorial").enabled);

		Game.press(KeyCode.Escape);
		Game.wait(1.5f);
		Game.tap("MenuRight");
		Game.wait(1f);
		Game.tap("Seven");
		// The 6.5 seconds after the tap include loading Level207; its tutorial is still off then
		// and on a second later.
		Game.wait(6.5f);
		Assert.Equal("Level207", Application.loadedLevelName);
		Assert.False(the<Animator>("Tutorial").enabled);
		Game.wait(1f);
		Assert.True(the<Animator>("Tutorial").enabled);
	}
}
