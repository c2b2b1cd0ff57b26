/*
 * Each test starts a fresh run through Game, sends console commands and checks what they print:
 * sounds, scene changes, the gui listing of drawn controls, and the tiles that Game.Tiles parses
 * from the objects listing. NewGame starts with the default settings, while a test that needs a
 * level or mode passes that control's text to Start. Game's indexer reads or sets the game's
 * static fields. Find looks a tile up again by its cell, because a listing taken earlier keeps
 * stale colour and shown state.
 */
using System.Text.RegularExpressions;
using Xunit;

// The jobs of a game through the scenes of example/, played from its console.
public class GameTests
{
	private static Game NewGame(params string[] args)
	{
		Game game = new Game(args: args);
		game.Start();
		return game;
	}

	/// <summary>
	/// First output line that begins with the prefix, or null if none does.
	/// </summary>
	private static string Line(string output, string start) => output.Split('\n').FirstOrDefault(l => l.StartsWith(start));
	/// <summary>
	/// Single throws unless exactly one listed tile has that cell, so a matched tile must stay
	/// listed, only hidden.
	/// </summary>
	private static Tile Find(Game game, Tile tile) => game.Tiles().Single(t => t.Col == tile.Col && t.Row == tile.Row && t.Floor == tile.Floor);

	[Fact]
	public void StartInstallsTheLanguagesLogsTheStartAndCountsTheRun()
	{
		using Game first = new Game();
		Assert.Contains("Scene: Intro", first.Started);
		Assert.Contains("Sound: Intro Music (volume 0.5)", first.Started);
		Assert.Equal(12, Directory.GetFiles(Path.Combine(first.Folder, "Languages")).Length);
		Assert.Equal("Username", first["GUISettingss", "username"]);
		using Game second = new Game(first.Home);
		string log = File.ReadAllText(Path.Combine(first.Folder, "Logs/MahJong.log"));
		// The second Game reuses the first home, so the log holds run 0 with its start and device
		// lines, then run 1.
		Assert.Matches("run 0: Start Game\n.*run 0: Device .*; 1280x800\n.*run 1: Start Game\n", log);
	}

	[Theory]
	[InlineData("Normal", 3)]
	[InlineData("Hard", 4)]
	[InlineData("Insane", 5)]
	public void NewGameDealsPairsOfEachFaceOnTheLayoutOfItsLevel(string level, int range)
	{
		using Game game = new Game();
		Assert.Contains("Sound: Gong Intro", game.Start(level));
		List<Tile> tiles = game.Tiles();
		Assert.NotEmpty(tiles);
		Assert.All(tiles.GroupBy(t => t.Face), face => Assert.Equal(0, face.Count() % 2));
		// Floor 0 tiles lie strictly within 2*range columns of 9.5 and range rows of 4.5 (for
		// Normal, range 3: columns 4 to 15, rows 2 to 7); higher tiles rest on a tile in the same
		// cell one floor down.
		Assert.All(tiles, t => Assert.True(t.Shown && (t.Floor == 0
			? Math.Abs(t.Col - 9.5) < 2 * range && Math.Abs(t.Row - 4.5) < range
			: tiles.Any(b => b.Col == t.Col && b.Row == t.Row && b.Floor == t.Floor - 1))));
		Assert.Matches(@"Table Shanghai .* shown", game.Run("objects"));
	}

	[Fact]
	public void InstructionsStayUntilAKeyAndTheBoardComesBackAsItWas()
	{
		using Game game = NewGame();
		Assert.Contains("\"How to Play\"", game.Run("frames 10", "gui"));
		Assert.DoesNotContain("\"How to Play\"", game.Run("key x", "gui"));
		game.Play(1);
		List<Tile> before = game.Tiles();
		Assert.Contains(before, t => !t.Shown);
		// No Gong Intro and the same tiles, colour aside and compared as sets, show that the board
		// is kept and not dealt again.
		Assert.DoesNotContain("Gong Intro", game.Run("scene Settings", "scene Game"));
		Assert.Equal(before.Select(t => t with { Colour = "" }).OrderBy(t => t.ToString()), game.Tiles().Select(t => t with { Colour = "" }).OrderBy(t => t.ToString()));
	}

