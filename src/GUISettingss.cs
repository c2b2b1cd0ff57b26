/*
 * Builds the settings screen with Unity's immediate-mode GUI and keeps the chosen options in
 * static fields that other scripts such as GUITimer and LanguageManager read. OnGUI runs each GUI
 * event: it scales the layout to a fixed virtual width when needed, draws the controls, and writes
 * each control's result straight back into the statics. Changing difficulty or switching relax
 * mode off sets startNewGame. Picking a flag starts a LanguageManager.LoadLanguage coroutine.
 * Update rebuilds the translated difficulty labels and sets the light's shadows from imageFX.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityScript.Lang;

[Serializable]
public class GUISettingss : MonoBehaviour
{
	[NonSerialized]
	public static bool animate;

	[NonSerialized]
	public static bool imageFX;

	[NonSerialized]
	public static int netbook;

	[NonSerialized]
	public static int prevlevel;

	[NonSerialized]
	public static int scoresList;

	[NonSerialized]
	public static int selectionLevel;

	[NonSerialized]
	public static int selectionSet;

	[NonSerialized]
	public static bool startNewGame = true;

	[NonSerialized]
	public static string username;

	/// <summary>
	/// Read by GUITimer: while true, the timer does not advance and the time and tile labels are
	/// hidden.
	/// </summary>
	[NonSerialized]
	public static bool relaxMode = true;

	/// <summary>
	/// Both relax-mode checks in OnGUI require this to be true; this class reads it but never
	/// writes it.
	/// </summary>
	[NonSerialized]
	public static bool prevRelaxMode = true;

	[NonSerialized]
	public static bool showInstructions = true;

	[NonSerialized]
	public static bool showAnimation = true;

	[NonSerialized]
	public static bool showTable = true;

	[NonSerialized]
	public static float volumeBG = 0.5f;

	[NonSerialized]
	public static float volumeFX = 1f;

	/// <summary>
	/// Virtual layout width in pixels. Narrower screens, and mobile, are scaled down to fit it.
	/// </summary>
	[NonSerialized]
	public static int widthLimit = 1280;

	[NonSerialized]
	public static int tilesToScore = 1234567890;

	public Light mainLight;

	public RenderTexture rendTexture;

	public GUISkin skinbottom;

	public GUISkin skinmiddle;

	public GUISkin skinrest;

	public GUISkin skintop;

	/// <summary>
	/// Built before any language pack may be loaded, so the first frame can show untranslated keys;
	/// Update replaces it every frame.
	/// </summary>
	private string[] GameLevel = new string[]
	{
		LanguageManager.GetText("Normal"),
		LanguageManager.GetText("Difficult"),
		LanguageManager.GetText("Insane")
	};

	private float maxwidth;

	private float maxheight;

	private string[] SetsNames = new string[]
	{
		"Shanghai",
		"Phoenix",
		"Aquarella",
		"Emperor",
		"Dragon",
		"Classic",
		"Hanzo",
		"Mandarin",
		"Kusanagi",
		"Jishui"
	};

	/// <summary>
	/// Set when relax mode is switched off during a running game, so switching it back on can
	/// resume that game instead of starting a new one.
	/// </summary>
	private bool mistakeRelaxMode;

	[NonSerialized]
	public static int defaultLanguage;

	/// <summary>
	/// One "Name,version" line per language. GetNewLangs compares it with the downloaded version
	/// list and replaces it only when every needed download succeeds.
	/// </summary>
	[NonSerialized]
	public static string langsVersions = "English,1\nFrench,1\nGerman,1\nItalian,1\nPortuguese,1\nSpanish,1\nRussian,1\nJapanese,1\nChinese,1\nKorean,1\nArabic,1\nHindi,1";

	/// <summary>
	/// OnGUI indexes entries 0 to 11, one per flag, so the array needs at least twelve skins.
	/// </summary>
	public GUISkin[] skinFlags;

	private int prevLang;

	private string gameName = "MacJong";

	[NonSerialized]
	public static bool lite;

	public virtual void Update()
	{
		// Rebuilt every frame so the difficulty labels follow whichever language pack is currently
		// loaded.
		GameLevel = new string[]
		{
			LanguageManager.GetText("Normal"),
			LanguageManager.GetText("Hard"),
			LanguageManager.GetText("Insane")
		};
		if (!GUISettingss.imageFX)
		{
			this.mainLight.shadows = LightShadows.None;
		}
		else
		{
			this.mainLight.shadows = LightShadows.Soft;
		}
	}

	public virtual void OnGUI()
	{
		this.maxwidth = Screen.width;
		this.maxheight = Screen.height;
		if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
		{
			// Uniform scale of Screen.width / widthLimit. For example, an 800x600 screen gives
			// 0.625, and the code below sets the virtual height to 1280*600/800 = 960, keeping the
			// aspect ratio. The height uses integer division, so it is truncated.
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
			this.maxwidth = GUISettingss.widthLimit;
			this.maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
		}
		else
		{
			this.maxwidth = Screen.width;
			this.maxheight = Screen.height;
		}
		GUI.skin = this.skinrest;
		// Shifts the whole central block up by 60 virtual pixels.
		int offsety = -60;
		// Draws rendTexture as a 400x400 preview behind the set button.
		GUI.DrawTexture(new Rect(this.maxwidth / 2f - 200f, this.maxheight / 2f - 150f + offsety, 400f, 400f), this.rendTexture, ScaleMode.StretchToFill, false, 0f);
		GUI.skin = this.skinrest;
		if (GUI.Button(new Rect(this.maxwidth / 2f - 90f, this.maxheight / 2f - 140f + offsety, 180f, 60f), LanguageManager.GetText("Tiles & Table")))
		{
			// Cycles the tile set through 0 to 9 and wraps back to 0, one value per entry in
			// SetsNames.
			GUISettingss.selectionSet++;
			if (GUISettingss.selectionSet > 9)
			{
				GUISettingss.selectionSet = 0;
			}
		}
		GUI.skin = this.skinrest;
		GUI.Label(new Rect(this.maxwidth / 2f - 440f, this.maxheight / 2f - 190f + offsety, 200f, 40f), LanguageManager.GetText("Difficulty"));
		GUI.skin = this.skintop;
		// Each difficulty button is a one-cell grid that is passed selectionLevel minus its own
		// index. When clicked, the grid returns 0, so the sum equals that index. Otherwise it
		// returns the value it was given, and the sum is unchanged. For example, with
		// selectionLevel 2, the middle grid gets 1 and returns 1, giving 2 again. Clicking it
		// returns 0, giving 1.
		GUISettingss.selectionLevel = GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 440f, this.maxheight / 2f - 140f + offsety, 180f, 60f), GUISettingss.selectionLevel, new string[]
		{
			this.GameLevel[0]
		}, 1);
		GUI.skin = this.skinmiddle;
		GUISettingss.selectionLevel = 1 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 440f, this.maxheight / 2f - 80f + offsety, 180f, 60f), GUISettingss.selectionLevel - 1, new string[]
		{
			this.GameLevel[1]
		}, 1);
		GUI.skin = this.skinbottom;
		GUISettingss.selectionLevel = 2 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 440f, this.maxheight / 2f - 20f + offsety, 180f, 60f), GUISettingss.selectionLevel - 2, new string[]
		{
			this.GameLevel[2]
		}, 1);
		// Any change of difficulty forces a new game and cancels a pending relax-mode resume.
		if (GUISettingss.prevlevel != GUISettingss.selectionLevel)
		{
			GUISettingss.startNewGame = true;
			this.mistakeRelaxMode = false;
		}
		GUISettingss.prevlevel = GUISettingss.selectionLevel;
		GUI.skin = this.skinrest;
		GUI.Label(new Rect(this.maxwidth / 2f - 430f, this.maxheight / 2f + 80f + offsety, 200f, 40f), LanguageManager.GetText("Sounds Volume"));
		GUISettingss.volumeFX = GUI.HorizontalSlider(new Rect(this.maxwidth / 2f - 430f, this.maxheight / 2f + 130f + offsety, 180f, 40f), GUISettingss.volumeFX, 0f, 1f);
		GUI.Label(new Rect(this.maxwidth / 2f - 430f, this.maxheight / 2f + 180f + offsety, 200f, 40f), LanguageManager.GetText("Music Volume"));
		GUISettingss.volumeBG = GUI.HorizontalSlider(new Rect(this.maxwidth / 2f - 430f, this.maxheight / 2f + 230f + offsety, 180f, 40f), GUISettingss.volumeBG, 0f, 1f);
		GUI.skin = this.skinrest;
		// The checkbox shows the inverse of imageFX: it is ticked when effects are off, and Update
		// then turns shadows off.
		GUISettingss.imageFX = !GUI.Toggle(new Rect(this.maxwidth / 2f + 260f, this.maxheight / 2f - 140f + offsety, 340f, 60f), !GUISettingss.imageFX, LanguageManager.GetText("Faster Render"));
		GUISettingss.animate = GUI.Toggle(new Rect(this.maxwidth / 2f + 260f, this.maxheight / 2f - 60f + offsety, 340f, 60f), GUISettingss.animate, LanguageManager.GetText("Initial Animation"));
		GUISettingss.showTable = GUI.Toggle(new Rect(this.maxwidth / 2f + 260f, this.maxheight / 2f + 20f + offsety, 340f, 60f), GUISettingss.showTable, LanguageManager.GetText("Show Table"));
		GUISettingss.relaxMode = GUI.Toggle(new Rect(this.maxwidth / 2f + 260f, this.maxheight / 2f + 100f + offsety, 340f, 60f), GUISettingss.relaxMode, LanguageManager.GetText("Relax Mode"));
		// Turning relax mode off remembers whether a game was running (startNewGame false) and
		// forces a new game.
		if (GUISettingss.prevRelaxMode == true && !GUISettingss.relaxMode && !this.mistakeRelaxMode)
		{
			this.mistakeRelaxMode = !GUISettingss.startNewGame;
			GUISettingss.startNewGame = true;
		}
		// Turning relax mode back on while that flag is set restores the interrupted game by
		// clearing startNewGame.
		if (this.mistakeRelaxMode && GUISettingss.prevRelaxMode == true && GUISettingss.relaxMode == true)
		{
			GUISettingss.startNewGame = false;
			this.mistakeRelaxMode = false;
		}
		GUISettingss.showInstructions = GUI.Toggle(new Rect(this.maxwidth / 2f + 260f, this.maxheight / 2f + 180f + offsety, 340f, 60f), GUISettingss.showInstructions, LanguageManager.GetText("Show Instructions"));
		GUI.skin = this.skinrest;
		// The && chain short-circuits, so the button is only drawn when the version fields differ,
		// the unibill flag is false and the platform is not mobile.
		if (PlayIntroSound.publmayorversion != PlayIntroSound.mayorversion && !GUIAbout.unibill && !PlayIntroSound.mobile && GUI.Button(new Rect(this.maxwidth / 2f - 140f, this.maxheight - 130f, 280f, 60f), LanguageManager.GetText("Download New Version")))
		{
			if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				Application.OpenURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.studio.example/", this.gameName), "/downloads/MacOSX/"), this.gameName), ".zip"));
			}
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				Application.OpenURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.studio.example/", this.gameName), "/downloads/Windows/"), this.gameName), ".zip"));
			}
			if (Application.platform == RuntimePlatform.LinuxPlayer)
			{
				// Linux has no OpenURL branch here; the download link is passed to xdg-open
				// through a shell call instead.
				Boo.Lang.Builtins.shell("xdg-open", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.studio.example/", this.gameName), "/downloads/Linux/"), this.gameName), ".zip"));
			}
		}
		GUI.skin = this.skinFlags[0];
		// Same offset one-cell grid scheme as the difficulty buttons, giving twelve flags with
		// indices 0 to 11 in the order of LanguageManager.langNames. The labels are empty because
		// the flag skins supply the images.
		GUISettingss.defaultLanguage = GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 360f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[1];
		GUISettingss.defaultLanguage = 1 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 300f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 1, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[2];
		GUISettingss.defaultLanguage = 2 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 240f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 2, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[3];
		GUISettingss.defaultLanguage = 3 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 180f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 3, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[4];
		GUISettingss.defaultLanguage = 4 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 120f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 4, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[5];
		GUISettingss.defaultLanguage = 5 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 60f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 5, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[6];
		GUISettingss.defaultLanguage = 6 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f - 0f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 6, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[7];
		GUISettingss.defaultLanguage = 7 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f + 60f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 7, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[8];
		GUISettingss.defaultLanguage = 8 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f + 120f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 8, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[9];
		GUISettingss.defaultLanguage = 9 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f + 180f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 9, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[10];
		GUISettingss.defaultLanguage = 10 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f + 240f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 10, new string[]
		{
			string.Empty
		}, 1);
		GUI.skin = this.skinFlags[11];
		GUISettingss.defaultLanguage = 11 + GUI.SelectionGrid(new Rect(this.maxwidth / 2f + 300f, this.maxheight - 60f, 60f, 60f), GUISettingss.defaultLanguage - 11, new string[]
		{
			string.Empty
		}, 1);
		// Loads the pack only on the frame the choice changes. prevLang then records it, so the
		// next frame does not reload.
		if (GUISettingss.defaultLanguage != this.prevLang)
		{
			this.StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));
		}
		this.prevLang = GUISettingss.defaultLanguage;
	}

	public virtual void Main()
	{
	}
}
