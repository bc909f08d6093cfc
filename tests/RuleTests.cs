/*
 * Grid rules are checked without a session. Parse turns rows of comma-separated tokens into a Grid
 * through GridStringSerializer, Swipe runs GameInputProcessor on that grid, which changes it in
 * place and returns what happened, and Squares writes the squares back in the same layout so the
 * two can be compared. The progress and device tests call Game.Reset for fresh statics and prefs,
 * then attach single components to new GameObjects.
 */
using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules the jobs rest on: what a swipe does to the grid, how levels and solutions are read.
/// </summary>
public class GridRuleTests
{
	/// <summary>
	/// Rows are separated by newlines with the top row first, so in a three-row grid the first
	/// token lands at CellAt(0, 2).
	/// </summary>
	internal static Grid Parse(string rows) { return new GameObject().AddComponent<GridStringSerializer>().GetGridFromString(rows); }

	internal static InputProcessingResult Swipe(Grid grid, GameInput input, bool splitMode = false)
	{
		// Each call uses a new processor; the passed grid is changed in place, and the result only
		// records the actions, failures and events.
		return new GameObject().AddComponent<GameInputProcessor>().ProcessInputAndReturnResult(input, splitMode, grid);
	}

	/// <summary>
	/// The squares row by row from the top: the number, z asleep, s sick, d dead; . for none.
	/// </summary>
	static string Squares(Grid grid)
	{
		// Row y = 0 is the bottom, so it is written to the last index, which gives the same
		// top-first order that Parse reads.
		var rows = new string[grid.height];
		for (int y = 0; y < grid.height; y++)
			rows[grid.height - 1 - y] = string.Join(",", Enumerable.Range(0, grid.width).Select(x =>
			{
				Square s = grid.CellAt(x, y).square;
				return s == null ? "." : s.number + (s.sleeping ? "z" : "") + (s.sick ? "s" : "") + (s.dead ? "d" : "");
			}));
		return string.Join("\n", rows);
	}

	[Fact]
	public void MergesReachNineAtMostAndTheSquareBehindMovesIntoTheFreedCell()
	{
		// With 1,4,5 swiped right, 4 merges into 5 to give 9 and the 1 follows into the freed
		// cell. With 5,5 the merge would give 10, so nothing moves and the reason is
		// AnotherSquare.
		Grid grid = Parse("1,4,5");
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal(".,1,9", Squares(grid));
		Assert.True(result.WasAnyMergePerformed() && result.WasAnyMovementPerformed());
		grid = Parse("5,5");
		result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal("5,5", Squares(grid));
		Assert.Equal(MoveNotPossibleReason.AnotherSquare, result.FailedMovements.Single().Reason);
	}