	[Fact]
	public void FreeTilesAreSelectedDeselectedAndMatchedAndABlockedOneDoesNothing()
	{
		using Game game = NewGame();
		List<Tile> tiles = game.Tiles();
		Tile[] pair = Game.FreePair(tiles);
		// A tile with another directly above it is blocked by the free rule, so clicking it prints
		// nothing and leaves it white.
		Tile blocked = tiles.First(t => tiles.Any(a => a.Col == t.Col && a.Row == t.Row && a.Floor == t.Floor + 1));
		Assert.Equal("", game.Run(blocked.Command));
		Assert.Equal("RGBA(1, 1, 1, 1)", Find(game, blocked).Colour);
		Assert.Contains("Sound: Tile Select", game.Run(pair[0].Command));
		Assert.Equal("RGBA(0.5, 0.5, 0.5, 0)", Find(game, pair[0]).Colour);
		game.Run(pair[0].Command);
		Assert.Equal("RGBA(1, 1, 1, 1)", Find(game, pair[0]).Colour);
		int count = (int)game["CreateTiles", "tilecount"];
		game.Run(pair[0].Command);
		Assert.Contains("Sound: Tile Match", game.Run(pair[1].Command, "wait 0.4"));
		Assert.False(Find(game, pair[0]).Shown || Find(game, pair[1]).Shown);
		Assert.Equal(count - 2, game["CreateTiles", "tilecount"]);
	}

	[Fact]
	public void HintLightsAFreeTileOfTheSameFaceAndAddsTwentySeconds()
	{
		using Game game = new Game();
		// Clicking Relax Mode switches to timed mode, as the timer test shows, so the hint's
		// twenty seconds show on the timer as 00:20.
		game.Start("Relax Mode");
		game.Run("key x");
		List<Tile> tiles = game.Tiles();
		Tile[] pair = Game.FreePair(tiles);
		game.Run(pair[0].Command);
		string shown = game.Run("key h", "objects", "gui");
		Match halo = Regex.Match(shown, @"Halo at \(([\d.]+), ([\d.]+), ([\d.]+)\) .* light on");
		Assert.True(halo.Success, shown);
		// The halo sits at x = col * 2.15, y = floor + 0.5, z = row * 3.08; for example col 10,
		// row 4, floor 1 gives (21.5, 1.5, 12.32).
		Tile hinted = tiles.Single(t => Math.Abs(t.Col * 2.15 - double.Parse(halo.Groups[1].Value)) < 0.01 && Math.Abs(t.Row * 3.08 - double.Parse(halo.Groups[3].Value)) < 0.01 && t.Floor + 0.5 == double.Parse(halo.Groups[2].Value));
		Assert.Equal(pair[0].Face, hinted.Face);
		Assert.NotEqual(pair[0], hinted);
		Assert.Contains("\"Time : 00:20\"", shown);
		Assert.Contains("\"Time : 00:40\"", game.Run("touch began 10 10 0 0 2", "frames 1", "gui"));
	}

	[Fact]
	public void UndoBringsTheLastPairBackByKeyCommandZAndThreeFingerSwipe()
	{
		using Game game = NewGame();
		Assert.Contains("Sound: Nothing To Undo", game.Run("key u", "wait 0.5"));
		// Undo by key u, by key z with left cmd held, and by three touches moved from y 100 to
		// 300.
		string[][] undos = { new[] { "key u" }, new[] { "hold left cmd 1", "key z" },
			new[] { "touch began 100 100", "touch began 150 100", "touch began 200 100", "frames 1", "touch moved 100 300", "touch moved 150 300", "touch moved 200 300", "frames 1", "touch ended 100 300", "touch moved 150 300", "touch moved 200 300", "frames 1" } };
		foreach (string[] undo in undos)
		{
			Tile[] pair = Game.FreePair(game.Tiles());
			game.Run(pair[0].Command, pair[1].Command, "wait 0.4");
			Assert.False(Find(game, pair[0]).Shown);
			Assert.Contains("Sound: Undo", game.Run(undo.Append("wait 0.5").ToArray()));
			Assert.True(Find(game, pair[0]).Shown && Find(game, pair[1]).Shown);
		}
	}

	[Fact]
	public void ABlockedBoardIsDealtAgainInRelaxModeAndStartsANewGameInTimedMode()
	{
		using Game relax = NewGame("--seed", "1");
		relax["GUIAbout", "unlocked"] = true;
		List<Tile> left = null;
		// Before each match, left takes the shown tiles minus the pair, so after the loop it holds
		// the tiles of the blocked board.
		for (Tile[] pair; (pair = Game.FreePair(relax.Tiles())) != null; relax.Run(pair[0].Command, pair[1].Command, "wait 0.4"))
			left = relax.Tiles().Where(t => t.Shown).Except(pair).ToList();
		Assert.Contains("\"Gong Blocked English\"", relax.Run("gui"));
		// Each floor is dealt again in pairs: a floor with an odd count keeps one tile fewer.
		int pairs = left.GroupBy(t => t.Floor).Sum(floor => floor.Count() / 2);
		relax.Run("wait 2.5");
		List<Tile> dealt = relax.Tiles();
		// For example, a blocked board with 5 tiles on floor 0 and 2 on floor 1 gives 2 + 1 pairs,
		// so 6 tiles are dealt again.
		Assert.Equal(2 * pairs, dealt.Count(t => t.Shown));
		Assert.NotNull(Game.FreePair(dealt));

		using Game timed = new Game(args: new[] { "--seed", "1" });
		timed["GUIAbout", "unlocked"] = true;
		timed.Start("Relax Mode");
		timed.Play(100);
		Assert.Contains("\"Gong Restart English\"", timed.Run("gui"));
		Assert.Contains("Scene: Game", timed.Run("wait 2.5"));
		Assert.All(timed.Tiles(), t => Assert.True(t.Shown));
	}

