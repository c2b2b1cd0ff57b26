/*
 * Runs the game against a local HTTP server process for global scores, forum posting, language and
 * version checks and the licence check, and once with no server at all. Server is created once for
 * all of OnlineTests through xUnit's class fixture. It writes a temporary folder of scores, a
 * language list and file and a version file, starts the server's DLL with dotnet on a free
 * loopback port, and waits until it answers. Each test points a Game at that address as its proxy,
 * drives it with scripted commands and clicks, and checks the text the game prints.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The stand-in server of stubs/, started on a free loopback port with its scores, forum user and files.
public sealed class Server : IDisposable
{
	/// <summary>
	/// Kept so Dispose can end the server.
	/// </summary>
	private readonly Process process;
	/// <summary>
	/// Handed to each Game as its proxy; set only after the process has been started.
	/// </summary>
	public readonly string Proxy;

	public Server()
	{
		string folder = Directory.CreateTempSubdirectory("mahjong-server").FullName;
		// Player1 100 up to Player12 1200, plus Bob Smith 3400, so the best score is 3,400 and the
		// list runs past ten ranks.
		File.WriteAllLines(Path.Combine(folder, "scores.txt"), Enumerable.Range(1, 12).Select(i => $"Player{i} {i * 100}").Append("Bob Smith 3400"));
		// The languages server lists only the language it has changed, fewer lines than the game keeps.
		File.WriteAllText(Path.Combine(folder, "version.txt"), "French,2\n");
		File.WriteAllText(Path.Combine(folder, "French.txt"), "Tiles & Table = Tuiles et tapis\n");
		File.WriteAllText(Path.Combine(folder, "mayorversion.txt"), "2\n");
		// Binding port 0 lets the operating system pick a free port, and the listener is stopped
		// at once so the server can bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Swapping only that part of the tests' output path keeps the configuration and framework
		// folders, so the server must be built with the same ones.
		string dll = Path.Combine(AppContext.BaseDirectory.Replace("/tests/bin/", "/stubs/Server/bin/"), "Server.dll");
		process = Process.Start(new ProcessStartInfo("dotnet") { ArgumentList = { dll, "--urls", $"http://127.0.0.1:{port}", "--files", folder, "--scores", Path.Combine(folder, "scores.txt"), "--user", "Alice" }, RedirectStandardOutput = true });
		Proxy = $"http://127.0.0.1:{port}";
		using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(1) };
		// With a 1 s timeout and a 100 ms sleep after each failure, the wait lasts at most about
		// 110 s before the TimeoutException.
		for (int tries = 0; tries < 100; tries++)
		{
			// Wait wraps a failed request in AggregateException, and the first answer returns from
			// the constructor.
			try { client.GetStringAsync(Proxy + "/MahJong/display.php").Wait(); return; }
			catch (AggregateException) { Thread.Sleep(100); }
		}
		throw new TimeoutException("the stand-in server did not start");
	}

	/// <summary>
	/// Kill(true) ends the whole process tree, not only the dotnet host.
	/// </summary>
	public void Dispose() => process.Kill(true);
}

public class OnlineTests : IClassFixture<Server>
{
	private readonly Server server;
	public OnlineTests(Server server) { this.server = server; }

	[Fact]
	public void TheScoresSceneListsTheGlobalScoresBestFirstAndScrollsByTouchOnPhones()
	{
		using Game game = new Game(proxy: server.Proxy, args: new[] { "--platform", "Android" });
		string gui = game.Run("scene Scores", "wait 0.5", "gui");
		// The ranks fill one label, separated by blank lines.
		Assert.Contains("\"\\n1\\n\\n2\\n\\n3\\n\\n4\\n\\n5\\n\\n6\\n\\n7\\n\\n8\\n\\n9\\n\\n10\\n\\n11", gui);
		// The names of ranks past 9 come whole (Alice is there once a score has been posted).
		Assert.Matches(@"""\\n( Alice\\n\\n)? Bob Smith\\n\\n Player12\\n\\n Player11\\n\\n Player10\\n\\n Player9\\n\\n Player8\\n\\n Player7\\n\\n Player6\\n\\n Player5\\n\\n Player4\\n\\n Player3", gui);
		// Scores are printed with group separators, so 3400 shows as 3,400.
		Assert.Contains("\\n3,400\\n\\n1,200\\n\\n1,100", gui);
		// With the Android platform a touch moved 40 pixels scrolls the list to (0, 40).
		Assert.Contains("ScrollView 440,180 480x463 \"\" = (0, 40)", game.Run("touch moved 10 10 0 40", "frames 1", "gui"));
	}

	[Fact]
	public void AScoreIsPostedForAUserTheForumKnowsAndAnUnknownOneIsAskedToRegister()
	{
		using Game game = new Game(proxy: server.Proxy, args: new[] { "--seed", "5" });
		game["GUIAbout", "unlocked"] = true;
		game.Start("Relax Mode");
		game.Play(100);
		Assert.Contains("Scene: Scores", game.Run("wait 5.5"));
		game.Click("Username");
		game.Run("type Mallory");
		game.Click("Post");
		// Mallory is refused because the server was started knowing only Alice.
		Assert.Contains("This name is not registered", game.Run("wait 0.5", "gui"));
		Assert.Contains("Open URL: http://www.mahjong-scores.example/Forums/register.html", game.Click("Register"));
		// The name field now shows Mallory, so it is clicked by that text.
		game.Click("Mallory");
		game.Run("type Alice");
		game.Click("Post");
		string gui = game.Run("wait 2", "gui");
		Assert.Contains(" Alice\\n", gui);
		Assert.Contains($"{game["CreateTiles", "score"]:n0}", gui);
		// Once the score is posted the Post button is gone.
		Assert.DoesNotContain("\"Post\"", gui);
	}

	[Fact]
	public void WithNoServerTheScoresSceneSaysThatItNeedsAConnection()
	{
		using Game game = new Game();
		// No proxy is given, so there is no server to reach.
		Assert.Contains("\"An internet connection is needed to see the global scores.\"", game.Run("scene Scores", "wait 0.5", "gui"));
	}

	[Fact]
	public void ANewerLanguageIsFetchedAndLoadedAndANewerVersionOffersItsDownload()
	{
		using Game game = new Game(proxy: server.Proxy, args: new[] { "--platform", "OSXPlayer" });
		// version.txt lists French at version 2, so at startup the game replaces its French file
		// with the server's one line.
		Assert.Equal("Tiles & Table = Tuiles et tapis\n", File.ReadAllText(Path.Combine(game.Folder, "Languages/French.txt")));
		Assert.Equal(true, game["LanguageManager", "allDone"]);
		game.Run("scene Settings");
		game.Click("Flag French");
		Assert.Contains("\"Tuiles et tapis\"", game.Run("frames 1", "gui"));
		// The OSXPlayer platform picks the Mac download when mayorversion.txt gives 2.
		Assert.Contains("Open URL: http://www.studio.example/MacJong/downloads/MacOSX/MacJong.zip", game.Click("Download New Version"));
	}

	[Fact]
	public void TheLicenceServersRefusalLeavesNoCoinAndChargesNothing()
	{
		using Game game = new Game(proxy: server.Proxy, args: new[] { "--seed", "2" });
		// One koin is set before the game starts, and the server refuses the licence.
		game["GUIAbout", "koins"] = 1;
		game.Start();
		game.Play(20);
		Assert.DoesNotContain("Sound: Koin", game.Run("wait 1"));
		Assert.Equal(0, game["GUIAbout", "koins"]);
		Assert.Equal(false, game["GUIAbout", "coincharged"]);
		Tile[] pair = Game.FreePair(game.Tiles());
		// Matching a free pair after the refusal leads to the About scene.
		Assert.Contains("Scene: About", game.Run(pair[0].Command, pair[1].Command, "wait 0.4"));
	}
}