	[Fact]
	public void OnlyEvenAwakeLivingSquaresSplitAndALockIsCheckedAgainstTheUndividedNumber()
	{
		// The bottom 2 is made dead directly. In split mode only the top 4 splits into 2,2; the
		// sleeping 4z and the dead 2 stay.
		Grid grid = Parse("4,.,3,.\n4z,.,.,.\n2,.,.,.");
		grid.CellAt(0, 0).square.dead = true;
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight, true);
		Assert.Equal("2,2,3,.\n4z,.,.,.\n2d,.,.,.", Squares(grid));
		Assert.True(result.WasAnyDivisionPerformed());
		// A 4 on l=4 in split mode breaks the lock, because the lock compares the undivided 4, and
		// ends as 2,2. With l=2 the 4 does not meet it, so the square stays.
		grid = Parse("4,l=4");
		result = Swipe(grid, GameInput.SwipeRight, true);
		Assert.Equal("2,2", Squares(grid));
		Assert.Single(result.BrokenLocks);
		grid = Parse("4,l=2");
		Swipe(grid, GameInput.SwipeRight, true);
		Assert.Equal("4,.", Squares(grid));
	}

	[Fact]
	public void ALockBlocksASquareThatDoesNotMeetItAndBreaksUnderOneThatDoes()
	{
		// A 2 cannot enter l=3 and fails with a lock reason; a 3 meets l>2, which clears the lock
		// and lets it move in.
		Grid grid = Parse("2,l=3");
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal("2,.", Squares(grid));
		Assert.Equal(MoveNotPossibleReason.UnlockableConditionLock, result.FailedMovements.Single().Reason);
		grid = Parse("3,l>2");
		result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal(".,3", Squares(grid));
		Assert.True(grid.CellAt(1, 0).conditionLock.cleared);
		Assert.Single(result.BrokenLocks);
	}

	[Fact]
	public void AFreeEvenLockSplitsInSplitModeOnly()
	{
		// A lone l=6 does nothing outside split mode; in split mode it becomes two locks of 3, and
		// an odd l=3 cannot split.
		Grid grid = Parse("l=6,.");
		Assert.False(Swipe(grid, GameInput.SwipeRight).WasAnyActionPerformed());
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight, true);
		Assert.Equal(Division.TargetType.LockDivision, ((Division)result.Actions.Single()).Target);
		Assert.Equal(3, grid.CellAt(0, 0).conditionLock.condition.value);
		Assert.Equal(3, grid.CellAt(1, 0).conditionLock.condition.value);
		Assert.False(Swipe(Parse("l=3,."), GameInput.SwipeRight, true).WasAnyActionPerformed());
	}

	[Fact]
	public void ADoorClosesBehindASquareThatCrossesItAndThenBlocksBothOfItsCells()
	{
		// The ^a tokens share the label a, so they form one door of size 2 across the bottom row.
		// The 1 passes up through it, the door closes, and then neither cell's path is open.
		Grid grid = Parse(".,.\n1_^a,^a");
		InputProcessingResult result = Swipe(grid, GameInput.SwipeUp);
		Assert.Equal("1,.\n.,.", Squares(grid));
		Assert.Single(result.ClosedPathBlockers);
		result = Swipe(grid, GameInput.SwipeDown);
		Assert.Equal(MoveNotPossibleReason.PathBlocked, result.FailedMovements.Single().Reason);
		Assert.False(grid.IsPathBetweenCellsOpen(grid.CellAt(1, 1), grid.CellAt(1, 0)));
	}

	[Fact]
	public void AHoleStopsASquareWithoutAFailedMove()
	{
		// The hole is not entered and counts as neither an action nor a failed move.
		Grid grid = Parse("1,x");
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal("1,.", Squares(grid));
		Assert.False(result.WasAnyActionPerformed());
		Assert.Empty(result.FailedMovements);
	}

	[Fact]
	public void APoolInfectsASickSquareLosesOneATurnAndDiesAtZero()
	{
		// The 3 catches sickness from pool p, then loses one on the next move: 3s becomes 2s. A 1s
		// drops to 0 and dies, and a dead square can no longer move.
		Grid grid = Parse("3,p,.,.");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).sicknessesCaught);
		Assert.Equal(".,3s,.,.", Squares(grid));
		Assert.Single(Swipe(grid, GameInput.SwipeRight).SicknessHits);
		Assert.Equal(".,.,2s,.", Squares(grid));
		grid = Parse("1s,.,.");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).Deaths);
		Assert.Equal(".,0d,.", Squares(grid));
		Assert.Equal(MoveNotPossibleReason.Dead, Swipe(grid, GameInput.SwipeRight).FailedMovements.Single().Reason);
	}

	[Fact]
	public void ASickSquareLosesNothingOnTheTurnItClearsAnObjectiveOrBreaksALock()
	{
		// Clearing the objective =2 or breaking l=2 costs the sick 2 nothing on that turn.
		Grid grid = Parse("2s,=2");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).ClearedObjectives);
		Assert.Equal(".,2s", Squares(grid));
		grid = Parse("2s,l=2");
		Swipe(grid, GameInput.SwipeRight);
		Assert.Equal(".,2s", Squares(grid));
	}

	[Fact]
	public void AMergeCuresUnlessBothSquaresAreSick()
	{
		// 1 merged into 2s gives a cured 3. When both are sick the merged 3 is hit and loses one,
		// leaving 2s.
		Grid grid = Parse("1,2s");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).curedSicknesses);
		Assert.Equal(".,3", Squares(grid));
		grid = Parse("1s,2s");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).SicknessHits);
		Assert.Equal(".,2s", Squares(grid));
	}

	[Fact]
	public void APillowPutsOneSquareToSleepOnceAndASleeperWakesWhenMergedInto()
	{
		// The 2 lands on the pillow and falls asleep, the pillow is used up, and the 1 follows. On
		// the next swipe 2z cannot move, but the 1 merges into it, giving an awake 3.
		Grid grid = Parse("1,2,s,.");
		Assert.Single(Swipe(grid, GameInput.SwipeRight).usedPillows);
		Assert.Equal(".,1,2z,.", Squares(grid));
		Assert.Null(grid.CellAt(2, 0).sleepingPillow);
		InputProcessingResult result = Swipe(grid, GameInput.SwipeRight);
		Assert.Equal(MoveNotPossibleReason.Sleeping, result.FailedMovements.Single().Reason);
		Assert.Single(result.wakeups);
		Assert.Equal(".,.,3,.", Squares(grid));
	}

	[Fact]
	public void TheSerializerReadsEveryTokenKind()
	{
		// The top row holds a sleeping 1 over an equals-3 objective, then a less-than-4 and a
		// 2-valued objective, and l=5. The middle row holds a sick 2, a hole, a pool and a pillow.
		// The bottom row holds an open shared door and a "|vb" door that reads as closed.
		Grid grid = Parse("1z_=3,<4,>2,l=5\n2s,x,p,s\n^a,^a,|vb,.");
		GridCell first = grid.CellAt(0, 2);
		Assert.True(first.square.number == 1 && first.square.sleeping);
		Assert.Equal(Condition.Type.Equals, first.objective.condition.type);
		Assert.Equal(Condition.Type.LessThan, grid.CellAt(1, 2).objective.condition.type);
		Assert.Null(grid.getPathBlockerRelatedToCell(grid.CellAt(1, 2), PathBlocker.DirectionType.Left));
		Assert.Equal(2, grid.CellAt(2, 2).objective.condition.value);
		Assert.Equal(5, grid.CellAt(3, 2).conditionLock.condition.value);
		Assert.True(grid.CellAt(0, 1).square.sick);
		Assert.True(grid.CellAt(1, 1).isHole);
		Assert.NotNull(grid.CellAt(2, 1).sickPool);
		Assert.NotNull(grid.CellAt(3, 1).sleepingPillow);
		PathBlocker door = grid.getPathBlockerRelatedToCell(grid.CellAt(0, 0), PathBlocker.DirectionType.Up);
		Assert.Same(door, grid.getPathBlockerRelatedToCell(grid.CellAt(1, 0), PathBlocker.DirectionType.Up));
		Assert.True(door.Open && door.size == 2);
		Assert.False(grid.getPathBlockerRelatedToCell(grid.CellAt(2, 0), PathBlocker.DirectionType.Down).Open);
		// CRLF line ends and a trailing newline must not add rows.
		Assert.Equal(2, Parse("1,.\r\n.,=1\r\n").height);
	}

	[Fact]
	public void ASolutionRoundTripsAndUnknownTokensAreSkipped()
	{
		var serializer = new GameObject().AddComponent<LevelSolutionSerializer>();
		// Empty and unknown tokens are dropped and "." reads as ToggleSplit, so five inputs
		// remain, four of them swipes, and writing them back gives ">,<,v,^,.".
		LevelSolution solution = serializer.DeserializeSolutionFromString(">,,x,<,v,^,.\n");
		Assert.Equal(new[] { GameInput.Type.SwipeRight, GameInput.Type.SwipeLeft, GameInput.Type.SwipeDown, GameInput.Type.SwipeUp, GameInput.Type.ToggleSplit }, solution.inputs);
		Assert.Equal(4, solution.NumTurns);
		Assert.Equal(">,<,v,^,.", serializer.SerializeSolutionToString(solution));
	}

	[Fact]
	public void EveryShippedLevelIsSolvedByItsOwnSolution()
	{
		// The array is indexed by the integer value of GameInput.Type, so its order must follow
		// that enum's order.
		var inputs = new[] { GameInput.SwipeUp, GameInput.SwipeDown, GameInput.SwipeLeft, GameInput.SwipeRight };
		string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels"));
		// Exactly 21 level files must ship.
		Assert.Equal(21, files.Length);
		foreach (string file in files)
		{
			var level = new GameObject().AddComponent<LevelSerializer>();
			level.gridSerializer = level.gameObject.AddComponent<GridStringSerializer>();
			level.levelSolutionSerializer = level.gameObject.AddComponent<LevelSolutionSerializer>();
			Level loaded = level.LoadLevelFromMetadata(new LevelMetadata { levelAsset = new TextAsset(File.ReadAllText(file)) });
			int objectives = 0, cleared = 0;
			for (int x = 0; x < loaded.grid.width; x++)
				for (int y = 0; y < loaded.grid.height; y++)
					objectives += loaded.grid.CellAt(x, y).objective != null ? 1 : 0;
			bool split = false;
			foreach (GameInput.Type input in loaded.solution.inputs)
			{
				if (input == GameInput.Type.ToggleSplit)
				{
					split = !split;
					continue;
				}
				// Each swipe runs on the level's own grid, which keeps the changes made by the
				// steps before it.
				InputProcessingResult result = Swipe(loaded.grid, inputs[(int)input], split);
				cleared += result.NumberOfClearedObjectives();
				// Split mode ends after any swipe that performs an action and stays on after one
				// that does nothing, matching the toggle tracked above.
				split = split && !result.WasAnyActionPerformed();
			}
			// The file name is the failure message, so a broken level is named directly.
			Assert.True(objectives > 0 && cleared == objectives, Path.GetFileName(file));
		}
	}
}

