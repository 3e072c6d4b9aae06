/*
 * Plays the built host as a child process per test, writing the commands to its input and closing
 * it so the host reaches end of input and exits. Each run gets its own temp folder as working
 * directory, seeded with playerprefs.txt, so saves stay apart. Output is split on blank lines into
 * screens, each ending at one show and holding the scene, sound and ad lines printed since the one
 * before.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

// Each test plays the built host in a folder of its own, reading the screens shown and the saves.
public class GameTests {
	/// <summary>
	/// Picks level 1 from Home and waits five frames.
	/// </summary>
	const string Level1 = "click LevelPanel.LoadLevel 1\nwait 0.1\n";

	static (string[] screens, string[] saved) Play (string input, string prefs = "") {
		string dir = Directory.CreateTempSubdirectory ().FullName, file = Path.Combine (dir, "playerprefs.txt");
		File.WriteAllText (file, prefs);
		Process host = Process.Start (new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true });
		host.StandardInput.Write (input);
		host.StandardInput.Close ();
		// Reading to the end before waiting keeps the host from stalling on a full output pipe.
		string output = host.StandardOutput.ReadToEnd ();
		host.WaitForExit ();
		return (output.Split ("\n\n"), File.ReadAllLines (file));
	}

	static int Count (string screen, string text) => Regex.Matches (screen, Regex.Escape (text)).Count;

	[Fact]
	public void LevelSelectShowsOpenSlotsStarsAndPagesAndLoadsThePickedLevel () {
		// Level=23: on page 2 the third slot is level 23, the last open one, and picking it saves
		// CurrentLevel=23.
		var (screens, saved) = Play ("show\nclick LevelPanel.NextPanel\nshow\nclick LevelPanel.LoadLevel 3\nshow", "Level=23\nStar1=3\nStar2=1");
		Assert.Contains ("Slot1/Star [star3]\nSlot2 [open]\nSlot2/Text \"2\"\nSlot2/Star [star1]\nSlot3 [open]\nSlot3/Text \"3\"\nSlot4", screens[0]);
		Assert.Contains ("Slot20/Text \"20\"\nPage \"1/5\"", screens[0]);
		Assert.Contains ("Slot3/Text \"23\"\nSlot4 [lock]", screens[1]);
		Assert.Contains ("Page \"2/5\"", screens[1]);
		Assert.Contains ("[scene] Game", screens[2]);
		Assert.Contains ("CurrentLevel=23", saved);
	}

	[Fact]
	public void LevelSelectKeepsToItsPagesAndUnlockedLevels () {
		// With Level=3, level 4 stays locked and loads nothing; paging back from page 1 and
		// forward past page 5 both stop at the end.
		var (screens, saved) = Play ("click LevelPanel.LoadLevel 4\nclick LevelPanel.PrePanel\nshow\n" + string.Concat (Enumerable.Repeat ("click LevelPanel.NextPanel\n", 5)) + "show", "Level=3");
		Assert.Contains ("Page \"1/5\"", screens[0]);
		Assert.Contains ("Page \"5/5\"", screens[1]);
		Assert.DoesNotContain ("[scene] Game", screens[0]);
		Assert.DoesNotContain (saved, line => line.StartsWith ("CurrentLevel"));
	}

	[Fact]
	public void BannerNamesTheLevelThenSlidesApartAndHides () {
		var (screens, _) = Play (Level1 + "show\nwait 2.2\nshow\nwait 0.5\nshow");
		Assert.Contains ("Canvas/Banner/Level \"LEVEL 1 READY!!!\"\nCanvas/Banner/Top [top] (0, 250, 0)\nCanvas/Banner/Bottom [bottom] (0, -250, 0)", screens[0]);
		// After 2.2 s the halves are between 300 and 799 units from the middle.
		Assert.Matches (@"Top \[top\] \(0, [3-7]\d\d, 0\)\n.*\(0, -[3-7]\d\d, 0\)", screens[1]);
		Assert.DoesNotContain ("Banner", screens[2]);
	}

	[Fact]
	public void TimerCountsDownAndRunningOutEndsTheRun () {
		// Nine coins, one short of the ten that Retrieve needs, lead to GameOver.
		var (screens, _) = Play (Level1 + "wait 1.5\nshow\nwait 60\nshow", "Coin=9");
		Assert.Contains ("Canvas/Timer \"59\"\nCanvas/Coins \"9\"", screens[0]);
		Assert.Contains ("[sound] outoftime", screens[1]);
		Assert.Contains ("Canvas/Timer \"0\"", screens[1]);
		Assert.Contains ("Canvas/Mask [mask]\nCanvas/GameOver [gameover]", screens[1]);
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumed () {
		// Two seconds waited while paused leave the timer at 60.
		var (screens, _) = Play (Level1 + "click UIManager.Pause\nwait 2\nshow\nclick UIManager.Resume\nwait 2\nshow");
		Assert.Contains ("Canvas/Timer \"60\"", screens[0]);
		Assert.Contains ("Canvas/Mask [mask]\nCanvas/Pause [pause]", screens[0]);
		Assert.Contains ("Canvas/Timer \"58\"", screens[1]);
		Assert.DoesNotContain ("Pause", screens[1]);
	}

	[Fact]
	public void ContinuingForEnoughCoinsPaysThemAndRespawnsWhileGivingUpSavesTheCoins () {
		// walk 3 moves the player off spawn, so (-5, 0, 0) afterwards is a respawn; ShowGameOver
		// saves the coins left.
		var (screens, saved) = Play (Level1 + "walk 3\nwait 61\nshow\nclick UIManager.Retrieve\nwait 1\nshow\nclick UIManager.ShowGameOver", "Coin=10");
		Assert.Contains ("Canvas/Mask [mask]\nCanvas/Retrieve [retrieve]", screens[0]);
		Assert.Contains ("Player [player] (-5, 0, 0)", screens[1]);
		Assert.Contains ("Canvas/Coins \"0\"", screens[1]);
		Assert.DoesNotContain ("Retrieve", screens[1]);
		Assert.Contains ("Coin=0", saved);
	}

	[Fact]
	public void ClearingALevelShowsStarsAndSavesProgress () {
		var (screens, saved) = Play (Level1 + "click UIManager.LevelClear\nwait 1.1\nshow", "Coin=7");
		Assert.Contains ("Canvas/LevelClear [levelclear]\nCanvas/LevelClear/Stars [star3]\nCanvas/LevelClear/CoinResult \"7\"", screens[0]);
		// Order sorts the saved lines, so the check also fixes that no other key is written.
		Assert.Equal (new[] { "Coin=7", "CurrentLevel=2", "Level=2", "Star1=3" }, saved.Order ());
	}

	[Theory]
	[InlineData (13, "star3")]
	[InlineData (28, "star2")]
	[InlineData (30, "star1")]
	public void StarsGoByTheTimeLeftAtTheClear (int seconds, string star) {
		// The times count from after the 0.1 s of Level1; star[4] is the digit, e.g. '2' from
		// star2.
		var (screens, saved) = Play (Level1 + $"wait {seconds}\nclick UIManager.LevelClear\nwait 1.1\nshow");
		Assert.Contains ($"Stars [{star}]", screens[0]);
		Assert.Contains ("Star1=" + star[4], saved);
	}

	[Theory]
	[InlineData (1, "Level=3")]
	[InlineData (3, "Level=4")]
	public void NextLevelStartsTheLevelAfterTheClearedOneAndOnlyTheHighestUnlocks (int level, string unlocked) {
		// Clearing level 1 with Level=3 saved leaves it at 3; clearing level 3 raises it to 4.
		var (screens, saved) = Play ($"click LevelPanel.LoadLevel {level}\nwait 0.1\nclick UIManager.LevelClear\nwait 1.1\nclick UIManager.NextLevel\nwait 1\nshow\nwait 2\nshow", "Level=3");
		Assert.Contains ($"LEVEL {level + 1} READY", screens[0]);
		Assert.Contains ("Canvas/Timer \"57\"", screens[1]);
		Assert.DoesNotContain ("Banner", screens[1]);
		Assert.Contains (unlocked, saved);
	}

	[Fact]
	public void ReplayBackAndQuitToHomeLoadTheirSceneUnfrozenForANewRun () {
		var (screens, _) = Play (Level1 + "click UIManager.Pause\nclick UIManager.Replay\nwait 2\nshow\nclick UIManager.Pause\nclick UIManager.Back\nshow\n"
			+ Level1 + "wait 61\nclick UIManager.QuitToHome\nclick LevelPanel.LoadLevel 1\nwait 61\nshow");
		// The ad line comes before the scene line, so Replay shows the ad before the reload.
		Assert.Contains ("[ad] AdManager-unit\n[scene] Game", screens[0]);
		Assert.Contains ("Canvas/Timer \"58\"", screens[0]);
		Assert.Contains ("[scene] Home", screens[1]);
		Assert.Contains ("[scene] Home\n[scene] Game\n[sound] outoftime", screens[2]);
		// One per run, so the run begun after QuitToHome also counted down.
		Assert.Equal (2, Count (screens[2], "outoftime"));
	}

	[Theory]
	[InlineData (3, 3, false)]
	[InlineData (2, 2, true)]
	[InlineData (1, 1, true)]
	[InlineData (0, 0, false)]
	public void HeartsShowTheCountAndAnAdWhenOneOrTwoAreLeft (int count, int shown, bool ad) {
		var (screens, _) = Play (Level1 + "click UIManager.SetHeart " + count + "\nshow");
		// Hearts 1 to count show; the rest are hidden.
		for (int i = 1; i <= 3; i++)
			Assert.Equal (i <= shown, screens[0].Contains ($"Canvas/Heart{i} [heart{i}]"));
		// Only counts 1 and 2 print the ad.
		Assert.Equal (ad, screens[0].Contains ("[ad] AdManager-unit"));
	}

	[Fact]
	public void ShotsFlyTheWayThePlayerFacesAndHeldFireKeepsTheFireRate () {
		var (screens, _) = Play (Level1 + "click CharacterShoot.ShootOnce\nwalk -1\nclick CharacterShoot.ShootOnce\nwait 0.3\nshow\nhold 1 CharacterShoot.ShootStart\nshow");
		Assert.Contains ("[sound] shoot\n[sound] shoot", screens[0]);
		// Facing right from -5 and, after walk -1, left from -6, each shot travels about 3 units
		// in 0.3 s at Speed 10.
		Assert.Matches (@"Bullet\(Clone\) \[bullet\] \(-[1-3]\.?\d*, 0, 0\)\n.*\(-[89]\.?\d*, 0, 0\)", screens[0]);
		// Five clones in all, the two single shots included.
		Assert.Equal (5, Count (screens[1], "Bullet(Clone)"));
	}

	[Theory]
	[InlineData ("Player", "block1", "block2", false)]
	[InlineData ("Rock", "block0", "block0", true)]
	public void BlockCrumblesUnderThePlayerOnly (string by, string first, string then, bool stays) {
		// The player's touch moves the block through block1 and block2 and then off the screen;
		// the rock leaves it at block0.
		var (screens, _) = Play (Level1 + $"touch StandBlock {by}\nwait 0.6\nshow\nwait 0.5\nshow\nwait 0.5\nshow");
		Assert.Contains ($"StandBlock [{first}]", screens[0]);
		Assert.Contains ($"StandBlock [{then}]", screens[1]);
		Assert.Equal (stays, screens[2].Contains ("StandBlock"));
	}

	[Fact]
	public void AdsShowOnlyWhenLoadedAndOtherwiseLoad () {
		var (screens, _) = Play (Level1 + string.Concat (Enumerable.Repeat ("click UIManager.LevelClear\n", 3)) + "show");
		// Three clears in a row print the admaster ad only twice.
		Assert.Equal (2, Count (screens[0], "[ad] admaster-unit"));
	}
}