	[Fact]
	public void TheTrialEndsInTheAboutSceneAfterTwentyMatches()
	{
		using Game game = NewGame("--seed", "2");
		// Nineteen matches and a second's wait stay in the Game scene, and the twentieth match
		// moves to About.
		Assert.Equal(19, game.Play(19));
		Assert.DoesNotContain("Scene: About", game.Run("wait 1"));
		Tile[] pair = Game.FreePair(game.Tiles());
		Assert.Contains("Scene: About", game.Run(pair[0].Command, pair[1].Command, "wait 0.4"));
	}

	[Fact]
	public void TheTimerAndTheTilesCountShowInTimedModeOnly()
	{
		using Game relax = NewGame();
		Assert.DoesNotContain("Time :", relax.Run("wait 1", "gui"));
		using Game timed = new Game();
		timed.Start("Relax Mode");
		string gui = timed.Run("wait 1.1", "gui");
		Assert.Contains("\"Time : 00:01\"", gui);
		Assert.Contains($"\"Tiles : {timed.Tiles().Count}\"", gui);
	}

	[Fact]
	public void TheCameraTurnsZoomsAndResetsByKeysMouseAndWheel()
	{
		using Game game = NewGame();
		Assert.Contains("Main Camera at (20.43, 30, 13.86) turned (90, 0, 0)", game.Run("frames 1", "objects"));
		// Down and left held for 10 frames turn x from 90 to 80 and y from 0 to 10, a degree a
		// frame each; the right mouse button with Mouse X at 1 turns y back a degree a frame.
		Assert.Contains("turned (80, 10, 0)", game.Run("hold down 10", "hold left 10", "frames 10", "objects"));
		Assert.Contains("turned (80, 5, 0)", game.Run("hold mouse1 5", "axis Mouse X 1 5", "frames 5", "objects"));
		// After key c resets the camera, a raises it from 30 to 40 in 10 frames, z lowers it to
		// 20, and the wheel lowers it from 30 to 27.67 in 4 frames.
		Assert.Contains("Main Camera at (20.43, 40, 13.86) turned (90, 0, 0)", game.Run("key c", "hold a 10", "frames 10", "objects"));
		Assert.Contains("Main Camera at (20.43, 20, 13.86)", game.Run("hold z 30", "frames 30", "objects"));
		Assert.Contains("Main Camera at (20.43, 30, 13.86)", game.Run("key c", "objects"));
		Assert.Contains("Main Camera at (20.43, 27.67, 13.86)", game.Run("axis Mouse ScrollWheel 1 4", "frames 4", "objects"));
	}

	[Fact]
	public void TheInitialTurnStopsAtATouchAndFingersTurnAndPinchOnPhones()
	{
		using Game game = new Game(args: new[] { "--platform", "Android" });
		game.Start("Initial Animation");
		game.Run("frames 50");
		string turning = Line(game.Run("objects"), "Main Camera");
		Assert.Contains("turned (87.96, 339.6, 0)", turning);
		string stopped = Line(game.Run("touch stationary 10 10", "frames 1", "objects"), "Main Camera");
		Assert.Equal(stopped, Line(game.Run("frames 5", "objects"), "Main Camera"));
		Assert.Contains("turned (77.92, 349.2, 0)", game.Run("touch moved 10 10 10 10", "frames 1", "objects"));
		// One finger moved by 10,10 turns x down by 10.04 and y up by 9.6; two fingers spreading
		// from 200 to 300 pixels apart move the camera to (21.52, 27.38, 8.1).
		Assert.Contains("Main Camera at (21.52, 27.38, 8.1)", game.Run("touch moved 100 100", "touch moved 300 100", "frames 1", "touch moved 50 100", "touch moved 350 100", "frames 1", "objects"));
	}

	[Fact]
	public void TitleLettersLightUpAndTurnWhileTheMouseIsOverThem()
	{
		using Game game = new Game();
		string over = Line(game.Run("hover Letter M", "wait 0.5", "objects"), "Letter M");
		// While hovered, the letter turns about y and its red channel starts with 0.98; five
		// seconds after the mouse leaves, its colour is back to (0.8, 0.6, 0.2, 1).
		Assert.Matches(@"turned \(0, [1-9]\d*(\.\d+)?, 0\) shown ""Letter M"" RGBA\(0\.98", over);
		Assert.Contains("RGBA(0.8, 0.6, 0.2, 1)", Line(game.Run("leave Letter M", "wait 5", "objects"), "Letter M"));
	}
}
