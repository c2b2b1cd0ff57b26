// Stand-in server for the MahJong game: it plays the game's scores server, its forum's
// user check, its languages folder, the studio's published-version file and its licence
// server, none of which can be had here. The game reaches it through the standard
// http_proxy setting, so requests arrive in absolute form and are routed on the path only.
//
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5055 \
//       --files DIR --scores FILE --user NAME[,NAME...] [--secret VALUE]

using System.Security.Cryptography;
using System.Text;

string scoresFile = null, filesDir = null, secret = "YOUR_SECRET_KEY";
var forumUsers = new HashSet<string>();
for (int i = 0; i + 1 < args.Length; i++)
{
	switch (args[i])
	{
		case "--scores": scoresFile = args[++i]; break;
		case "--files": filesDir = args[++i]; break;
		case "--secret": secret = args[++i]; break;
		case "--user":
			foreach (var u in args[++i].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				forumUsers.Add(u);
			break;
	}
}

var scores = new List<(string Name, int Score)>();
var winners = new List<(string Email, string Name, int Score)>();
var gate = new object();

if (scoresFile != null)
{
	foreach (var raw in File.ReadAllLines(scoresFile))
	{
		var line = raw.Trim();
		if (line.Length == 0) continue;
		int cut = line.LastIndexOf(' ');
		if (cut <= 0 || !int.TryParse(line[(cut + 1)..], out int score))
			throw new FormatException($"{scoresFile}: expected \"name score\", got \"{raw}\"");
		scores.Add((line[..cut].TrimEnd(), score));
	}
}

bool HashOk(string name, string score, string hash)
{
	var md5 = MD5.HashData(Encoding.UTF8.GetBytes(name + score + secret));
	return hash == Convert.ToHexStringLower(md5);
}

var app = WebApplication.CreateBuilder(args).Build();

app.MapGet("/MahJong/display.php", () =>
{
	var text = new StringBuilder();
	lock (gate)
	{
		int rank = 1;
		foreach (var s in scores.OrderByDescending(s => s.Score))
			text.Append($"{rank++} {s.Name} {s.Score}\n");
	}
	return Results.Text(text.ToString(), "text/plain; charset=utf-8");
});

app.MapGet("/MahJong/addscore.php", (string name, string score, string hash) =>
{
	if (name != null && HashOk(name, score, hash) && int.TryParse(score, out int value))
		lock (gate) scores.Add((name, value));
	return Results.Text("");
});

app.MapGet("/MahJong/addwinner.php", (string email, string name, string score, string hash) =>
{
	if (name != null && HashOk(name, score, hash) && int.TryParse(score, out int value))
		lock (gate) winners.Add((email, name, value));
	return Results.Text("");
});

app.MapPost("/forum/validuser.php", async (HttpRequest request) =>
{
	string user = request.HasFormContentType ? (await request.ReadFormAsync())["forum_user"].ToString() : "";
	return Results.Text(forumUsers.Contains(user) ? "EXISTS" : "CLEAR");
});

IResult ServeFile(string file)
{
	bool plain = !string.IsNullOrEmpty(file) && !file.Contains("..") && file.IndexOfAny(['/', '\\']) < 0;
	if (filesDir == null || !plain) return Results.NotFound();
	var path = Path.Combine(filesDir, file);
	return File.Exists(path) ? Results.File(Path.GetFullPath(path), "application/octet-stream") : Results.NotFound();
}
app.MapGet("/MacJong/Languages/{file}", (string file) => ServeFile(file));
app.MapGet("/MacJong/downloads/{file}", (string file) => ServeFile(file));

// Everything else, the licence server's addresses among them.
app.MapFallback("{*path}", () => Results.Text("Refused", statusCode: 403));

app.Run();
