// Jobs 1 to 8: the main menu.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void startOpensTheTitleWritesStageFiveLockedAndStartsTheThemeLater()
	{
		// A fresh run opens MainMenu with the camera at y = 0 and already holds the stage five
		// save file with the stage locked.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(0f, Camera.main.transform.position.y);
		Assert.True(shown("Play"));
		Assert.True(File.Exists(file(5)));
		Assert.True(PlayerDataScript.pds.stageFiveStatus.isStageLocked);
		// The Theme source is still off 2.5 s after the start and on by 3.5 s.
		Game.wait(2.5f);
		Assert.False(the<AudioSource>("Theme").enabled);
		Game.wait(1f);
		Assert.True(the<AudioSource>("Theme").enabled);
	}

	[Fact]
	public void playSlidesToTheStagesAndThePageControlsMoveOnePage()
	{
		Game.tap("Play");
		Game.wait(1f);
		Assert.Equal(-4.7f, Camera.main.transform.position.y, 3);
		// On the first page there is no MenuLeft, and Game.tap refuses the out-of-view Sounds
		// button with a printed message, leaving its sprite unchanged.
		Assert.Null(Game.find("MenuLeft"));
		Assert.Contains("Sounds is not in view", printed(() => Game.tap("Sounds")));
		Assert.Equal("soundsButton", the<SpriteRenderer>("Sounds").sprite.name);

		// MenuRight moves one page: counter 1, camera at x = 20, and only Stage2's script enabled.
		Game.tap("MenuRight");
		Game.wait(1f);
		Assert.Equal(1, MenuController.counter);
		Assert.Equal(20f, Camera.main.transform.position.x, 3);
		Assert.True(the<StageScreenScript>("Stage2").enabled);
		Assert.False(the<StageScreenScript>("Stage1").enabled);

		// The title comes up over page two, and Back there asks in view before quitting.
		Game.tap("MenuUp");
		Game.wait(1f);
		Assert.Equal(new Vector3(20f, 0f, -10f), Camera.main.transform.position);
		Game.tap("Play");
		Game.wait(1f);
		// Escape on the stage view brings back the title at (20, 0, -10) without changing page; a
		// second Escape opens the exit dialog, which No closes.
		Game.press(KeyCode.Escape);
		Game.wait(1f);
		Assert.Equal(new Vector3(20f, 0f, -10f), Camera.main.transform.position);
		Game.press(KeyCode.Escape);
		Game.wait(1.5f);
		Game.tap("No");
		Assert.False(the<Animator>("ExitDialog").GetBool("playExit"));

		Game.tap("Play");
		Game.wait(1f);
		Assert.Equal(-4.7f, Camera.main.transform.position.y, 3);
		Game.tap("MenuLeft");
		Game.wait(1f);
		Assert.Equal(0, MenuController.counter);
		Assert.True(the<StageScreenScript>("Stage1").enabled);
	}

	[Fact]
	public void backOnTheTitleAsksBeforeQuitting()
	{
		Game.press(KeyCode.Escape);
		Game.wait(1.5f);
		// While the exit dialog is up, the title's Play collider is off.
		Assert.True(the<Animator>("ExitDialog").GetBool("playExit"));
		Assert.False(the<BoxCollider2D>("Play").enabled);

		Game.tap("No");
		Assert.False(the<Animator>("ExitDialog").GetBool("playExit"));
		Assert.True(the<BoxCollider2D>("Play").enabled);
		// No closes the dialog, turns Play back on and Yes off; only Yes after a fresh Escape sets
		// quitRequested.
		Assert.False(the<CircleCollider2D>("Yes").enabled);
		Assert.False(Application.quitRequested);

		Game.press(KeyCode.Escape);
		Game.wait(1.5f);
		Game.tap("Yes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void creditsOpenWithTheirTextASecondLaterAndClose()
	{
		Game.tap("Credits");
		Assert.True(shown("CreditsPanel"));
		// The panel shows at once, but its exit button and the credit text wait a second, during
		// which Play stays off.
		Assert.False(the<CircleCollider2D>("ExitCredits").enabled);
		Game.wait(1f);
		Assert.True(the<Animator>("CreditText").GetBool("creditTextPlay"));
		Assert.True(the<CircleCollider2D>("ExitCredits").enabled);
		Assert.False(the<BoxCollider2D>("Play").enabled);

		Game.tap("ExitCredits");
		Assert.False(the<Animator>("CreditText").GetBool("creditTextPlay"));
		Assert.False(the<Animator>("CreditsBg").GetBool("playCredit"));
		Assert.False(the<CircleCollider2D>("ExitCredits").enabled);
		Assert.True(the<BoxCollider2D>("Play").enabled);
	}

	[Fact]
	public void soundsMutesEverythingAndASecondTapRestoresIt()
	{
		Game.tap("Sounds");
		// Muting sets the volume to 0 and swaps the sprite; the arrow clip still lands in
		// AudioSource.played, but no sound line is printed.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("soundsOffButton", the<SpriteRenderer>("Sounds").sprite.name);
		Game.wait(0.5f);
		Assert.Equal(0f, AudioListener.volume);
		Assert.DoesNotContain("sound:", printed(() => Game.tap("Play")));
		Assert.True(played("arrowSound"));

		Game.wait(1f);
		// From the stage view MenuUp brings back the title, where a second Sounds tap restores
		// volume 1 and the printed sound line.
		Game.tap("MenuUp");
		Game.wait(1f);
		Game.tap("Sounds");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("soundsButton", the<SpriteRenderer>("Sounds").sprite.name);
		Assert.Contains("sound: arrowSound", printed(() => Game.tap("Play")));
	}

	[Fact]
	public void rateOpensTheStorePage()
	{
		Game.tap("Rate");
		Assert.Equal(new[] { "market://details?id=com.example.game" }, Application.openedURLs);
	}

	[Fact]
	public void aStagePageShowsItsProgressAndOpensOnlyUnlockedLevels()
	{
		// Stage one with levels 1 and 2 saved: level 3 opens, level 4 is locked with its collider
		// off, Coin2 shows earned and Coin3 empty.
		saveProgress(1, 2);

		Game.tap("Play");
		Game.wait(1f);
		Assert.Equal("level13Open", the<SpriteRenderer>("Three").sprite.name);
		Assert.True(the<BoxCollider2D>("Three").enabled);
		Assert.Equal("levelLocked", the<SpriteRenderer>("Four").sprite.name);
		Assert.False(the<BoxCollider2D>("Four").enabled);
		Assert.Equal("coinEarned", the<SpriteRenderer>("Coin2").sprite.name);
		Assert.Equal("coinEmpty", the<SpriteRenderer>("Coin3").sprite.name);

		Game.tap("Four");
		Game.wait(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Game.tap("Three");
		Game.wait(0.5f);
		Assert.Equal("Level103", Application.loadedLevelName);
	}

	[Fact]
	public void stageFiveStaysLockedUntilTheStoreSaysBought()
	{
		openPage(5);
		// openPage(5) taps MenuRight four times; with nothing bought, Lock leaves the stage locked
		// and level One's collider off.
		Game.tap("Lock");
		Game.wait(0.5f);
		Assert.True(PlayerDataScript.pds.stageFiveStatus.isStageLocked);
		Assert.NotNull(Game.find("Lock"));
		Assert.False(the<BoxCollider2D>("One").enabled);

		// Once Billing holds stage_five, Lock removes itself, enables One and writes the unlocked
		// status, which load500 reads back.
		AppStore.Billing.bought.Add("stage_five");
		Game.tap("Lock");
		Game.wait(0.5f);
		Assert.Null(Game.find("Lock"));
		Assert.True(the<BoxCollider2D>("One").enabled);
		PlayerDataScript.pds.load500();
		Assert.False(PlayerDataScript.pds.tempStageStatus.isStageLocked);
	}

	[Fact]
	public void theStageFivePageAsksTheStoreOnlyOnce()
	{
		openPage(5);
		// The purchase appears only after the page opened; leaving and coming back does not unlock
		// the stage.
		AppStore.Billing.bought.Add("stage_five");
		Game.tap("MenuLeft");
		Game.wait(1f);
		Game.tap("MenuRight");
		Game.wait(1f);
		Assert.True(PlayerDataScript.pds.stageFiveStatus.isStageLocked);
	}

	[Fact]
	public void theStageFivePageOpensWhenAlreadyBought()
	{
		// Bought before the page opens, stage five is unlocked on arrival.
		AppStore.Billing.bought.Add("stage_five");
		openPage(5);
		Assert.False(PlayerDataScript.pds.stageFiveStatus.isStageLocked);
		Assert.True(the<BoxCollider2D>("One").enabled);
	}
}
