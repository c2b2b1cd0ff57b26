// The game's start: builds the scenes, starts the frame loop on Intro and reads commands from
// standard input, one a line, printing what each one shows (see the README for the commands).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives one headless session: the constructor sets folders and options and runs Intro's first
/// frames, then each Execute call turns one command into engine input and frames.
/// </summary>
public class Host
{
	private readonly TextWriter output;

	public Host(string[] args, TextWriter output)
	{
		this.output = output;
		Engine.Output = output;
		// As under the engine's own runtime, the scripts' "Personal" folder is the home folder.
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
		// The data folders and the PlayerPrefs file share this path, so saved preferences last
		// between runs.
		string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Application Support/quabeTix Games/MahJong");
		Application.dataPath = folder;
		Application.persistentDataPath = folder;
		PlayerPrefs.FilePath = Path.Combine(folder, "PlayerPrefs.txt");
		// Options are read as name and value pairs. A last name with no value is skipped, and an
		// unknown name throws before any scene loads; "--screen 1024x768" sets a 1024 by 768
		// screen.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
			else if (args[i] == "--screen") Screen.SetResolution(int.Parse(args[i + 1].Split('x')[0]), int.Parse(args[i + 1].Split('x')[1]), false);
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
			else throw new ArgumentException("unknown option " + args[i]);
		}
		// Scenes must be registered before LoadScene, which builds Intro at once. The 50 frames
		// (50 × 0.02 = 1 second of game time) let Start and the first coroutine steps run before
		// the first prompt.
		Scenes.Register();
		Engine.LoadScene("Intro");
		Frames(50);
	}

	public static void Main(string[] args)
	{
		Host host = new Host(args, Console.Out);
		string line;
		do
		{
			Console.Write("> ");
			line = Console.ReadLine();
		}
		while (line != null && host.Execute(line));
		PlayerPrefs.Save();
	}

	// Runs one command; false after quit.
	public bool Execute(string line)
	{
		// Repeated spaces collapse, and rest rejoins the words after the command with single
		// spaces, so names may hold spaces.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "scene": Engine.LoadScene(rest); Frames(1); break;
				case "frames": Frames(int.Parse(words[1])); break;
				// Seconds become frames: "wait 0.5" gives 0.5 / 0.02 = 25 frames.
				case "wait": Frames((int)Math.Round(Number(words[1]) / Engine.Step)); break;
				case "key": Input.Hold(rest, 1); Frames(1); break;
				// The last word is the frame count and the words before it the key, so "hold left
				// shift 3" holds "left shift" for 3 frames.
				case "hold": Input.Hold(string.Join(" ", words.Skip(1).SkipLast(1)), int.Parse(words[^1])); break;
				case "axis": Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(2)), Number(words[^2]), int.Parse(words[^1])); break;
				case "click": GUI.Click(Number(words[1]), Number(words[2])); Input.Hold("mouse0", 1); Frames(1); break;
				case "type": GUI.Type(rest); Frames(1); break;
				case "tile": Tile(int.Parse(words[1]), int.Parse(words[2]), int.Parse(words[3])); break;
				case "hover": Mouse(rest, "OnMouseEnter"); break;
				case "leave": Mouse(rest, "OnMouseExit"); break;
				case "touch": Touch(words); break;
				case "gui": foreach (GUIControl control in GUI.Drawn) output.WriteLine(control); break;
				case "objects": foreach (GameObject shown in Engine.Objects.Where(o => o.transform.parent == null)) output.WriteLine(Describe(shown)); break;
				default: output.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			// Only parse, index and argument errors become this reply; other exceptions leave
			// Execute.
			output.WriteLine("Bad command: " + line.Trim());
		}
		return true;
	}

	private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	private static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	// A click on the tile at a board cell: OnMouseDown on the object there whose collider is on.
	private void Tile(int col, int row, int floor)
	{
		// Board cells are 2.15 units apart in x and 3.08 in z, and a floor is one unit up, so cell
		// 2 1 0 lies at (4.3, 0, 3.08).
		Vector3 cell = new Vector3(col * 2.15f, floor, row * 3.08f);
		// Matches within 0.01 on each axis; tiles whose BoxCollider is disabled are passed over.
		GameObject tile = Engine.Objects.FirstOrDefault(o => o.GetComponent<TileController>() != null && o.GetComponent<BoxCollider>().enabled
			&& Math.Abs(o.transform.position.x - cell.x) < 0.01f && Math.Abs(o.transform.position.y - cell.y) < 0.01f && Math.Abs(o.transform.position.z - cell.z) < 0.01f);
		// mouse0 is pressed even when no tile matches, so the next frame still sees a click.
		Input.Hold("mouse0", 1);
		if (tile == null) output.WriteLine($"No tile at {col} {row} {floor}");
		else Engine.SendMouse(tile, "OnMouseDown");
		Frames(1);
	}

	private void Mouse(string name, string message)
	{
		GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (target == null) output.WriteLine("No object named " + name);
		else Engine.SendMouse(target, message);
		Frames(1);
	}

	private static void Touch(string[] words)
	{
		// Phase names match case-insensitively. deltaPosition needs a sixth word and tapCount a
		// seventh, else tapCount stays 1. No frame runs here, so the touch waits for the next
		// frame and is cleared after it.
		Touch touch = new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(Number(words[2]), Number(words[3])), tapCount = 1 };
		if (words.Length > 5) touch.deltaPosition = new Vector2(Number(words[4]), Number(words[5]));
		if (words.Length > 6) touch.tapCount = int.Parse(words[6]);
		Input.AddTouch(touch);
	}

	private static string Describe(GameObject shown)
	{
		Transform transform = shown.transform;
		string text = $"{shown.name} at {transform.position} turned {transform.eulerAngles}";
		if (shown.GetComponent<TileController>() != null)
			text += $" cell {Math.Round(transform.position.x / 2.15f)} {Math.Round(transform.position.z / 3.08f)} {Math.Round(transform.position.y)}";
		Renderer renderer = shown.GetComponent<Renderer>();
		if (renderer != null) text += $" {(renderer.enabled ? "shown" : "hidden")} \"{renderer.sharedMaterial?.name}\" {renderer.sharedMaterial?.color}";
		Light light = shown.GetComponent<Light>();
		if (light != null) text += $" light {(light.enabled ? "on" : "off")} intensity {light.intensity:0.##} shadows {light.shadows}";
		return text;
	}
}
