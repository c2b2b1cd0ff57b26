// The engine's part of starting the game: its scenes, built in code from the game's own classes,
// with each field that the scripts read set as the engine's inspector would, and blank art.
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Each scene method only creates objects and fills their fields. The engine skips Awake while a
/// scene builds and awakens the objects after the method returns, so every field set here is in
/// place before Awake or Start reads it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set i is registered as "Materials" + (i + 1) and gives the i-th card and table in Settings
	/// and Game.
	/// </summary>
	private static readonly string[] Sets = { "Shanghai", "Phoenix", "Aquarella", "Emperor", "Dragon", "Classic", "Hanzo", "Mandarin", "Kusanagi", "Jishui" };

	public static void Register()
	{
		for (int set = 0; set < Sets.Length; set++)
		{
			// Forty-eight face materials per set, e.g. "Shanghai 01" to "Shanghai 48" under
			// "Materials1".
			Material[] faces = new Material[48];
			for (int face = 0; face < faces.Length; face++) faces[face] = new Material { name = $"{Sets[set]} {face + 1:00}" };
			Resources.Register("Materials" + (set + 1), faces);
		}
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("Settings", Settings);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("Scores", Scores);
		// About has only an empty object, with no scripts.
		Engine.RegisterScene("About", () => new GameObject("About Screen"));
	}

	private static void Intro()
	{
		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>().clip = new AudioClip { name = "Intro Music" };
		intro.AddComponent<PlayIntroSound>();
		LanguageManager languages = intro.AddComponent<LanguageManager>();
		// One text file per language, from a Languages folder beside the program; ReadAllBytes
		// throws if one is missing, and the scene load does not catch it.
		languages.langFiles = Array.ConvertAll(LanguageManager.langNames, name => new TextAsset { name = name, bytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Languages", name + ".txt")) });
		intro.AddComponent<Analytiks>();
		string title = "MahJong";
		for (int i = 0; i < title.Length; i++)
		{
			GameObject letter = Shown("Letter " + title[i], new Color(0.8f, 0.6f, 0.2f));
			// Letters stand 2 units apart around x = 0: for the 7 letters of "MahJong", x runs -7,
			// -5, ... 5.
			letter.transform.position = new Vector3(i * 2 - title.Length, 0, 0);
			letter.AddComponent<BoxCollider>();
			letter.AddComponent<LetterAnimation>();
		}
	}

	private static void Settings()
	{
		GUISettingss settings = new GameObject("Settings").AddComponent<GUISettingss>();
		settings.mainLight = new GameObject("Main Light").AddComponent<Light>();
		settings.rendTexture = new RenderTexture { name = "Tile Set Preview" };
		settings.skintop = Skin("Top");
		settings.skinmiddle = Skin("Middle");
		settings.skinbottom = Skin("Bottom");
		settings.skinrest = Skin("Rest");
		// One flag skin per language, in langNames order.
		settings.skinFlags = Array.ConvertAll(LanguageManager.langNames, name => Skin("Flag " + name));
		TileSetSelector selector = new GameObject("Tile Set Turntable").AddComponent<TileSetSelector>();
		selector.rotSpeed = 30;
		selector.cards = Array.ConvertAll(Sets, name => Shown("Cards " + name, Color.white));
		selector.tables = Array.ConvertAll(Sets, name => Shown("Table " + name, Color.white));
	}

	private static void Game()
	{
		GameObject centre = new GameObject("Board Centre");
		// The board centre is cell 9.5 4.5 at Host.Tile's spacing: 9.5 × 2.15 = 20.425 in x, 4.5 ×
		// 3.08 = 13.86 in z.
		centre.transform.position = new Vector3(9.5f * 2.15f, 0, 4.5f * 3.08f);
		GameObject camera = new GameObject("Main Camera");
		// Rotated 90 degrees about x, the camera looks straight down on the centre from 45 units
		// above.
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.transform.position = centre.transform.position + new Vector3(0, 45, 0);
		camera.AddComponent<AudioSource>();
		camera.AddComponent<ScreenSpaceAmbientOcclusion>();
		camera.AddComponent<CameraControl>().target = centre.transform;
		CreateTiles tiles = camera.AddComponent<CreateTiles>();
		tiles.intro = new AudioClip { name = "Gong Intro" };
		tiles.ending = new AudioClip { name = "Gong Ending" };
		tiles.koin = new AudioClip { name = "Koin" };
		tiles.undoClip = new AudioClip { name = "Undo" };
		tiles.nothingToUndo = new AudioClip { name = "Nothing To Undo" };
		tiles.gongBlocked = Textures("Gong Blocked");
		tiles.gongCleared = Textures("Gong Cleared");
		tiles.gongRestart = Textures("Gong Restart");
		tiles.inst_Back = new Texture2D { name = "Instructions Back" };
		tiles.skinrest = Skin("Rest");
		tiles.mainLight = new GameObject("Main Light").AddComponent<Light>();
		tiles.mainLight.shadows = LightShadows.Soft;
		tiles.myhalo = new GameObject("Halo").AddComponent<Light>();
		tiles.Tables = Array.ConvertAll(Sets, name => Shown("Table " + name, Color.white));
		// The tile is kept inactive, so Engine.Objects and the frame loop skip it, and its scripts
		// get no Awake, Start or Update while it stays so.
		GameObject tile = Shown("Tile", Color.white);
		tile.SetActive(false);
		tile.AddComponent<BoxCollider>();
		tile.AddComponent<AudioSource>();
		TileController controller = tile.AddComponent<TileController>();
		controller.select = new AudioClip { name = "Tile Select" };
		controller.match = new AudioClip { name = "Tile Match" };
		controller.gris = new Color(0.5f, 0.5f, 0.5f, 1f);
		GameObject particles = new GameObject("Particles");
		particles.AddComponent<ParticleEmitter>();
		// Engine.Destroy destroys it along with the tile.
		particles.transform.parent = tile.transform;
		tiles.Tile = tile;
		GUITimer timer = new GameObject("Timer").AddComponent<GUITimer>();
		timer.timeStyle = new GUIStyle { name = "time" };
		timer.timeStyleBkg = new GUIStyle { name = "time shadow" };
		timer.tilesStyle = new GUIStyle { name = "tiles" };
		timer.tilesStyleBkg = new GUIStyle { name = "tiles shadow" };
	}

	private static void Scores()
	{
		GUIScores scores = new GameObject("Scores").AddComponent<GUIScores>();
		scores.skinleft = Skin("Left");
		scores.skinright = Skin("Right");
		scores.skinrest = Skin("Rest");
	}

	private static GameObject Shown(string name, Color color)
	{
		GameObject shown = new GameObject(name);
		// Each object gets its own Material named after it, so Host.Describe prints the object's
		// name as the material name.
		shown.AddComponent<MeshRenderer>().material = new Material { name = name, color = color };
		return shown;
	}

	private static GUISkin Skin(string name) => new GUISkin { name = name };
	/// <summary>
	/// One texture per language, named e.g. "Gong Blocked" plus a space and the language name.
	/// </summary>
	private static Texture2D[] Textures(string name) => Array.ConvertAll(LanguageManager.langNames, language => new Texture2D { name = name + " " + language });
}
