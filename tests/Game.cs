using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the game as example/ starts it, in its own load context (so its static fields start
// fresh) with its own home folder, driven by the console's commands.
public sealed class Game : IDisposable
{
	private readonly AssemblyLoadContext context = new Loader();
	private readonly StringWriter output = new StringWriter();
	private readonly object host;
	private readonly MethodInfo execute;
	public readonly string Home;
	public readonly string Started;

	public Game(string home = null, string proxy = "http://127.0.0.1:9", params string[] args)
	{
		Home = home ?? Directory.CreateTempSubdirectory("mahjong").FullName;
		Environment.SetEnvironmentVariable("HOME", Home);
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Type hostType = context.LoadFromAssemblyName(new AssemblyName("example")).GetType("Host");
		host = Activator.CreateInstance(hostType, args, output);
		execute = hostType.GetMethod("Execute");
		Started = output.ToString();
	}

	public string Folder => FolderIn(Home);
	public static string FolderIn(string home) => Path.Combine(home, "Library/Application Support/quabeTix Games/MahJong");

	public string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands) execute.Invoke(host, new object[] { command });
		return output.ToString();
	}

	// The game's own static fields, for a test that reaches a job behind the licence or reads a count.
	public object this[string type, string field]
	{
		get => Field(type, field).GetValue(null);
		set => Field(type, field).SetValue(null, value);
	}

	private FieldInfo Field(string type, string field) => context.LoadFromAssemblyName(new AssemblyName("MahJong")).GetType(type).GetField(field);

	// Clicks the middle of the first control drawn whose text (or skin) is the one given.
	public string Click(string text)
	{
		Match control = Regex.Match(Run("gui"), @"^\w+ (-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+) """ + Regex.Escape(text) + @"""|^\w+ (-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+) .*\[" + Regex.Escape(text) + @"\]$", RegexOptions.Multiline);
		Assert.True(control.Success, "no control " + text);
		float[] v = control.Groups.Cast<Group>().Skip(1).Where(g => g.Success).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
		return Run($"click {(v[0] + v[2] / 2).ToString(CultureInfo.InvariantCulture)} {(v[1] + v[3] / 2).ToString(CultureInfo.InvariantCulture)}");
	}

	// Goes to the settings, clicks the controls named there and starts the Game scene.
	public string Start(params string[] controls)
	{
		Run("scene Settings");
		foreach (string control in controls) Click(control);
		return Run("scene Game");
	}

	public List<Tile> Tiles() => Regex.Matches(Run("objects"), @"^Tile\(Clone\) .* cell (\d+) (\d+) (\d+) (shown|hidden) ""\w+ (\d+)"" (.*)$", RegexOptions.Multiline)
		.Select(m => new Tile(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[5].Value), m.Groups[4].Value == "shown", m.Groups[6].Value)).ToList();

	// A pair of shown free tiles of one face, by the game's rule: nothing above, and the left or the right cell empty.
	public static Tile[] FreePair(List<Tile> tiles)
	{
		List<Tile> shown = tiles.Where(t => t.Shown).ToList();
		bool Taken(int col, int row, int floor) => shown.Any(t => t.Col == col && t.Row == row && t.Floor == floor);
		List<Tile> free = shown.Where(t => !Taken(t.Col, t.Row, t.Floor + 1) && (!Taken(t.Col - 1, t.Row, t.Floor) || !Taken(t.Col + 1, t.Row, t.Floor))).ToList();
		return free.GroupBy(t => t.Face).Where(g => g.Count() > 1).Select(g => g.Take(2).ToArray()).FirstOrDefault();
	}

	// Matches free pairs until the board is cleared or blocked, or the count is reached.
	public int Play(int most)
	{
		int matched = 0;
		for (Tile[] pair; matched < most && (pair = FreePair(Tiles())) != null; matched++) Run(pair[0].Command, pair[1].Command, "wait 0.4");
		return matched;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("http_proxy", null);
		try { Directory.Delete(Home, true); } catch (IOException) { }
	}

	private sealed class Loader : AssemblyLoadContext
	{
		public Loader() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name is "example" or "MahJong" or "UnityEngine" ? LoadFromAssemblyPath(path) : null;
		}
	}
}

public record Tile(int Col, int Row, int Floor, int Face, bool Shown, string Colour)
{
	public string Command => $"tile {Col} {Row} {Floor}";
}