/// <summary>
/// Progress, the paywall's decision, the language, the touch gestures and what a touch reaches.
/// </summary>
public class ProgressAndDeviceTests
{
	/// <summary>
	/// The asset is empty and only the index matters; the name differs for each index.
	/// </summary>
	static LevelMetadata Metadata(int index) { return new LevelMetadata { index = index, levelAsset = new TextAsset("") { name = "level" + index } }; }

	[Fact]
	public void ThePlayerKeepsTheFurthestCompletedLevel()
	{
		Game.Reset();
		var solution = new LevelSolution(new[] { GameInput.Type.SwipeUp });
		// Finishing index 3 and then index 1 keeps 3 as the furthest completed level, while 1
		// becomes the last played.
		Player.Current.FinishedLevel(new Level(null, solution, Metadata(3)), solution);
		Player.Current.FinishedLevel(new Level(null, solution, Metadata(1)), solution);
		Assert.Equal(3, Player.Current.LastLevelCompletedIndex);
		Assert.Equal(1, Player.Current.LastLevelPlayedIndex);
		Assert.Contains("LastLevelCompletedIndex\t3", Game.Saved());
	}

	[Fact]
	public void TheLevelManagerStartsAfterTheSavedProgressUnlessAStartIndexIsSet()
	{
		// Completed(4) gives index 5; a set startLevelIndex overrides the saved progress; with no
		// progress the index is -1, the introduction.
		Game.Reset(Game.Completed(4));
		Assert.Equal(5, new GameObject().AddComponent<LevelManager>().CurrentLevelIndex);
		Game.Reset(Game.Completed(4));
		var manager = new GameObject().AddComponent<LevelManager>();
		manager.startLevelIndex = 2;
		Assert.Equal(2, manager.CurrentLevelIndex);
		Game.Reset();
		Assert.Equal(-1, new GameObject().AddComponent<LevelManager>().CurrentLevelIndex);
	}

