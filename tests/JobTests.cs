/*
 * Each test starts a fresh game with Game.Start, which takes saved progress built by
 * Game.Completed. It drives the game with session commands such as "wait", "click", key moves,
 * taps and swipes, then checks four things: the text dump from Screen(), the captured console log
 * in Game.Log, the prefs file read by Game.Saved, and live objects reached through Game.Find and
 * Game.Get. Engine.Run advances game time without going through the session. Game.Reset rewrites
 * every static and redirects Console, so these tests depend on parallel runs being disabled for
 * the assembly.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, started the way a player starts it, through the scenes host/ builds.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Build index of the active scene: the tests expect 0 for the title scene and 1 once Play or
	/// the welcome-back delay has loaded the levels.
	/// </summary>
	static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

	[Fact]
	public void Job01_FirstLaunchFadesInTheTitleAndPlayLoadsTheLevels()
	{
		// Empty prefs mean a first launch, so the full title with its music plays instead of the
		// welcome-back text.
		var game = Game.Start();
		game.Do("wait 2");
		string screen = game.Screen();
		Assert.Contains("Canvas/Title \"Move · Merge · Split\"", screen);
		Assert.Contains("Canvas/Numbers/Number2 \"2\"", screen);
		Assert.Contains("buttons: Play", screen);
		Assert.Contains("[sound] first_music", Game.Log.ToString());
		// Number2's position is sampled and compared half a second later; any difference shows the
		// title numbers keep moving.
		Vector3 number = Game.Find("Number2").transform.localPosition;
		game.Do("wait 0.5");
		Assert.NotEqual(number, Game.Find("Number2").transform.localPosition);
		game.Do("click Play");
		Assert.Equal(1, Scene);
	}

	[Fact]
	public void Job01_ReturningPlayerSeesWelcomeBackThenTheLevelsLoadAfter2Point1Seconds()
	{
		// Completed(0) makes this a returning player, so the welcome-back line replaces the title
		// and the levels load without a click.
		var game = Game.Start(Game.Completed(0));
		game.Do("wait 1");
		Assert.Contains("Canvas/WelcomeBack \"Welcome back!\"", game.Screen());
		// Time adds up as 1 s + 1 s = 2 s, still on scene 0, then 2.2 s, on scene 1, so the load
		// must fall inside that last 0.2 s.
		Engine.Run(1f);
		Assert.Equal(0, Scene);
		Engine.Run(0.2f);
		Assert.Equal(1, Scene);
	}

	[Fact]
	public void Job02_LaunchSetsLanguageMusicPortraitReminderSdksAndStore()
	{
		// Game.Reset sets LC_ALL from this locale, which selects the Portuguese labels; pause then
		// resume runs the focus handling before the notification and log checks.
		var game = Game.Start("", false, "pt_BR.UTF-8");
		game.Do("wait 1", "pause", "resume");
		Assert.Contains("Play/PlayLabel \"Jogar\"", game.Screen());
		Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
		Assert.False(UnityEngine.Screen.autorotateToLandscapeLeft);
		Assert.Equal(86400, LocalNotification.Pending[1].delaySeconds);
		// The reminder at index 1 is due a day later (86400 s), and either Portuguese label is
		// accepted as its title.
		Assert.Contains(LocalNotification.Pending[1].title, new[] { "Jogar", "Abrir" });
		string log = Game.Log.ToString();
		Assert.Contains("[AppSales] start", log);
		Assert.Contains("[notification] 1 cancelled", log);
		Assert.Contains("[Facebook] app activated", log);
		// The hint-session line must appear exactly once, even after the pause and resume.
		Assert.Single(log.Split('\n'), l => l.StartsWith("[AppSales] hintSession"));
		// HideGame(false) is expected to freeze the game with timeScale 0, and HideGame(true) to
		// restore 1.
		FB.HideGame(false);
		Assert.Equal(0, Time.timeScale);
		FB.HideGame(true);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("$2.99", Purchaser.Instance.GetUnlockFullGameProductLocalizedPriceString());
		game.Do("click Play");
		Assert.Equal(1, Scene);
		// Loading the levels scene must not add a second BackgroundMusic object.
		Assert.Single(Engine.Objects(), o => o.name == "BackgroundMusic");
	}

	[Fact]
	public void Job03_TheIntroductionPlaysOnTheFirstPlayThenLevelOneLoads()
	{
		var game = Game.Start();
		game.Do("wait 1", "click Play", "wait 1.5");
		Assert.Contains("Introduction/IntroText \"Numbers live on a grid.", game.Screen());
		// While the introduction runs, the static index is still -1, so no level is current yet.
		Assert.Equal(-1, LevelManager._currentLevelIndex);
		game.Do("wait 4");
		Assert.Contains("Canvas/Episode \"Episode 1\"", game.Screen());
	}

	[Fact]
	public void Job04_TheSolutionTypedAsArrowKeysFinishesLevelOneAndSavesProgress()
	{
		var game = Game.Start();
		// Twelve seconds let the introduction and the episode intro pass; then the first "right"
		// is checked before the rest of the solution >,>,^,^ is entered.
		game.Do("wait 1", "click Play", "wait 12", "right");
		Assert.Contains("Grid/Square(Clone)/BottomAnchor/Number \"1\" at (0, -1)", game.Screen());
		game.Do("right", "up", "up");
		string log = Game.Log.ToString();
		Assert.Contains("[sound] move", log);
		Assert.Contains("[sound] objective_cleared", log);
		Assert.Contains("[sound] level_completed", log);
		Assert.Contains("Level solution >,>,^,^", log);
		// The prefs must record the completed index 0 and the turn count 4 for level 01, one turn
		// for each of the four keys.
		Assert.Contains("LastLevelCompletedIndex\t0", Game.Saved());
		Assert.Contains("turns_level01\t4", Game.Saved());
		game.Do("wait 2");
		Assert.Contains("Canvas/Episode \"Episode 2\"", game.Screen());
		// Sickness is caught twice and cured once; after 2 s the anchor's x scale must be back to
		// 1 within three decimals.
		SquareRenderer square = Game.Get<SquareRenderer>();
		square.CaughtSicknessFromPool();
		square.CaughtSicknessFromPool();
		square.CureSickness();
		Engine.Run(2f);
		Assert.Equal(1f, square.bottomAnchorPoint.localScale.x, 3);
	}

	[Fact]
	public void Job05_OnAPhoneATapTogglesSplitModeAndSwipesMoveAlsoAfterTheSceneReloads()
	{
		// touchOnly makes the session use taps and swipes; Completed(2) opens episode 4, and
		// solving it leads to episode 5.
		var game = Game.Start(Game.Completed(2), true);
		game.Do("wait 3", "tap", "swipe right");
		// A tap turns split mode on, so the next swipe leaves two squares showing 2.
		Assert.Equal(2, game.Screen().Split('\n').Count(l => l.Contains("/Number \"2\"")));
		Assert.Contains("[sound] toggle_split", Game.Log.ToString());
		Assert.Contains("[sound] division", Game.Log.ToString());
		game.Do("swipe right", "swipe right", "wait 2");
		Assert.Contains("Canvas/Episode \"Episode 5\"", game.Screen());
		// After the reload for episode 5 exactly one TouchArea must exist, and the following input
		// must still solve that level.
		Assert.Single(Engine.Objects(), o => o.name == "TouchArea");
		game.Do("tap", "swipe right", "swipe right", "swipe right", "wait 2");
		Assert.Contains("Canvas/Episode \"Episode 6\"", game.Screen());
	}

	[Fact]
	public void Job06_LevelOneShowsEpisodeStoryTooltipHandButtonsAndGrid()
	{
		var game = Game.Start();
		// One second for the title, the click, then seven seconds show the episode name and story;
		// four more bring the tooltip and the hand.
		game.Do("wait 1", "click Play", "wait 7");
		string screen = game.Screen();
		Assert.Contains("Canvas/Episode \"Episode 1\"", screen);
		Assert.Contains("Canvas/StoryText \"Every number wants to stand on its own sign.\"", screen);
		game.Do("wait 4");
		screen = game.Screen();
		Assert.Contains("TooltipMoveText \"Swipe to move the number onto its sign.\"", screen);
		Assert.Contains("Canvas/Hand/HandIcon \"[hand]\"", screen);
		Assert.Equal(0, ((RectTransform)Game.Find("Replay").transform).anchoredPosition.y);
		// The hint button is hidden, then shown again, with half a second for each animation, and
		// must come back to a zero anchored position.
		Game.Get<LevelMenusRenderer>().HideHintButton();
		Engine.Run(0.5f);
		Game.Get<LevelMenusRenderer>().ShowHintButton();
		Engine.Run(0.5f);
		Assert.Equal(Vector2.zero, ((RectTransform)Game.Find("Hint").transform).anchoredPosition);
		Assert.Equal(10, Game.Get<Camera>().orthographicSize);
		// The hand stays after the first move and must be gone after the second.
		game.Do("right");
		Assert.Contains("[hand]", game.Screen());
		game.Do("up");
		Assert.DoesNotContain("[hand]", game.Screen());
	}

	[Fact]
	public void Job06_ATipFadesOutUnlessTheLevelKeepsItForever()
	{
		// Completed(0) opens episode 2; its tip is up at 4 s and gone at 16 s, and
		// ShowTipForCurrentLevel brings it back.
		var game = Game.Start(Game.Completed(0));
		game.Do("wait 4");
		Assert.Contains("Canvas/Tip \"All the signs must be met to finish.\"", game.Screen());
		game.Do("wait 12");
		Assert.DoesNotContain("Canvas/Tip", game.Screen());
		Game.Get<TipRenderer>().ShowTipForCurrentLevel();
		game.Do("wait 1");
		Assert.Contains("Canvas/Tip \"All the signs must be met to finish.\"", game.Screen());
		// A second Start resets everything; Completed(3) opens episode 5, whose tip is still up at
		// 16 s.
		game = Game.Start(Game.Completed(3));
		game.Do("wait 16");
		Assert.Contains("Canvas/Tip \"A free lock splits too, in split mode.\"", game.Screen());
	}

	[Fact]
	public void Job07_AHintAfterAnAdReplaysTheLevelAndAcceptsOnlyTheShownInput()
	{
		var game = Game.Start(Game.Completed(1));
		// The "right" before asking changes the grid, so the hint must first reload the level; the
		// Number "1" seen after Yes shows this.
		game.Do("wait 3", "right", "click Hint");
		Assert.Contains("Popup/PopupInfo \"Watch an ad to get a hint?\"", game.Screen());
		game.Do("click Yes");
		Assert.Contains("[ad] interstitial", Game.Log.ToString());
		string screen = game.Screen();
		Assert.Contains("Canvas/HintWord \"Swipe right\"", screen);
		Assert.Contains("Canvas/HintStep \"Hint 1 of 2\"", screen);
		Assert.Contains("Number \"1\"", screen);
		// Left is not the shown step, so the grid and the step counter must stay as they are.
		game.Do("left");
		Assert.Contains("Number \"1\"", game.Screen());
		game.Do("right");
		Assert.Contains("Canvas/HintStep \"Hint 2 of 2\"", game.Screen());
		game.Do("up", "wait 2");
		Assert.Contains("Canvas/Episode \"Episode 4\"", game.Screen());
	}

	[Fact]
	public void Job07_IdlePlayersAreOfferedAHintNoClosesAndYesWithoutAWatchedAdGrantsNothing()
	{
		var game = Game.Start(Game.Completed(1));
		// The interstitial gets no fill and the video reports Skipped, so Yes cannot earn a hint
		// here.
		GoogleMobileAds.Api.InterstitialAd.NetworkFills = false;
		Advertisement.Result = ShowResult.Skipped;
		// About half a minute of idling brings up the "Need a hint?" prompt.
		game.Do("wait 33");
		Assert.Contains("NeedAHint/NeedAHintText \"Need a hint?\"", game.Screen());
		game.Do("click Hint", "click No", "wait 1");
		Assert.False(Game.Find("Popup").activeSelf);
		game.Do("click Hint", "click Yes");
		Assert.Contains("Canvas/Tip \"Watch the ad to the end to get the hint.\"", game.Screen());
		// With no ad ready at all, Yes must show the connection tip instead of the skip tip.
		Advertisement.Ready = false;
		game.Do("wait 6", "click Hint", "click Yes");
		Assert.Contains("Canvas/Tip \"No ad could be loaded. Check your connection.\"", game.Screen());
		Assert.DoesNotContain("HintStep", game.Screen());
		// Calling the solution player directly still shows step 1, so the refusals above did not
		// disable the player itself.
		Game.Get<LevelSolutionPlayer>().PlayCurrentLevelEntireSolution();
		Assert.Contains("Canvas/HintStep \"Hint 1 of 2\"", game.Screen());
	}

	[Fact]
	public void Job08_ADeclinedHintPackGrantsNothingAndAnApprovedOneGives20HintsAndPlaysTheHint()
	{
		var game = Game.Start(Game.Completed(1));
		// Before approval the store declines, and the pack count stays at its starting -1.
		game.Do("wait 3", "click Hint", "click BuyHintPack", "wait 1");
		Assert.Contains("[store] purchase of pack20hints declined", Game.Log.ToString());
		Assert.Equal(-1, Player.Current.NumberOfHintsAvailableToUseFromPack);
		Assert.DoesNotContain("HintStep", game.Screen());
		// From here on, store purchases are approved.
		Store.ApprovePurchasesForTest();
		game.Do("click Hint", "click BuyHintPack");
		Assert.Equal(20, Player.Current.NumberOfHintsAvailableToUseFromPack);
		Assert.Contains("Canvas/HintStep \"Hint 1 of 2\"", game.Screen());
		// Episode 3 is solved with right and up, and the hint for episode 4 uses a pack hint: 20
		// becomes 19, with three steps.
		game.Do("wait 1", "right", "up", "wait 2", "click Hint", "click Yes");
		Assert.Equal(19, Player.Current.NumberOfHintsAvailableToUseFromPack);
		Assert.Contains("Canvas/HintStep \"Hint 1 of 3\"", game.Screen());
	}

	[Fact]
	public void Job09_FromThe21stLevelThePaywallHoldsTheLevelUntilAnAdIsWatched()
	{
		// Completed(19) makes the next level index 20, episode 21, the first one the paywall
		// holds.
		var game = Game.Start(Game.Completed(19));
		game.Do("wait 3");
		string screen = game.Screen();
		Assert.Contains("Paywall/PaywallTitle \"You have played 20 episodes!\"", screen);
		Assert.Contains("Paywall/FullGamePrice \"$2.99\"", screen);
		Assert.DoesNotContain("Restore", screen);
		Assert.DoesNotContain("Episode 21", screen);
		game.Do("click BuyFullGame");
		Assert.Contains("[store] purchase of unlockfullgame declined", Game.Log.ToString());
		// After a declined purchase the PleaseWait overlay must be hidden again.
		Assert.False(Game.Find("PleaseWait").activeSelf);
		Assert.DoesNotContain("Episode 21", game.Screen());
		game.Do("click WatchAd");
		Assert.Contains("Canvas/Episode \"Episode 21\"", game.Screen());
		Assert.False(Game.Find("Paywall").activeSelf);
	}

	[Fact]
	public void Job10_HomeListsTheCompletedLevelsAndTheNextASwipeScrollsAndPickingOneLoadsIt()
	{
		// With Completed(2) the list ends at cell "Level 3", episode 4, the next one to play; the
		// level grid is not shown.
		var game = Game.Start(Game.Completed(2));
		game.Do("wait 3", "click Home", "wait 1");
		string screen = game.Screen();
		Assert.Contains("Level 3/CellText \"Episode 4\"", screen);
		Assert.DoesNotContain("Episode 5", screen);
		Assert.DoesNotContain("Grid/", screen);
		// A right swipe scrolls back to earlier cells.
		game.Do("swipe right");
		Assert.Contains("Level 2/CellText \"Episode 3\"", game.Screen());
		game.Do("click Level 2", "wait 2");
		Assert.Contains("Canvas/Episode \"Episode 3\"", game.Screen());
		Assert.Contains("Grid/Square", game.Screen());
	}

	[Fact]
	public void Job11_ReplayReloadsTheLevelAndTheSoundToggleIsSavedAndSilencesTheMixer()
	{
		var game = Game.Start(Game.Completed(1));
		// The right move merges into a 3; Replay restores the starting 2 and plays the click
		// sound.
		game.Do("wait 3", "right");
		Assert.Contains("Number \"3\"", game.Screen());
		game.Do("click Replay");
		Assert.Contains("Number \"2\"", game.Screen());
		Assert.Contains("[sound] button_click", Game.Log.ToString());
		game.Do("click Sound");
		Assert.Contains("SoundOnOff\t0", Game.Saved());
		float volume;
		Game.Get<ToggleSoundButton>().audioMixer.GetFloat("SoundVol", out volume);
		Assert.Equal(-80f, volume);
		// The log length is saved so that only output written after muting is searched for the
		// move sound.
		int heard = Game.Log.ToString().Length;
		game.Do("left");
		Assert.DoesNotContain("[sound] move", Game.Log.ToString().Substring(heard));
		// Pointer-down is sent with null event data; after half a second the Home image's red
		// channel must be 0.7.
		Game.Find("Home").GetComponent<ColorTransitionOnPointerDown>().OnPointerDown(null);
		Engine.Run(0.5f);
		Assert.Equal(0.7f, Game.Find("Home").GetComponent<Image>().color.r, 3);
	}

	[Fact]
	public void Job12_AfterTheLastLevelTheEndScreenPlaysThenLevelSelectionShows()
	{
		// Completed(20) is the last of the 21 shipped levels, so the end text shows and is
		// followed by level selection ending at episode 21.
		var game = Game.Start(Game.Completed(20));
		game.Do("wait 4");
		Assert.Contains("EndGame/EndFirstParagraph \"You have solved every episode.\"", game.Screen());
		game.Do("wait 10");
		Assert.Contains("Level 20/CellText \"Episode 21\"", game.Screen());
	}

	[Fact]
	public void Job13_AnalyticsLogLevelsHintsPurchasesAndClicks()
	{
		var game = Game.Start(Game.Completed(1));
		Store.ApprovePurchasesForTest();
		game.Do("wait 3", "click Hint", "click BuyHintPack", "wait 1", "right", "up");
		// After the Analytics object is destroyed and a second passes, the prefs must hold
		// PlayTime_2 as -1, for index 2, the episode just played.
		Object.Destroy(Game.Find("Analytics"));
		game.Do("wait 1");
		Assert.Contains("PlayTime_2\t-1", Game.Saved());
		string log = Game.Log.ToString();
		Assert.Contains("[GA] event Campaign / Started Level / 3 / 1", log);
		Assert.Contains("[UnityAnalytics] levelStarted number=3", log);
		Assert.Contains("[GA] event UI / Button Clicked / Hint", log);
		Assert.Contains("[GA] transaction pack20hints / Real Store / 0.99 USD", log);
		Assert.Contains("[GA] event Campaign / Used Hint / 3 / 1", log);
		Assert.Contains("[GA] event Campaign / Finished Level / 3 / ", log);
		// The two actions counted are the right and up that solved episode 3.
		Assert.Contains("[UnityAnalytics] levelFinished number=3 actions=2", log);
	}

	[Fact]
	public void Job15_TheConsoleGoesToALevelShowsOrSetsThePackHintsAndAnswersAMissingArgument()
	{
		var game = Game.Start(Game.Completed(0));
		// The bare command only logs that its argument is missing; "3" is human-readable, so the
		// index becomes 2.
		game.Do("wait 3", "cmd DebugGoToLevel", "cmd DebugGoToLevel 3", "wait 1");
		Assert.Contains("[console] DebugGoToLevel: humanReadableNumber is missing", Game.Log.ToString());
		Assert.Equal(2, LevelManager._currentLevelIndex);
		Assert.Contains("Canvas/Episode \"Episode 3\"", game.Screen());
		// The command sets the count when given a value and logs it when given none.
		game.Do("cmd NumberOfHintsAvailableToUseFromPack 5", "cmd NumberOfHintsAvailableToUseFromPack");
		Assert.Equal(5, Player.Current.NumberOfHintsAvailableToUseFromPack);
		Assert.Contains("[console] NumberOfHintsAvailableToUseFromPack = 5", Game.Log.ToString());
	}

	[Fact]
	public void Job16_TheHintPackShowsTheStoresPrice()
	{
		var game = Game.Start(Game.Completed(1));
		game.Do("wait 3", "click Hint");
		Assert.Contains("BuyHintPackPanel/HintPackPrice \"$0.99\"", game.Screen());
	}

	[Fact]
	public void Job17_TheVictoryScreenIsHiddenAndItsPlayNextButtonLoadsTheNextLevel()
	{
		var game = Game.Start(Game.Completed(0));
		game.Do("wait 3");
		Assert.False(Game.Find("Victory").activeSelf);
		// Show is called directly because no level was finished; PlayNext from episode 2 loads
		// episode 3.
		Game.Find("Victory").GetComponent<VictoryScreenRenderer>().Show();
		game.Do("wait 0.1", "click PlayNext");
		Assert.Contains("Canvas/Episode \"Episode 3\"", game.Screen());
	}

	[Fact]
	public void Job18_HelpersMakeTheGridsFolderAndAnIdentifier()
	{
		// Reset alone is enough here, because these helpers need fresh statics and folders but no
		// session.
		Game.Reset();
		string path = new GameObject().AddComponent<PathManager>().GridPath();
		Assert.True(System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)));
		// An identifier is two uppercase hex groups joined by a dash, and two grids of the same
		// size still get different ones.
		Assert.Matches("^[0-9A-F]+-[0-9A-F]+$", GridAsset.CreateGridAsset(new Grid(2, 2)).identifier);
		Assert.NotEqual(GridAsset.CreateGridAsset(new Grid(2, 2)).identifier, GridAsset.CreateGridAsset(new Grid(2, 2)).identifier);
	}
}
