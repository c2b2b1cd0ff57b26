/*
 * Drives the settings scene: toggles the set, table, render, instructions and language and checks
 * the game scene, checks which level or mode changes start a new game, and loads a one-key French
 * file to check the fallback to English keys and the shaping of Arabic text.
 */
using Xunit;

// The settings screen and the languages, through the scenes of example/.
public class SettingsTests
{
	[Fact]
	public void SettingsChangeTheSetTheTableTheRenderTheSoundsTheInstructionsAndTheLanguage()
	{
		using Game game = new Game();
		game.Run("scene Settings");
		game.Click("Tiles & Table");
		string objects = game.Run("frames 1", "objects");
		Assert.Contains("Cards Phoenix", objects);
		Assert.DoesNotContain("Cards Shanghai", objects);
		game.Click("");
		game.Run("click 228 590");
		game.Click("Show Table");
		game.Click("Faster Render");
		game.Click("Show Instructions");
		Assert.DoesNotContain("Download New Version", game.Run("gui"));
		game.Click("Flag French");
		// No French file was written in this test, so this text comes from the game's own French
		// texts.
		Assert.Contains("\"Difficulté\"", game.Run("frames 1", "gui"));
		Assert.Contains("Sound: Gong Intro (volume 0.5)", game.Run("scene Game"));
		Assert.Contains("Sound: Intro Music (volume 0.1)", game.Run("scene Intro"));
		game.Run("scene Game");
		objects = game.Run("objects");
		Assert.Matches(@"Tile\(Clone\) .* ""Phoenix \d\d""", objects);
		// The toggles clicked above show here as no Table object, soft shadows and, below, no
		// instructions back button.
		Assert.DoesNotContain("Table ", objects);
		Assert.Contains("shadows Soft", objects);
		Assert.DoesNotContain("Instructions Back", game.Run("gui"));
	}

	[Fact]
	public void ANewGameStartsWhenTheLevelOrTheModeChangesAndNotWhenRelaxModeIsSwitchedBackAtOnce()
	{
		using Game game = new Game();
		game.Start();
		game.Play(1);
		// Switching Relax Mode on and straight off starts no new game, so the played tiles stay
		// hidden.
		Assert.DoesNotContain("Gong Intro", game.Start("Relax Mode", "Relax Mode"));
		Assert.Contains(game.Tiles(), t => !t.Shown);
		Assert.Contains("Gong Intro", game.Start("Relax Mode"));
		game.Play(1);
		Assert.Contains("Gong Intro", game.Start("Insane"));
		Assert.All(game.Tiles(), t => Assert.True(t.Shown));
	}

	[Fact]
	public void ArabicTextIsJoinedForDisplayAndAMissingKeyShowsTheKey()
	{
		string home = Directory.CreateTempSubdirectory("mahjong").FullName;
		string languages = Path.Combine(Game.FolderIn(home), "Languages");
		Directory.CreateDirectory(languages);
		// Only one key is given, so Difficulty has no French text and shows its English key.
		File.WriteAllText(Path.Combine(languages, "French.txt"), "Tiles & Table = Tuiles et table\n");
		using Game game = new Game(home);
		game.Run("scene Settings");
		game.Click("Flag French");
		string french = game.Run("frames 1", "gui");
		Assert.Contains("\"Tuiles et table\"", french);
		Assert.Contains("\"Difficulty\"", french);
		game.Click("Flag Arabic");
		// Only the second line of the gui output is checked.
		string arabic = game.Run("frames 1", "gui").Split('\n')[1];
		// Characters from U+FE70 to U+FEFF and none from U+0600 to U+06FF mean the text was shaped
		// into joined presentation forms.
		Assert.Contains(arabic, c => c >= '\uFE70' && c <= '\uFEFF');
		Assert.DoesNotContain(arabic, c => c >= '\u0600' && c <= '\u06FF');
	}
}