	static ProgressPaywallBlocker Blocker()
	{
		// A Purchaser is created only when none is current.
		if (Purchaser.Instance == null)
			new GameObject().AddComponent<Purchaser>();
		var go = new GameObject();
		var blocker = go.AddComponent<ProgressPaywallBlocker>();
		blocker.levelManager = go.AddComponent<LevelManager>();
		return blocker;
	}

	[Fact]
	public void ThePaywallNeeds20LevelsNoFullGameANewLevelAndThreeSecondsSinceTheLastOne()
	{
		// Index 18 is too early and 19 shows the paywall; once the full game is bought it no
		// longer shows.
		Game.Reset(Game.Completed(18));
		Assert.False(Blocker().ShouldDisplayPaywallScreen());
		Game.Reset(Game.Completed(19));
		Assert.True(Blocker().ShouldDisplayPaywallScreen());
		Store.ApprovePurchasesForTest();
		Purchaser.Instance.BuyUnlockFullGameProduct();
		Assert.True(Purchaser.Instance.WasUnlockFullGameProductBought());
		Assert.False(Blocker().ShouldDisplayPaywallScreen());

		// After an ad the check is false, and it stays false at a new index 21 until three seconds
		// of game time have passed.
		var game = Game.Start(Game.Completed(19));
		game.Do("wait 3", "click WatchAd");
		ProgressPaywallBlocker blocker = Game.Get<ProgressPaywallBlocker>();
		Assert.False(blocker.ShouldDisplayPaywallScreen());
		LevelManager._currentLevelIndex = 21;
		Assert.False(blocker.ShouldDisplayPaywallScreen());
		Engine.Run(3f);
		Assert.True(blocker.ShouldDisplayPaywallScreen());
	}

