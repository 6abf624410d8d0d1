/*
 * Drives the two game scenes end to end. Each test starts a scene with Host.Start, feeds command
 * strings in order through run, then reads the result back from the scene: on-screen Text,
 * CanvasGroup alpha, sprites and the game's singletons. The helpers look objects up by path with
 * GameObject.Find, so an asserted object must be active when checked, and a missing one makes the
 * helper throw rather than return a default. Parallel runs are turned off for the assembly because
 * the scene list, the clock and the loaded scene are static state that every test shares.
 */
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the two scenes, as the host builds and drives them.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Each command goes to the host one at a time, in the given order, and an empty array does
	/// nothing; RuleTests uses it to advance time.
	/// </summary>
	internal static void run(params string[] a_Commands)
	{
		foreach (string command in a_Commands)
			Host.Command(command);
	}

	static string scene() { return SceneManager.GetActiveScene().name; }
	static string text(string a_Path) { return GameObject.Find(a_Path).GetComponent<Text>().text; }
	static float alpha(string a_Path) { return GameObject.Find(a_Path).GetComponent<CanvasGroup>().alpha; }
	/// <summary>
	/// Each of Score/Star1 to Star3 must be active and have a sprite, or the lookup throws; a row
	/// of on, on, off counts 2.
	/// </summary>
	static int stars() { return new[] { 1, 2, 3 }.Count(i => GameObject.Find("Score/Star" + i).GetComponent<Image>().sprite.name == "star_on"); }

	/// <summary>A level from door right to the end of its payout.</summary>
	static void payout(params string[] a_During)
	{
		Host.Start("Game");
		run("door right");
		run(a_During);
		// The trailing wait gives the payout time to run, so callers read stars and money only
		// once it is over.
		run("door left", "wait 12");
	}

	[Fact]
	public void IntroShowsEachSlideThenReachesTitle()
	{
		Host.Start("Intro");
		run("wait 7.1");
		Assert.Equal("intro1", GameObject.Find("Image").GetComponent<Image>().sprite.name);
		// The two checks bracket the change: the scene is still Intro at 23.9 seconds and Title by
		// 24.1.
		run("wait 16.8");
		Assert.Equal("Intro", scene());
		run("wait 0.2");
		Assert.Equal("Title", scene());
	}

	[Fact]
	public void IntroSkipsToTitleOnlyAfterTheFirstSecond()
	{
		Host.Start("Intro");
		// A z at 0.5 seconds is ignored, while one at 1.0 second reaches Title, so skipping opens
		// at the one-second mark.
		run("wait 0.5", "z");
		Assert.Equal("Intro", scene());
		run("wait 0.5", "z");
		Assert.Equal("Title", scene());
	}

	[Fact]
	public void LevelStartsWithTimeProgressTutorialSkillsAndThePlayerLanded()
	{
		Host.Start("Game");
		run("wait 1");
		Assert.Equal("1:00", text("Time"));
		Assert.Equal("0#3", text("Progress"));
		Assert.Equal("Break every wall before the time runs out", text("Tutorial/Text"));
		// Find skips inactive objects too, so this passes whether Icon3 is missing or only hidden.
		Assert.Null(GameObject.Find("Icon3"));
		Assert.NotNull(GameObject.Find("Icon4"));
		FinalPlayerController player = Object.FindObjectOfType<FinalPlayerController>();
		Assert.Equal(new Vector2(0, 8), (Vector2)player.transform.position);
		Assert.True(player.GetComponentInChildren<tk2dSprite>().FlipX);
	}

	[Fact]
	public void DoorRightSpawnsDifferentClientsAndStartsTheCountdown()
	{
		Host.Start("Game");
		run("door right", "door right", "wait 1.05");
		// Every tk2dSprite except the player's counts as a client: two door rights give one or
		// two, none sharing a sprite name.
		string[] clients = Object.FindObjectsOfType<tk2dSprite>().Select(s => s.CurrentSprite).Where(s => s != "player").ToArray();
		Assert.InRange(clients.Length, 1, 2);
		Assert.Equal(clients.Length, clients.Distinct().Count());
		Assert.Equal("0:59", text("Time"));
		Assert.Equal(0, alpha("Tutorial"));
	}

	[Fact]
	public void HitsBreakEveryWallThenTheAllDoneBannerShows()
	{
		Host.Start("Game");
		// Three hits show only two walls broken and the fourth shows all three; the banner is read
		// 0.6 seconds after that last hit.
		run("door right", "hit", "hit", "hit");
		Assert.Equal("2#3", text("Progress"));
		run("hit", "wait 0.6");
		Assert.Equal("3#3", text("Progress"));
		Assert.Equal(1, alpha("Alldone"));
	}

	[Fact]
	public void AComboOfThreePaysTwentyFiveStyle()
	{
		payout("combo 3");
		Assert.Equal("25$", text("Style/Money"));
	}

	[Fact]
	public void ATakenCoinPaysExtraAndIsGoneWhenTheLevelIsPlayedAgain()
	{
		payout("money");
		Assert.Equal("10$", text("Extra/Money"));
		run("load Game");
		Assert.Equal(new[] { "Coin1" }, Object.FindObjectsOfType<Money>().Select(m => m.gameObject.name));
	}

	[Fact]
	public void DoorLeftPaysOutSavesAndLoadsEndOnlyTheFirstTime()
	{
		Host.Start("Game");
		run("door right", "hit", "hit", "hit", "hit", "wait 11.5", "door left", "wait 2.5");
		Assert.Contains(text("ClientText"), new[] { "WONDERFUL! EXACTLY WHAT I WANTED!", "WE LOVE IT! BOTH OF US!", "OUR DREAM HOME, AT LAST!" });
		run("wait 10");
		Assert.Equal(3, stars());
		// Score 150 plus time bonus 40 gives the 190 total, which is also the stored money.
		Assert.Equal("150$", text("Score/Money"));
		Assert.Equal("40$", text("TimeScore/Money"));
		Assert.Equal("190$", text("Total/Money"));
		Assert.Equal(190, PermanentGameProperties.instance.Money);
		Assert.Equal(3, LevelManager.instance.m_levels[0].m_stars);
		run("z");
		Assert.Equal("End", scene());

		// The replay breaks no wall, yet money and stars stay at 190 and 3, and z leads to Menu
		// rather than End.
		run("load Game", "door right", "door left", "wait 12", "z");
		Assert.Equal("Menu", scene());
		Assert.Equal(190, PermanentGameProperties.instance.Money);
		Assert.Equal(3, LevelManager.instance.m_levels[0].m_stars);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(2, 2)]
	public void StarsAreTheShareOfWallsBrokenAndOnlyThreeEarnTheTimeBonus(int a_Hits, int a_Stars)
	{
		// None of these runs reaches the full break of the run above, so TimeScore stays hidden
		// and the 40$ bonus is not shown.
		payout(Enumerable.Repeat("hit", a_Hits).ToArray());
		Assert.Equal(a_Stars, stars());
		Assert.Equal(0, alpha("TimeScore"));
	}

	[Fact]
	public void PauseFreezesTheCountdownAndItsOptionsWrapResumeRestartAndMenu()
	{
		Host.Start("Game");
		// While paused, timeScale is 0 and two seconds leave the clock at 1:00.
		run("door right", "return", "wait 2");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("1:00", text("Time"));
		run("up");
		Assert.Equal(Color.yellow, GameObject.Find("Option2").GetComponent<Text>().color);
		// Down and z resume, and just over one more second brings the clock to 0:59.
		run("down", "z", "wait 1.05");
		Assert.Equal("0:59", text("Time"));

		// Down twice chooses restart: after a fresh door right the clock again reads 0:59, not
		// lower, so the level began anew.
		run("return", "down", "z", "wait 0.1", "door right", "wait 1.05");
		Assert.Equal("0:59", text("Time"));

		run("return", "up", "z");
		Assert.Equal("Menu", scene());
		// Leaving the pause for the menu must set timeScale back to 1, or the next scene would
		// start frozen.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverReplaysOnZAndGoesToTheMenuOnV()
	{
		Host.Start("Game");
		// The z pressed straight after gameover does not replay, since the panel is still shown
		// 2.5 seconds later.
		run("gameover", "z", "wait 2.5");
		Assert.Equal(1, alpha("Gameover"));
		run("z", "wait 0.1");
		Assert.Equal("Game", scene());
		Assert.Equal(0, alpha("Gameover"));
		run("gameover", "wait 2.5", "v");
		Assert.Equal("Menu", scene());
	}

	[Fact]
	public void ARunOutCountdownShowsTheTimeoutAndPaysMinusOneHundred()
	{
		Host.Start("Game");
		// Sixty seconds use up the one-minute clock; the -100 becomes both the total and the
		// stored money.
		run("door right", "wait 60");
		Assert.Equal(1, alpha("TimeoutText"));
		run("wait 12");
		Assert.Equal("-100$", text("Timeout/Money"));
		Assert.Equal("-100$", text("Total/Money"));
		Assert.Equal(-100, PermanentGameProperties.instance.Money);
	}

	[Fact]
	public void SkillCountsShowOnTheOwnedIcons()
	{
		Host.Start("Game");
		run("skills 3 2");
		Assert.Equal("2", text("Icon4/Text"));
	}

	[Fact]
	public void OnlyTheKeysKeyboardProfileBindsReachTheManagers()
	{
		Host.Start("Game");
		// A device with a custom profile leaves return without effect, so timeScale stays 1, while
		// a KeyboardProfile device makes the same key pause.
		InputManager.AttachDevice(new InputDevice(new CustomInputDeviceProfile()));
		run("return");
		Assert.Equal(1, Time.timeScale);
		InputManager.AttachDevice(new InputDevice(new KeyboardProfile()));
		run("z", "return");
		Assert.Equal(0, Time.timeScale);
	}
}
