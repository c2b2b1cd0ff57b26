/*
 * Clears a Relax Mode board with a fixed seed, checks its score in the scores scene and in the
 * local top ten, then opens a second Game on the same home folder.
 */
using System.Text.RegularExpressions;
using Xunit;

// A cleared board, its score and the local top ten, through the scenes of example/.
public class ScoresTests
{
	[Fact]
	public void AClearedBoardIsScoredAndKeptInTheLocalTopTenBetweenRuns()
	{
		using Game game = new Game(args: new[] { "--seed", "5" });
		game["GUIAbout", "unlocked"] = true;
		game.Start("Relax Mode");
		game.Play(100);
		Assert.Contains("\"Gong Cleared English\"", game.Run("gui"));
		int score = (int)game["CreateTiles", "score"];
		Assert.InRange(score, 1000, 999999);
		Assert.Contains("Scene: Scores", game.Run("wait 5"));
		Assert.Contains($"\"Your Score: {score}\"", game.Run("frames 1", "gui"));
		game.Click("Local");
		// The doubled braces in the interpolated pattern keep {4} as a regex count, matching a
		// four-digit year.
		Assert.Matches($@"""1\. +\d\d/\d\d/\d{{4}} +{score}""", game.Run("frames 1", "gui"));

		using Game next = new Game(game.Home);
		next.Run("scene Scores");
		next.Click("Local");
		string local = next.Run("frames 1", "gui");
		Assert.Matches($@"""1\. +[\d/]+ +{score}""", local);
		// The second run shows no rank 2, so the score was saved once.
		Assert.DoesNotMatch(@"""2\. ", local);
	}
}