	/// <summary>
	/// The locale reaches the game through LC_ALL, which Game.Reset sets before the bootstrap reads
	/// it.
	/// </summary>
	static string Language(string locale)
	{
		Game.Reset("", locale);
		new GameObject().AddComponent<LocalizationBootstrap>();
		return LanguageManager.Instance.GetTextValue("play");
	}

	[Fact]
	public void TheLanguageIsMatchedByCodeThenCodeAndCountryThenLanguageAlone()
	{
		// en_GB and pt_PT lack an exact match and fall back to their language; French is
		// unsupported, logs that, and the labels stay English.
		Assert.Equal("Play", Language("en_GB.UTF-8"));
		Assert.Equal("Jogar", Language("pt_BR.UTF-8"));
		Assert.Equal("Jogar", Language("pt_PT.UTF-8"));
		Assert.Equal("Play", Language("fr_FR.UTF-8"));
		Assert.Contains("Device's language is not supported", Game.Log.ToString());
	}

	/// <summary>
	/// The coroutine is stepped by hand: the first MoveNext starts waiting, the pointer is released
	/// at the given offset from (100, 100), and the second MoveNext yields the input.
	/// </summary>
	static GameInput Touch(float dx, float dy)
	{
		var generator = new GameObject().AddComponent<TouchInputGenerator>();
		var wait = generator.WaitForInput();
		wait.MoveNext();
		generator.OnPointerUp(new PointerEventData { pressPosition = new Vector2(100, 100), position = new Vector2(100 + dx, 100 + dy) });
		wait.MoveNext();
		return (GameInput)wait.Current;
	}

	[Fact]
	public void ATouchUnder20PixelsIsATapAndASwipeGoesAlongItsLongerAxis()
	{
		// 19 px is a tap and 20 px a swipe; (-30, 10) goes left along x, (30, 30) goes up when
		// both axes tie, and (5, -40) goes down.
		Assert.Same(GameInput.ToggleSplit, Touch(19, 0));
		Assert.Same(GameInput.SwipeRight, Touch(20, 0));
		Assert.Same(GameInput.SwipeLeft, Touch(-30, 10));
		Assert.Same(GameInput.SwipeUp, Touch(30, 30));
		Assert.Same(GameInput.SwipeDown, Touch(5, -40));
	}

	[Fact]
	public void AButtonOffTheScreenOrUnderThePopupIsNeitherListedNorPressed()
	{
		var game = Game.Start();
		// Two seconds after Play the Hint button is not on screen yet, so the click fails and no
		// buttons are listed.
		game.Do("wait 1", "click Play", "wait 2", "click Hint");
		Assert.Contains("No active button Hint", Game.Log.ToString());
		Assert.Contains("buttons: \n", game.Screen());
		// While the hint popup is open, only its buttons are listed, and Home under it can be
		// neither pressed nor logged as clicked.
		game.Do("wait 10", "click Hint", "click Home");
		Assert.Contains("No active button Home", Game.Log.ToString());
		Assert.Contains("buttons: Yes, No, BuyHintPack\n", game.Screen());
		Assert.DoesNotContain("Button Clicked / Home", Game.Log.ToString());
	}
}
