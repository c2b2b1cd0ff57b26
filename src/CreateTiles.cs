/*
 * Builds and runs a stacked tile-matching board in Unity. Start either generates a new mirrored,
 * layered layout and assigns face numbers through ShuffleTiles, or rebuilds tile objects from the
 * static grids left by an earlier run. The shared state is two static grids, ActiveArray and
 * NumsArray, indexed by column (20), row (10) and floor (12). ActiveArray holds 0 for no tile, -1
 * for a present tile and a positive number for a removed one, and undo restores these in
 * descending order; NumsArray holds face numbers 1 to 48. Update rescans the grids whenever
 * checkgame is set to detect a cleared or blocked board, and also handles hints and the undo
 * input. OnGUI draws the instruction and end-state panels, and coroutines handle reshuffles, scene
 * changes and a network check that adjusts GUIAbout.koins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Gets its AudioSource and ScreenSpaceAmbientOcclusion with GetComponent, so both must be on the
/// same object. Most game state is static, so it outlives this component when a scene reloads, and
/// the rebuild branch of Start depends on that.
/// </summary>
[System.Serializable]
public class CreateTiles : MonoBehaviour
{
	/// <summary>
	/// Occupancy grid indexed [column 0-19][row 0-9][floor]: 0 means empty, -1 means a tile is
	/// present, and a positive value marks a removed tile. Undo turns the largest positive value
	/// back into -1.
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array[] ActiveArray;

	/// <summary>
	/// Template of tilerange*2 columns by tilerange rows, holding -1 for a tile and 0 for a gap.
	/// Start mirrors it into the upper half of floor 0, on both the left and the right side.
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array[] BoolArray;

	/// <summary>
	/// Second template, built the same way but with its own random gaps, mirrored into the lower
	/// half of floor 0 (rows 4 down to 0).
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array[] BoolArray2;

	/// <summary>
	/// Set to ask the next Update for a full rescan of the board; Update clears it before scanning.
	/// </summary>
	[NonSerialized]
	public static bool checkgame;

	/// <summary>
	/// Receives the value that undo has just restored to -1.
	/// </summary>
	[NonSerialized]
	public static int doUndo;

	/// <summary>
	/// True while the hint halo is shown and pulsing; every rescan resets it.
	/// </summary>
	[NonSerialized]
	public static bool hinted;

	[NonSerialized]
	public static int initialx;

	[NonSerialized]
	public static int initialz;

	/// <summary>
	/// Cleared one frame after matchchange is raised, through DelayedMatchChange, and also before a
	/// relax-mode reshuffle.
	/// </summary>
	[NonSerialized]
	public static bool match;

	[NonSerialized]
	public static bool matchchange;

	/// <summary>
	/// Number of floors in both grids; set to 12 when a new game starts.
	/// </summary>
	[NonSerialized]
	public static int maxfloors;

	/// <summary>
	/// Reset when a new game starts. Once it exceeds 19, each rescan checks GUIAbout.unlocked and
	/// GUIAbout.koins.
	/// </summary>
	[NonSerialized]
	public static int movescounter;

	/// <summary>
	/// Face numbers for the same grid: 1 to 48 for a numbered tile, 0 otherwise. Two free tiles
	/// with equal numbers form a playable pair.
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array[] NumsArray;

	/// <summary>
	/// True during a relax-mode reshuffle. ShuffleTiles then skips its cross-floor swap step, and
	/// it clears the flag at its end.
	/// </summary>
	[NonSerialized]
	public static bool reshuffle;

	/// <summary>
	/// Set by calculateScore when the board is cleared; Start resets it to 0.
	/// </summary>
	[NonSerialized]
	public static int score;

	/// <summary>
	/// Selected cell. All three coordinates at zero means nothing is selected, so the hint search
	/// runs only when at least one is non-zero.
	/// </summary>
	[NonSerialized]
	public static int selectedx;

	[NonSerialized]
	public static int selectedy;

	[NonSerialized]
	public static int selectedz;

	/// <summary>
	/// Held true only during the two-second wait before a relax-mode reshuffle.
	/// </summary>
	[NonSerialized]
	public static bool shuffle;

	/// <summary>
	/// Number of present tiles found by the last rescan; undo adds 2 when it restores a pair.
	/// </summary>
	[NonSerialized]
	public static int tilecount;

	/// <summary>
	/// Layout size chosen from difficulty: 3, 4 or 5 for selectionLevel 0, 1 or 2. It sets the
	/// floor-0 template size and the number of random gaps.
	/// </summary>
	[NonSerialized]
	public static int tilerange;

	[NonSerialized]
	public static int undoMove;

	/// <summary>
	/// Drag vectors of the three fingers of the undo gesture, each measured from that finger's
	/// start position.
	/// </summary>
	public Vector2 direction1;

	public Vector2 direction2;

	public Vector2 direction3;

	/// <summary>
	/// Set when the first finger of a three-finger touch lifts. The next Update compares the drag
	/// directions and then clears it.
	/// </summary>
	public bool directionChosen;

	/// <summary>
	/// Played both when the board is cleared and when no free pair remains.
	/// </summary>
	public AudioClip ending;

	/// <summary>
	/// This and the next two arrays are end-state panel images indexed by
	/// LanguageManager.loadedLang, so each needs an entry for every language index.
	/// </summary>
	public Texture2D[] gongBlocked;

	public Texture2D[] gongCleared;

	public Texture2D[] gongRestart;

	public GUIText guicount;

	public Texture2D inst_Back;

	public AudioClip intro;

	public AudioClip koin;

	public AudioClip undoClip;

	public Light mainLight;

	/// <summary>
	/// One material table per tile set (selectionSet 0 to 9). Awake fills only the current set's
	/// table, and tile face n uses entry n-1.
	/// </summary>
	private Material[] Materials;

	private Material[] Materials2;

	private Material[] Materials3;

	private Material[] Materials4;

	private Material[] Materials5;

	private Material[] Materials6;

	private Material[] Materials7;

	private Material[] Materials8;

	private Material[] Materials9;

	private Material[] Materials10;

	/// <summary>
	/// Light that is moved over the tile found by a hint and pulsed while hinted is true.
	/// </summary>
	public Light myhalo;

	public AudioClip nothingToUndo;

	public GUISkin skinrest;

	/// <summary>
	/// Start positions of the three fingers, recorded on TouchPhase.Began.
	/// </summary>
	public Vector2 startPos1;

	public Vector2 startPos2;

	public Vector2 startPos3;

	/// <summary>
	/// Table models indexed by selectionSet. Start hides all of them, then shows the current set's
	/// table when showTable is on.
	/// </summary>
	public GameObject[] Tables;

	/// <summary>
	/// Template object cloned for each present tile at x = col*2.15, y = floor, z = row*3.08.
	/// </summary>
	public GameObject Tile;

	/// <summary>
	/// True until the first rescan after Start, which copies the starting tile count into
	/// GUISettingss.tilesToScore.
	/// </summary>
	private bool firstpass;

	/// <summary>
	/// End states: a cleared board, a blocked board in relax mode, or a blocked board in other
	/// modes. Each one selects a panel in OnGUI and makes undo do nothing.
	/// </summary>
	private bool gameBlocked;

	private bool gameCleared;

	private bool gameRestart;

	/// <summary>
	/// Label settings saved from the shared skin before the instruction panel changes them, and
	/// restored afterwards.
	/// </summary>
	private int skinTextSize;

	private TextAnchor skinTextAlignement;

	private Color skinTextColor;

	/// <summary>
	/// Whether the instruction panel is visible; any key press hides it.
	/// </summary>
	private bool showInst;

	/// <summary>
	/// True while undo is restoring a pair. It blocks new three-finger gesture input during that
	/// time.
	/// </summary>
	private bool undoRunnig;

	/// <summary>
	/// Size of the GUI space: the real screen, or a width of GUISettingss.widthLimit with a
	/// matching height when OnGUI scales the GUI.
	/// </summary>
	public float maxheight;

	public float maxwidth;

	/// <summary>
	/// Instruction panel layout: title offset, title font size, body offset and body font size.
	/// OnGUI resets and tunes these for each language every frame.
	/// </summary>
	public int topTitle;

	public int titleFontSize;

	public int topInst;

	public int fontSize;

	/// <summary>
	/// Allocates the ten 48-slot material tables and the default layout values. Awake later fills
	/// one of the tables.
	/// </summary>
	public CreateTiles()
	{
		Materials = new Material[48];
		Materials2 = new Material[48];
		Materials3 = new Material[48];
		Materials4 = new Material[48];
		Materials5 = new Material[48];
		Materials6 = new Material[48];
		Materials7 = new Material[48];
		Materials8 = new Material[48];
		Materials9 = new Material[48];
		Materials10 = new Material[48];
		topTitle = 240;
		titleFontSize = 43;
		topInst = 85;
		fontSize = 28;
	}

	/// <summary>
	/// Loads every asset in the Resources folder named "Materials" followed by selectionSet + 1, so
	/// set 0 reads Materials1. It stores them as materials in that set's table.
	/// </summary>
	public virtual void Awake()
	{
		// Releases assets that are no longer referenced before the set's materials are loaded.
		Resources.UnloadUnusedAssets();
		int setNumber = GUISettingss.selectionSet + 1;
		object[] loaded = Resources.LoadAll(Boo.Lang.Runtime.RuntimeServices.op_Addition("Materials", setNumber));
		int length = UnityScript.Lang.Extensions.get_length(loaded);
		int i = 0;
		// The index must stay below 48, the table size, so the folder may hold at most 48 assets.
		// An asset that is not a Material is stored as null by the as-cast.
		while (i < length)
		{
			if (GUISettingss.selectionSet == 0)
			{
				Materials[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 1)
			{
				Materials2[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 2)
			{
				Materials3[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 3)
			{
				Materials4[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 4)
			{
				Materials5[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 5)
			{
				Materials6[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 6)
			{
				Materials7[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 7)
			{
				Materials8[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 8)
			{
				Materials9[i] = loaded[i] as Material;
			}
			if (GUISettingss.selectionSet == 9)
			{
				Materials10[i] = loaded[i] as Material;
			}
			i++;
		}
	}

	/// <summary>
	/// Either generates a fresh board (when GUISettingss.startNewGame is set) or rebuilds the scene
	/// objects from the static grids. It then sets up the tables and image effects and requests a
	/// first rescan.
	/// </summary>
	public virtual void Start()
	{
		int col;
		int row;
		int floor;
		// showInst is only forced off here; the end of Start copies the setting into it anyway.
		if (!GUISettingss.showInstructions)
		{
			showInst = false;
		}
		matchchange = false;
		hinted = false;
		myhalo.enabled = false;
		reshuffle = false;
		shuffle = false;
		selectedx = 0;
		selectedy = 0;
		selectedz = 0;
		score = 0;
		GUIScores.posted = false;
		GUIScores.localPosted = false;
		if (GUISettingss.relaxMode)
		{
			GUIScores.posted = true;
		}
		if (GUISettingss.startNewGame)
		{
			// A new game resets the timer that hints add to, the move counters and the charge
			// flag.
			GUINavegation.timer = 0;
			GUIAbout.coincharged = false;
			movescounter = 0;
			undoMove = 0;
			checkgame = false;
			maxfloors = 12;
			tilerange = 3;
			if (GUISettingss.selectionLevel == 0)
			{
				tilerange = 3;
			}
			if (GUISettingss.selectionLevel == 1)
			{
				tilerange = 4;
			}
			if (GUISettingss.selectionLevel == 2)
			{
				tilerange = 5;
			}
			match = false;
			// Each template is tilerange*2 columns of tilerange rows. With tilerange 3 it is 6 by
			// 3, and after mirroring floor 0 spans 12 by 6 cells.
			BoolArray = (UnityScript.Lang.Array[])new UnityScript.Lang.Array(tilerange * 2).ToBuiltin(typeof(UnityScript.Lang.Array));
			BoolArray2 = (UnityScript.Lang.Array[])new UnityScript.Lang.Array(tilerange * 2).ToBuiltin(typeof(UnityScript.Lang.Array));
			// The full grids are 20 columns by 10 rows, and each cell is a list of maxfloors
			// values.
			NumsArray = (UnityScript.Lang.Array[])new UnityScript.Lang.Array(20).ToBuiltin(typeof(UnityScript.Lang.Array));
			ActiveArray = (UnityScript.Lang.Array[])new UnityScript.Lang.Array(20).ToBuiltin(typeof(UnityScript.Lang.Array));
			col = 0;
			while (col < tilerange * 2)
			{
				BoolArray[col] = new UnityScript.Lang.Array();
				BoolArray2[col] = new UnityScript.Lang.Array();
				row = 0;
				while (row < tilerange)
				{
					BoolArray[col].Push(-1);
					BoolArray2[col].Push(-1);
					row++;
				}
				col++;
			}
			// Opens gaps at the outer corner of each template: the last cell of the last column,
			// plus its neighbours in the previous column and the previous row.
			BoolArray[tilerange * 2 - 1][tilerange - 1] = 0;
			BoolArray[tilerange * 2 - 2][tilerange - 1] = 0;
			BoolArray[tilerange * 2 - 1][tilerange - 2] = 0;
			BoolArray2[tilerange * 2 - 1][tilerange - 1] = 0;
			BoolArray2[tilerange * 2 - 2][tilerange - 1] = 0;
			BoolArray2[tilerange * 2 - 1][tilerange - 2] = 0;
			// Number of random gaps added to each template: 3, 5 or 6 for tilerange 3, 4 or 5.
			int removeCount = 0;
			if (tilerange == 3)
			{
				removeCount = 3;
			}
			if (tilerange == 4)
			{
				removeCount = 5;
			}
			if (tilerange == 5)
			{
				removeCount = 6;
				// The largest layout also clears the whole last column and three more cells near
				// that corner, which trims its outer edge.
				BoolArray[9][0] = 0;
				BoolArray[9][1] = 0;
				BoolArray[9][2] = 0;
				BoolArray[9][3] = 0;
				BoolArray[9][4] = 0;
				BoolArray[8][4] = 0;
				BoolArray[7][4] = 0;
				BoolArray[8][3] = 0;
				BoolArray2[9][0] = 0;
				BoolArray2[9][1] = 0;
				BoolArray2[9][2] = 0;
				BoolArray2[9][3] = 0;
				BoolArray2[9][4] = 0;
				BoolArray2[8][4] = 0;
				BoolArray2[7][4] = 0;
				BoolArray2[8][3] = 0;
			}
			// Each search starts at the corner cell, which is already a gap, so at least one
			// random cell is always drawn. Drawing repeats until a cell that is not yet a gap
			// appears, so every pass removes exactly one more tile from each template.
			int randX = tilerange * 2 - 1;
			int randY = tilerange - 1;
			int removed = 0;
			while (removed < removeCount)
			{
				while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(BoolArray[randX][randY], 0))
				{
					randX = UnityEngine.Random.Range(0, tilerange * 2);
					randY = UnityEngine.Random.Range(0, tilerange);
				}
				BoolArray[randX][randY] = 0;
				randX = tilerange * 2 - 1;
				randY = tilerange - 1;
				while (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(BoolArray2[randX][randY], 0))
				{
					randX = UnityEngine.Random.Range(0, tilerange * 2);
					randY = UnityEngine.Random.Range(0, tilerange);
				}
				BoolArray2[randX][randY] = 0;
				removed++;
			}
			// Fills both grids with zeros on every floor, clearing any earlier game.
			col = 0;
			while (col < 20)
			{
				ActiveArray[col] = new UnityScript.Lang.Array(10);
				NumsArray[col] = new UnityScript.Lang.Array(10);
				row = 0;
				while (row < 10)
				{
					ActiveArray[col][row] = new UnityScript.Lang.Array(maxfloors);
					NumsArray[col][row] = new UnityScript.Lang.Array(maxfloors);
					floor = 0;
					while (floor < maxfloors)
					{
						(ActiveArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
						(NumsArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
						floor++;
					}
					row++;
				}
				col++;
			}
			// Mirrors the templates into floor 0 around column 9.5 and row 4.5. BoolArray cell (c,
			// r) lands at columns 10+c and 9-c of row 5+r, and BoolArray2 at the same columns of
			// row 4-r. With c = 0 and r = 0 that gives columns 10 and 9, rows 5 and 4: the four
			// centre cells.
			col = 0;
			while (col < tilerange * 2)
			{
				row = 0;
				while (row < tilerange)
				{
					(ActiveArray[col + 10][row + 5] as UnityScript.Lang.Array)[0] = BoolArray[col][row];
					(ActiveArray[col + 10][4 - row] as UnityScript.Lang.Array)[0] = BoolArray2[col][row];
					(ActiveArray[9 - col][row + 5] as UnityScript.Lang.Array)[0] = BoolArray[col][row];
					(ActiveArray[9 - col][4 - row] as UnityScript.Lang.Array)[0] = BoolArray2[col][row];
					row++;
				}
				col++;
			}
			// The largest layout starts its scan one column further in on each side, matching its
			// trimmed edge.
			int edgeOffset = 0;
			if (tilerange == 5)
			{
				edgeOffset = 1;
			}
			// Builds floor 1 and up. A cell gets a tile only if the cell beneath it has one and at
			// least three of that cell's four neighbours do too, so each floor shrinks inward
			// until no cell qualifies.
			floor = 1;
			while (floor < maxfloors)
			{
				// For tilerange 3 the scan covers columns 5 to 14 and rows 3 to 6, so the one-cell
				// neighbour reads stay within 0 to 19 and 0 to 9.
				col = 11 - tilerange * 2 + edgeOffset;
				while (col < 9 + tilerange * 2 - edgeOffset)
				{
					row = 6 - tilerange;
					while (row < 4 + tilerange)
					{
						int neighbours = 0;
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col + 1][row] as UnityScript.Lang.Array)[floor - 1], -1))
						{
							neighbours++;
						}
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col - 1][row] as UnityScript.Lang.Array)[floor - 1], -1))
						{
							neighbours++;
						}
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row + 1] as UnityScript.Lang.Array)[floor - 1], -1))
						{
							neighbours++;
						}
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row - 1] as UnityScript.Lang.Array)[floor - 1], -1))
						{
							neighbours++;
						}
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor - 1], -1))
						{
							if (neighbours > 2)
							{
								(ActiveArray[col][row] as UnityScript.Lang.Array)[floor] = -1;
							}
						}
						row++;
					}
					col++;
				}
				floor++;
			}
			// Assigns face numbers to the new layout and creates the tile objects.
			ShuffleTiles();
			GetComponent<AudioSource>().clip = intro;
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().Play();
			// Cleared only now, so a later load of this scene takes the rebuild branch below.
			GUISettingss.startNewGame = false;
		}
		else
		{
			// Rebuild branch: recreates an object for every non-empty cell. A removed tile
			// (positive value) is created hidden with its collider off, and its value is copied
			// into undoMoveDisappeared.
			floor = 0;
			while (floor < maxfloors)
			{
				col = 0;
				while (col < 20)
				{
					row = 0;
					while (row < 10)
					{
						// A cell with no face number is treated as empty.
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], 0))
						{
							(ActiveArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
						}
						if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], 0))
						{
							GameObject tileObject = (GameObject)UnityEngine.Object.Instantiate(Tile, new Vector3(col * 2.15f, floor, row * 3.08f), Tile.transform.rotation);
							tileObject.SetActive(true);
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
							{
								tileObject.GetComponent<BoxCollider>().enabled = false;
								tileObject.GetComponent<Renderer>().enabled = false;
								tileObject.GetComponent<TileController>().undoMoveDisappeared = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((ActiveArray[col][row] as UnityScript.Lang.Array)[floor]);
							}
							// Face n selects entry n-1 of the current set's material table.
							int tileNumber = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((NumsArray[col][row] as UnityScript.Lang.Array)[floor]);
							if (GUISettingss.selectionSet == 0)
							{
								tileObject.GetComponent<Renderer>().material = Materials[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 1)
							{
								tileObject.GetComponent<Renderer>().material = Materials2[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 2)
							{
								tileObject.GetComponent<Renderer>().material = Materials3[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 3)
							{
								tileObject.GetComponent<Renderer>().material = Materials4[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 4)
							{
								tileObject.GetComponent<Renderer>().material = Materials5[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 5)
							{
								tileObject.GetComponent<Renderer>().material = Materials6[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 6)
							{
								tileObject.GetComponent<Renderer>().material = Materials7[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 7)
							{
								tileObject.GetComponent<Renderer>().material = Materials8[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 8)
							{
								tileObject.GetComponent<Renderer>().material = Materials9[tileNumber - 1];
							}
							if (GUISettingss.selectionSet == 9)
							{
								tileObject.GetComponent<Renderer>().material = Materials10[tileNumber - 1];
							}
						}
						row++;
					}
					col++;
				}
				floor++;
			}
		}
		// Hides every table model, then shows the one indexed by selectionSet if tables are
		// enabled.
		int tableIndex = 0;
		while (tableIndex < UnityScript.Lang.Extensions.get_length(Tables))
		{
			Tables[tableIndex].SetActive(false);
			tableIndex++;
		}
		if (GUISettingss.showTable)
		{
			Tables[GUISettingss.selectionSet].SetActive(true);
		}
		// Ambient occlusion is on by default. With image effects off, both it and the main light's
		// shadows are turned off.
		ScreenSpaceAmbientOcclusion screenSpaceAmbientOcclusion = GetComponent<ScreenSpaceAmbientOcclusion>();
		screenSpaceAmbientOcclusion.enabled = true;
		if (!GUISettingss.imageFX)
		{
			screenSpaceAmbientOcclusion.enabled = false;
			mainLight.shadows = LightShadows.None;
		}
		// Requests the first rescan; because firstpass is set, that rescan records the starting
		// tile count.
		checkgame = true;
		firstpass = true;
		showInst = GUISettingss.showInstructions;
	}

	/// <summary>
	/// Returns the highest floor above 0 that still has a present tile, scanning downward. It
	/// returns 0 when only floor 0 has tiles or the board is empty. The parameter hides the static
	/// field of the same name.
	/// </summary>
	public virtual int topfloor(int maxfloors)
	{
		int floor = maxfloors - 1;
		while (floor > 0)
		{
			int col = 0;
			while (col < 20)
			{
				int row = 0;
				while (row < 10)
				{
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
					{
						return floor;
					}
					row++;
				}
				col++;
			}
			floor--;
		}
		return 0;
	}

	/// <summary>
	/// Runs every frame. It hides the instructions on a key press, runs the board rescan when
	/// requested, handles hint input and pulses the halo, clears match after a match change, and
	/// starts undo from keys or a three-finger swipe.
	/// </summary>
	public virtual void Update()
	{
		int hintCol = 0;
		int hintRow = 0;
		int hintFloor = 0;
		int floor;
		int col;
		int row;
		if (showInst)
		{
			if (Input.anyKeyDown)
			{
				showInst = false;
			}
		}
		if (checkgame)
		{
			// Every rescan copies relaxMode into prevRelaxMode.
			GUISettingss.prevRelaxMode = GUISettingss.relaxMode;
			checkgame = false;
			myhalo.enabled = false;
			hinted = false;
			tilecount = 0;
			// A tile counts as free when its left or right neighbour on the same floor is not a
			// present tile and the cell above it is not a present tile. The face numbers of free
			// tiles are collected in freeTiles.
			UnityScript.Lang.Array freeTiles = new UnityScript.Lang.Array();
			floor = 0;
			while (floor < maxfloors)
			{
				col = 0;
				while (col < 20)
				{
					row = 0;
					while (row < 10)
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
						{
							tilecount++;
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col - 1][row] as UnityScript.Lang.Array)[floor], -1) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col + 1][row] as UnityScript.Lang.Array)[floor], -1))
							{
								if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor + 1], -1))
								{
									freeTiles.Push((NumsArray[col][row] as UnityScript.Lang.Array)[floor]);
								}
							}
						}
						row++;
					}
					col++;
				}
				floor++;
			}
			// Only the first rescan after Start records the tile count used for scoring.
			if (firstpass)
			{
				GUISettingss.tilesToScore = tilecount;
				firstpass = false;
			}
			// Empty board: plays the ending sound, computes the score, marks the next load as a
			// new game, and changes scene after five seconds through invokeScores.
			if (tilecount == 0)
			{
				GetComponent<AudioSource>().clip = ending;
				GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
				GetComponent<AudioSource>().Play();
				gameCleared = true;
				calculateScore();
				GUISettingss.startNewGame = true;
				StartCoroutine_Auto(invokeScores());
			}
			else
			{
				// Compares every pair of free faces, and one equal pair is enough for play to
				// continue. For free faces 3, 7, 3, 9, the pair at positions 0 and 2 sets hasPair.
				bool hasPair = false;
				int first = 0;
				while (first < freeTiles.length)
				{
					int second = first + 1;
					while (second < freeTiles.length)
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(freeTiles[first], freeTiles[second]))
						{
							hasPair = true;
						}
						second++;
					}
					first++;
				}
				// The board counts as blocked only when no free pair exists and the tile count is
				// even; an odd count never triggers this. Relax mode then reshuffles and other
				// modes restart, both through ReShuffleTiles after a two-second pause.
				if (!hasPair && tilecount % 2 == 0)
				{
					GetComponent<AudioSource>().clip = ending;
					GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
					GetComponent<AudioSource>().Play();
					if (GUISettingss.relaxMode)
					{
						gameBlocked = true;
					}
					else
					{
						gameRestart = true;
					}
					StartCoroutine_Auto(ReShuffleTiles());
				}
			}
			// Past 19 moves, a player who is not unlocked and has no koins goes back to the About
			// scene with a new game pending. With koins left and no charge yet, checkPPPRegister
			// runs, but only when the count is exactly 20 at a rescan.
			if (movescounter > 19)
			{
				if (GUIAbout.unlocked || GUIAbout.koins > 0)
				{
					if (!GUIAbout.coincharged && GUIAbout.koins > 0 && movescounter == 20)
					{
						StartCoroutine_Auto(checkPPPRegister());
					}
				}
				else
				{
					GUISettingss.startNewGame = true;
					SceneManager.LoadScene("About");
				}
			}
		}
		// H key hint: needs a selection, then searches every cell for another present, free tile
		// with the selected face. The scan runs by floor, then column, then row, each ascending,
		// so the last match found wins.
		if (Input.GetKeyDown("h"))
		{
			if (selectedx != 0 || selectedy != 0 || selectedz != 0)
			{
				hintCol = 0;
				hintRow = 0;
				hintFloor = 0;
				floor = 0;
				while (floor < maxfloors)
				{
					col = 0;
					while (col < 20)
					{
						row = 0;
						while (row < 10)
						{
							if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], (NumsArray[selectedx][selectedy] as UnityScript.Lang.Array)[selectedz]) && (col != selectedx || row != selectedy || floor != selectedz) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
							{
								if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col - 1][row] as UnityScript.Lang.Array)[floor], -1) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col + 1][row] as UnityScript.Lang.Array)[floor], -1))
								{
									if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor + 1], -1))
									{
										hintCol = col;
										hintRow = row;
										hintFloor = floor;
									}
								}
							}
							row++;
						}
						col++;
					}
					floor++;
				}
				// A match at cell (0,0,0) cannot be told apart from no match, so the halo moves
				// only when a coordinate is non-zero. Every request adds 20 to
				// GUINavegation.timer, whether or not a match was found.
				if (hintCol != 0 || hintRow != 0 || hintFloor != 0)
				{
					// The halo sits half a unit above the tile's floor, using the same spacing as
					// tile creation.
					myhalo.transform.position = new Vector3(hintCol * 2.15f, hintFloor + 0.5f, hintRow * 3.08f);
					myhalo.enabled = true;
					hinted = true;
				}
				GUINavegation.timer += 20;
			}
		}
		// A one-finger double tap runs the same hint search as the H key.
		if (Input.touchCount > 0 && Input.touchCount == 1 && Input.GetTouch(0).tapCount == 2 && (selectedx != 0 || selectedy != 0 || selectedz != 0))
		{
			hintCol = 0;
			hintRow = 0;
			hintFloor = 0;
			floor = 0;
			while (floor < maxfloors)
			{
				col = 0;
				while (col < 20)
				{
					row = 0;
					while (row < 10)
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], (NumsArray[selectedx][selectedy] as UnityScript.Lang.Array)[selectedz]) && (col != selectedx || row != selectedy || floor != selectedz) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
						{
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col - 1][row] as UnityScript.Lang.Array)[floor], -1) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col + 1][row] as UnityScript.Lang.Array)[floor], -1))
							{
								if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor + 1], -1))
								{
									hintCol = col;
									hintRow = row;
									hintFloor = floor;
								}
							}
						}
						row++;
					}
					col++;
				}
				floor++;
			}
			if (hintCol != 0 || hintRow != 0 || hintFloor != 0)
			{
				myhalo.transform.position = new Vector3(hintCol * 2.15f, hintFloor + 0.5f, hintRow * 3.08f);
				myhalo.enabled = true;
				hinted = true;
			}
			GUINavegation.timer += 20;
		}
		// Pulses the halo intensity between 0 and 1 over a two-second period. At Time.time 0.5 the
		// phase is 0.25, the sine is 1 and the intensity is 1; at 1.5 the phase is 0.75 and the
		// intensity is 0.
		if (hinted)
		{
			float phase = Time.time * 0.5f;
			phase = Mathf.Repeat(phase, 1f);
			float wave = Mathf.Sin(phase * 2f * (float)Math.PI);
			phase = 0.5f * wave + 0.5f;
			myhalo.intensity = phase;
		}
		// A match change clears match one frame later rather than at once.
		if (matchchange)
		{
			StartCoroutine_Auto(DelayedMatchChange());
			matchchange = false;
		}
		// Undo keys: Z with either Command key, or U alone. Because && binds tighter than ||, U
		// needs no modifier.
		if (Input.GetKeyDown("z") && (Input.GetKey("left cmd") || Input.GetKey("right cmd")) || Input.GetKeyDown("u"))
		{
			StartCoroutine_Auto(undo());
		}
		// Three-finger gesture: each finger's start is recorded on Began and its drag vector on
		// Moved, and the first finger lifting ends the gesture. Input is sampled only while
		// exactly three touches are down and no undo is running.
		if (Input.touchCount > 0 && !undoRunnig && Input.touchCount == 3)
		{
			Touch touch = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);
			Touch touch3 = Input.GetTouch(2);
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos1 = touch.position;
				directionChosen = false;
				break;
			case TouchPhase.Moved:
				direction1 = touch.position - startPos1;
				break;
			case TouchPhase.Ended:
				directionChosen = true;
				break;
			}
			switch (touch2.phase)
			{
			case TouchPhase.Began:
				startPos2 = touch2.position;
				break;
			case TouchPhase.Moved:
				direction2 = touch2.position - startPos2;
				break;
			}
			switch (touch3.phase)
			{
			case TouchPhase.Began:
				startPos3 = touch3.position;
				break;
			case TouchPhase.Moved:
				direction3 = touch3.position - startPos3;
				break;
			}
		}
		// The gesture counts when finger 1's direction has the same dot product, within 0.001,
		// with fingers 2 and 3; three parallel drags give 1 and 1. The flag is cleared either way.
		if (directionChosen)
		{
			float alignment2 = Vector2.Dot(direction1.normalized, direction2.normalized);
			float alignment3 = Vector2.Dot(direction1.normalized, direction3.normalized);
			if (Mathf.Abs(alignment2 - alignment3) < 0.001f)
			{
				StartCoroutine_Auto(undo());
			}
			directionChosen = false;
		}
	}

	/// <summary>
	/// Restores the most recently removed pair: finds the largest positive value in ActiveArray and
	/// sets every cell holding it back to -1. It does nothing once the game is cleared, blocked or
	/// restarting, and plays nothingToUndo when no positive value exists.
	/// </summary>
	public virtual IEnumerator undo()
	{
		if (gameCleared)
		{
			yield break;
		}
		if (gameBlocked)
		{
			yield break;
		}
		if (gameRestart)
		{
			yield break;
		}
		int maxUndo = 0;
		int ux = 0;
		while (ux < 20)
		{
			int uy = 0;
			while (uy < 10)
			{
				int uz = 0;
				while (uz < maxfloors)
				{
					int actual = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((ActiveArray[ux][uy] as UnityScript.Lang.Array)[uz]);
					if (actual > maxUndo)
					{
						maxUndo = actual;
					}
					uz++;
				}
				uy++;
			}
			ux++;
		}
		if (maxUndo == 0)
		{
			GetComponent<AudioSource>().clip = nothingToUndo;
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().Play();
		}
		else
		{
			undoRunnig = true;
			int ux2 = 0;
			while (ux2 < 20)
			{
				int uy2 = 0;
				while (uy2 < 10)
				{
					int uz2 = 0;
					while (uz2 < maxfloors)
					{
						int actual2 = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((ActiveArray[ux2][uy2] as UnityScript.Lang.Array)[uz2]);
						if (actual2 == maxUndo)
						{
							(ActiveArray[ux2][uy2] as UnityScript.Lang.Array)[uz2] = -1;
						}
						uz2++;
					}
					uy2++;
				}
				ux2++;
			}
			// Adds 2 for the restored pair, publishes the restored value through doUndo and
			// requests a rescan, all before the 0.4-second pause and the sound.
			tilecount = tilecount + 2;
			doUndo = maxUndo;
			checkgame = true;
			yield return new WaitForSeconds(0.4f);
			GetComponent<AudioSource>().clip = undoClip;
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().Play();
		}
		// Also reached when nothing was undone, so the flag ends false in both paths.
		undoRunnig = false;
	}

	/// <summary>
	/// In relax mode, holds shuffle true for two seconds, then clears the blocked state and the
	/// selection and reassigns faces to the remaining tiles with reshuffle set, which skips the
	/// cross-floor swaps. In other modes, waits two seconds and reloads the Game scene as a new
	/// game.
	/// </summary>
	public virtual IEnumerator ReShuffleTiles()
	{
		if (GUISettingss.relaxMode)
		{
			reshuffle = true;
			shuffle = true;
			yield return new WaitForSeconds(2);
			shuffle = false;
			gameBlocked = false;
			selectedx = 0;
			selectedy = 0;
			selectedz = 0;
			match = false;
			ShuffleTiles();
		}
		else
		{
			yield return new WaitForSeconds(2);
			GUISettingss.startNewGame = true;
			SceneManager.LoadScene("Game");
		}
	}

	/// <summary>
	/// Assigns face numbers to all present tiles one floor at a time, placing each face as a pair
	/// on a single floor. For new games it then swaps faces between neighbouring floors, and
	/// finally creates an object for every numbered tile.
	/// </summary>
	public virtual void ShuffleTiles()
	{
		// Counts present tiles per floor and clears their face numbers; totalTiles is the count
		// for the whole board.
		UnityScript.Lang.Array floorCounts = new UnityScript.Lang.Array(maxfloors);
		int col;
		int row;
		int floor;
		int i = 0;
		while (i < maxfloors)
		{
			floorCounts[i] = 0;
			i++;
		}
		int totalTiles = 0;
		floor = 0;
		while (floor < maxfloors)
		{
			col = 0;
			while (col < 20)
			{
				row = 0;
				while (row < 10)
				{
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
					{
						totalTiles++;
						int floorCount = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(floorCounts[floor]);
						floorCounts[floor] = floorCount + 1;
						(NumsArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
					}
					row++;
				}
				col++;
			}
			floor++;
		}
		// tileUses counts how often each face 1 to 48 has been placed, with index 0 unused.
		// savedUses is a snapshot taken before the current floor, so a failed floor attempt can be
		// rolled back.
		int[] tileUses = new int[49];
		UnityScript.Lang.Array savedUses = new UnityScript.Lang.Array(49);
		int k = 0;
		while (k < 49)
		{
			tileUses[k] = 0;
			savedUses[k] = 0;
			k++;
		}
		int randomRow = 0;
		int tries = 0;
		floor = 0;
		while (floor < maxfloors)
		{
			bool placed = false;
			int attempts = 0;
			k = 0;
			while (k < 49)
			{
				savedUses[k] = tileUses[k];
				k++;
			}
			// Up to 99 tries per floor. Each try restores the counts, clears the floor's numbers
			// and places floorCount/2 pairs. A floor with an odd count keeps one unnumbered tile,
			// which the final loop then removes.
			while (attempts < 99 && !placed)
			{
				k = 0;
				while (k < 49)
				{
					tileUses[k] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(savedUses[k]);
					k++;
				}
				col = 0;
				while (col < 20)
				{
					row = 0;
					while (row < 10)
					{
						(NumsArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
						row++;
					}
					col++;
				}
				placed = true;
				attempts++;
				int pairs = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(floorCounts[floor]);
				pairs = (int)Math.Floor((double)(pairs / 2));
				int pair = 0;
				while (pair < pairs)
				{
					int randomCol = UnityEngine.Random.Range(0, 20);
					randomRow = UnityEngine.Random.Range(0, 10);
					// The face is drawn from 1 to 48, since Range's upper bound is exclusive. It
					// is redrawn while it already has more than totalTiles/48 + 1 uses. With 144
					// tiles the cap is 4, so one face can be taken up to 5 times.
					int tileNumber = UnityEngine.Random.Range(1, 49);
					while (tileUses[tileNumber] > totalTiles / 48 + 1)
					{
						tileNumber = UnityEngine.Random.Range(1, 49);
					}
					int uses = tileUses[tileNumber];
					tileUses[tileNumber] = uses + 1;
					// First tile of the pair: up to 1000 redraws until the cell is a present tile
					// with no number. Each redraw may snap sideways: if the neighbouring cell is
					// present and unnumbered, the code walks along that run, and if the run ends
					// at a numbered cell it moves to the run's end beside that cell.
					tries = 0;
					while (tries < 1000 && (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor], -1) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor], 0)))
					{
						randomCol = UnityEngine.Random.Range(0, 20);
						randomRow = UnityEngine.Random.Range(0, 10);
						if (randomCol > 1 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol - 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							int leftCol = randomCol - 1;
							while (leftCol > 0 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
							{
								leftCol--;
							}
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0))
							{
								randomCol = leftCol;
							}
						}
						if (randomCol < 18 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol + 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							int rightCol = randomCol + 1;
							while (rightCol < 19 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
							{
								rightCol++;
							}
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0))
							{
								randomCol = rightCol;
							}
						}
						tries++;
					}
					// A search that ran out of redraws fails the whole floor attempt.
					if (tries > 999)
					{
						placed = false;
					}
					(NumsArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor] = tileNumber;
					// Second tile: the search starts on the first tile's cell, which is now
					// numbered, so at least one redraw happens. For every pair except the last, it
					// also rejects a cell directly left or right of the first tile in the same
					// row.
					int firstCol = randomCol;
					int firstRow = randomRow;
					bool adjacent = false;
					tries = 0;
					while (tries < 1000 && (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor], -1) || !Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor], 0) || adjacent))
					{
						randomCol = UnityEngine.Random.Range(0, 20);
						randomRow = UnityEngine.Random.Range(0, 10);
						if (randomCol > 1 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol - 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							int leftCol = randomCol - 1;
							while (leftCol > 0 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
							{
								leftCol--;
							}
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[leftCol - 1][randomRow] as UnityScript.Lang.Array)[floor], 0))
							{
								randomCol = leftCol;
							}
						}
						if (randomCol < 18 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[randomCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[randomCol + 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							int rightCol = randomCol + 1;
							while (rightCol < 19 && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], -1))
							{
								rightCol++;
							}
							if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[rightCol + 1][randomRow] as UnityScript.Lang.Array)[floor], 0))
							{
								randomCol = rightCol;
							}
						}
						adjacent = false;
						// lastPair is floorCount/2 - 1. With 10 tiles on a floor there are 5
						// pairs, and pairs 0 to 3 reject a side-by-side placement.
						int lastPair = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(floorCounts[floor]);
						lastPair = (int)(Math.Floor((double)(lastPair / 2)) - 1.0);
						if (pair < lastPair)
						{
							if (randomRow == firstRow)
							{
								if (randomCol > 0 && randomCol - 1 == firstCol || randomCol < 19 && randomCol + 1 == firstCol)
								{
									adjacent = true;
								}
							}
						}
						tries++;
					}
					int finalPair = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(floorCounts[floor]);
					finalPair = (int)(Math.Floor((double)(finalPair / 2)) - 1.0);
					// For the last pair, a side-by-side placement is not redrawn; instead it fails
					// the floor attempt, and the whole floor is placed again.
					if (pair == finalPair)
					{
						if (randomRow == firstRow)
						{
							if (randomCol > 0 && randomCol - 1 == firstCol || randomCol < 19 && randomCol + 1 == firstCol)
							{
								placed = false;
							}
						}
					}
					if (tries > 999)
					{
						placed = false;
					}
					(NumsArray[randomCol][randomRow] as UnityScript.Lang.Array)[floor] = tileNumber;
					pair++;
				}
			}
			if (attempts > 99)
			{
				UnityEngine.MonoBehaviour.print("Overflow4");
			}
			floor++;
		}
		// New games only: for each floor from 1 up to the top floor, swaps faces twice with the
		// floor below. This moves faces between floors while every face keeps its count.
		if (!reshuffle)
		{
			int topFloor = topfloor(maxfloors);
			int freeCount;
			int otherCol = 0;
			int otherRow = 0;
			bool retry;
			int swap;
			floor = 1;
			while (floor < topFloor + 1)
			{
				freeCount = 0;
				// Picks a random row of this floor that has a present tile in columns 0 to 18,
				// then takes the leftmost present tile in that row.
				while (freeCount == 0)
				{
					randomRow = UnityEngine.Random.Range(0, 10);
					freeCount = 0;
					col = 0;
					while (col < 19)
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							freeCount++;
						}
						col++;
					}
				}
				col = 0;
				row = randomRow;
				while (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
				{
					col++;
				}
				tries = 0;
				retry = true;
				// Picks a random row of the floor below with a present tile in columns 1 to 19 and
				// takes its rightmost present tile. It retries, up to 100 times, if that tile has
				// a present tile above it, or if its face equals the face of the upper tile or of
				// the cell beneath the upper tile.
				while (tries < 100 && retry)
				{
					retry = false;
					freeCount = 0;
					while (freeCount == 0)
					{
						otherRow = UnityEngine.Random.Range(0, 10);
						freeCount = 0;
						otherCol = 19;
						while (otherCol > 0)
						{
							if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1], -1))
							{
								freeCount++;
							}
							otherCol--;
						}
					}
					otherCol = 19;
					while (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1], -1))
					{
						otherCol--;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor - 1], (NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]))
					{
						retry = true;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor], -1))
					{
						retry = true;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], (NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]))
					{
						retry = true;
					}
					tries++;
				}
				// If no acceptable partner turns up in 100 tries, reloads the Game scene and
				// returns before any tile object is created.
				if (tries > 99)
				{
					SceneManager.LoadScene("Game");
					return;
				}
				// Exchanges the two faces, so both floors keep their tile counts and every face
				// keeps its count.
				swap = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]);
				(NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1] = (NumsArray[col][row] as UnityScript.Lang.Array)[floor];
				(NumsArray[col][row] as UnityScript.Lang.Array)[floor] = swap;
				// The second swap mirrors the first: the rightmost tile of a random row on this
				// floor with the leftmost uncovered tile of a random row on the floor below.
				freeCount = 0;
				while (freeCount == 0)
				{
					randomRow = UnityEngine.Random.Range(0, 10);
					freeCount = 0;
					col = 19;
					while (col > 0)
					{
						if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][randomRow] as UnityScript.Lang.Array)[floor], -1))
						{
							freeCount++;
						}
						col--;
					}
				}
				col = 19;
				row = randomRow;
				while (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
				{
					col--;
				}
				tries = 0;
				retry = true;
				while (tries < 100 && retry)
				{
					retry = false;
					freeCount = 0;
					while (freeCount == 0)
					{
						otherRow = UnityEngine.Random.Range(0, 10);
						freeCount = 0;
						otherCol = 0;
						while (otherCol < 19)
						{
							if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1], -1))
							{
								freeCount++;
							}
							otherCol++;
						}
					}
					otherCol = 0;
					while (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1], -1))
					{
						otherCol++;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor - 1], (NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]))
					{
						retry = true;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor], -1))
					{
						retry = true;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], (NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]))
					{
						retry = true;
					}
					tries++;
				}
				if (tries > 99)
				{
					SceneManager.LoadScene("Game");
					return;
				}
				swap = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1]);
				(NumsArray[otherCol][otherRow] as UnityScript.Lang.Array)[floor - 1] = (NumsArray[col][row] as UnityScript.Lang.Array)[floor];
				(NumsArray[col][row] as UnityScript.Lang.Array)[floor] = swap;
				floor++;
			}
		}
		// A cell left without a face becomes empty, and every present tile gets an object using
		// its face's material.
		floor = 0;
		while (floor < maxfloors)
		{
			col = 0;
			while (col < 20)
			{
				row = 0;
				while (row < 10)
				{
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((NumsArray[col][row] as UnityScript.Lang.Array)[floor], 0))
					{
						(ActiveArray[col][row] as UnityScript.Lang.Array)[floor] = 0;
					}
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator((ActiveArray[col][row] as UnityScript.Lang.Array)[floor], -1))
					{
						GameObject tileObject = (GameObject)UnityEngine.Object.Instantiate(Tile, new Vector3(col * 2.15f, floor, row * 3.08f), Tile.transform.rotation);
						tileObject.SetActive(true);
						int tileNumber = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((NumsArray[col][row] as UnityScript.Lang.Array)[floor]);
						if (GUISettingss.selectionSet == 0)
						{
							tileObject.GetComponent<Renderer>().material = Materials[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 1)
						{
							tileObject.GetComponent<Renderer>().material = Materials2[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 2)
						{
							tileObject.GetComponent<Renderer>().material = Materials3[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 3)
						{
							tileObject.GetComponent<Renderer>().material = Materials4[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 4)
						{
							tileObject.GetComponent<Renderer>().material = Materials5[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 5)
						{
							tileObject.GetComponent<Renderer>().material = Materials6[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 6)
						{
							tileObject.GetComponent<Renderer>().material = Materials7[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 7)
						{
							tileObject.GetComponent<Renderer>().material = Materials8[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 8)
						{
							tileObject.GetComponent<Renderer>().material = Materials9[tileNumber - 1];
						}
						if (GUISettingss.selectionSet == 9)
						{
							tileObject.GetComponent<Renderer>().material = Materials10[tileNumber - 1];
						}
					}
					row++;
				}
				col++;
			}
			floor++;
		}
		// Clears the flag set for a relax-mode reshuffle.
		reshuffle = false;
	}

	/// <summary>
	/// Posts the stored KeyCode preference to GUIAbout.thepaddress and reads an identifier and a
	/// koin count from the reply. If the identifier is in the list from MacFinder.GetMacAddress, or
	/// equals SystemInfo.deviceUniqueIdentifier, and the count is at least 1, a second post sends
	/// PlayIntroSound.thecode to GUIAbout.theppaddress. On success it sets koins to the count minus
	/// one and marks this game as charged.
	/// </summary>
	public virtual IEnumerator checkPPPRegister()
	{
		int tempkoins = 0;
		string theresult = string.Empty;
		WWWForm myform = new WWWForm();
		myform.AddField("id", "null");
		myform.AddField("Key", PlayerPrefs.GetString("KeyCode", string.Empty));
		WWW macaddress_post = new WWW(GUIAbout.thepaddress, myform);
		yield return macaddress_post;
		if (string.IsNullOrEmpty(macaddress_post.error))
		{
			theresult = macaddress_post.text;
			if (theresult != null && theresult != string.Empty)
			{
				// Removes each "<br" from the reply and splits it on '>'. Part 1 is taken as the
				// identifier and part 2 is parsed as the koin count.
				theresult = theresult.Replace("<br", string.Empty);
				string[] lines = theresult.Split(">"[0]);
				theresult = lines[1];
				tempkoins = UnityScript.Lang.UnityBuiltins.parseInt(lines[2]);
			}
		}
		else
		{
			theresult = "Error";
		}
		// A null result gets one more request after two seconds.
		if (theresult == null)
		{
			yield return new WaitForSeconds(2);
			macaddress_post = new WWW(GUIAbout.thepaddress, myform);
			yield return macaddress_post;
			if (string.IsNullOrEmpty(macaddress_post.error))
			{
				theresult = macaddress_post.text;
				if (theresult != null && theresult != string.Empty)
				{
					theresult = theresult.Replace("<br", string.Empty);
					string[] lines = theresult.Split(">"[0]);
					theresult = lines[1];
					tempkoins = UnityScript.Lang.UnityBuiltins.parseInt(lines[2]);
				}
			}
			else
			{
				theresult = "Error";
			}
		}
		// A failed request sets koins to 0.
		if (theresult == "Error")
		{
			GUIAbout.koins = 0;
		}
		string[] themacaddress = null;
		// On mobile the list holds a single null entry, so only the device identifier comparison
		// can match.
		if (PlayIntroSound.mobile)
		{
			themacaddress = new string[1];
		}
		else
		{
			themacaddress = MacFinder.GetMacAddress();
		}
		if (Containss(themacaddress, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
		{
			// A count below 1 sets koins to 0 and charges nothing.
			if (tempkoins < 1)
			{
				GUIAbout.koins = 0;
				yield break;
			}
			myform = new WWWForm();
			myform.AddField("id", "null");
			myform.AddField("Key", PlayIntroSound.thecode);
			macaddress_post = new WWW(GUIAbout.theppaddress, myform);
			yield return macaddress_post;
			// If the second post fails, koins and the charge flag are left unchanged.
			if (!string.IsNullOrEmpty(macaddress_post.error))
			{
				yield break;
			}
			GUIAbout.koins = tempkoins - 1;
			GUIAbout.coincharged = true;
			GetComponent<AudioSource>().clip = koin;
			GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Returns true when any element of arreglo equals palabra by string equality. It scans the
	/// whole array even after a hit, and an empty array gives false.
	/// </summary>
	public virtual bool Containss(string[] arreglo, string palabra)
	{
		bool result = false;
		int index = 0;
		while (index < UnityScript.Lang.Extensions.get_length(arreglo))
		{
			if (arreglo[index] == palabra)
			{
				result = true;
			}
			index++;
		}
		return result;
	}

	/// <summary>
	/// Waits one frame, then clears match.
	/// </summary>
	public virtual IEnumerator DelayedMatchChange()
	{
		yield return null;
		match = false;
	}

	/// <summary>
	/// Draws the instruction panel while showInst is true, and the end-state panel for whichever of
	/// cleared, blocked or restart is set.
	/// </summary>
	public virtual void OnGUI()
	{
		int boxHeight;
		int boxWidth;
		float boxX;
		float boxY;
		maxheight = Screen.height;
		maxwidth = Screen.width;
		string text = null;
		// On narrow screens or mobile, the GUI is scaled by Screen.width / widthLimit on both
		// axes, and layout uses a virtual width of widthLimit with the height scaled to keep the
		// aspect ratio. With widthLimit 1000 on a 500 by 300 screen, the scale is 0.5 and the
		// virtual size is 1000 by 600.
		if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
			maxwidth = GUISettingss.widthLimit;
			maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
		}
		// The 1024-square instruction panel is centred in GUI space, so its origin can be negative
		// on a small virtual screen.
		boxWidth = 1024;
		boxHeight = 1024;
		boxX = maxwidth * 0.5f - boxWidth / 2;
		boxY = maxheight * 0.5f - boxHeight / 2;
		if (showInst)
		{
			// Mobile uses the inst03m to inst05m text keys. Language setting 10 puts blank lines
			// between the five parts; other languages join them directly.
			if (PlayIntroSound.mobile)
			{
				if (GUISettingss.defaultLanguage == 10)
				{
					text = LanguageManager.GetText("inst01") + "\n\n" + LanguageManager.GetText("inst02") + "\n\n" + LanguageManager.GetText("inst03m") + "\n\n" + LanguageManager.GetText("inst04m") + "\n\n" + LanguageManager.GetText("inst05m");
				}
				else
				{
					text = LanguageManager.GetText("inst01") + LanguageManager.GetText("inst02") + LanguageManager.GetText("inst03m") + LanguageManager.GetText("inst04m") + LanguageManager.GetText("inst05m");
				}
			}
			else if (GUISettingss.defaultLanguage == 10)
			{
				text = LanguageManager.GetText("inst01") + "\n\n" + LanguageManager.GetText("inst02") + "\n\n" + LanguageManager.GetText("inst03") + "\n\n" + LanguageManager.GetText("inst04") + "\n\n" + LanguageManager.GetText("inst05");
			}
			else
			{
				text = LanguageManager.GetText("inst01") + LanguageManager.GetText("inst02") + LanguageManager.GetText("inst03") + LanguageManager.GetText("inst04") + LanguageManager.GetText("inst05");
			}
			// Layout values are reset every frame, then adjusted for the loaded language.
			topTitle = 240;
			titleFontSize = 43;
			topInst = 85;
			fontSize = 29;
			if (LanguageManager.loadedLang == 1 || LanguageManager.loadedLang == 5 || LanguageManager.loadedLang == 6)
			{
				fontSize = 27;
			}
			if (LanguageManager.loadedLang == 2)
			{
				fontSize = 26;
			}
			if (LanguageManager.loadedLang == 3 || LanguageManager.loadedLang == 4)
			{
				fontSize = 28;
			}
			if (LanguageManager.loadedLang >= 7)
			{
				topTitle = 250;
			}
			if (LanguageManager.loadedLang == 11)
			{
				topTitle = 260;
				topInst = 90;
				fontSize = 25;
			}
			if (LanguageManager.loadedLang == 7)
			{
				titleFontSize = 45;
			}
			if (LanguageManager.loadedLang == 8 || LanguageManager.loadedLang == 9)
			{
				titleFontSize = 47;
			}
			if (LanguageManager.loadedLang == 10)
			{
				titleFontSize = 44;
				fontSize = 30;
			}
			if (LanguageManager.loadedLang == 8)
			{
				fontSize = 31;
			}
			// The label style belongs to the shared skin, so its size, alignment and colour are
			// saved first and restored after the two labels are drawn.
			GUI.skin = skinrest;
			skinTextSize = GUI.skin.label.fontSize;
			skinTextAlignement = GUI.skin.label.alignment;
			skinTextColor = GUI.skin.label.normal.textColor;
			GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), inst_Back);
			GUI.skin.label.fontSize = titleFontSize;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.normal.textColor = new Vector4(0.63529414f, 0.5647059f, 0.38039216f, 1f);
			GUI.Label(new Rect(boxX + 25, boxY + topTitle, boxWidth - 50, 60f), LanguageManager.GetText("inst0"));
			GUI.skin.label.fontSize = fontSize;
			GUI.skin.label.normal.textColor = Color.white;
			GUI.Label(new Rect(boxX + 25, boxY + topInst, boxWidth - 50, boxHeight - 110), text);
			GUI.skin.label.fontSize = skinTextSize;
			GUI.skin.label.alignment = skinTextAlignement;
			GUI.skin.label.normal.textColor = skinTextColor;
		}
		// End-state panels are 720 square and centred; cleared takes priority over blocked, and
		// blocked over restart.
		boxX = maxwidth * 0.5f - 360f;
		boxY = maxheight * 0.5f - 360f;
		boxWidth = 720;
		boxHeight = 720;
		if (gameCleared)
		{
			GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), gongCleared[LanguageManager.loadedLang], string.Empty);
		}
		else if (gameBlocked)
		{
			GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), gongBlocked[LanguageManager.loadedLang], string.Empty);
		}
		else if (gameRestart)
		{
			GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), gongRestart[LanguageManager.loadedLang], string.Empty);
		}
	}

	/// <summary>
	/// Score = round(tilesToScore / timer * 10000 * (1 + tilesToScore / 800)). It rises with the
	/// starting tile count and falls as GUINavegation.timer grows, including the 20 added for each
	/// hint.
	/// </summary>
	public virtual void calculateScore()
	{
		score = (int)Math.Round(GUISettingss.tilesToScore / GUINavegation.timer * 10000 * (1 + GUISettingss.tilesToScore / 800), 0);
	}

	/// <summary>
	/// Waits five seconds after a clear. Unlocked players go to Scores, except in relax mode, where
	/// the scene stays; all other players go to About.
	/// </summary>
	public virtual IEnumerator invokeScores()
	{
		yield return new WaitForSeconds((float)5);
		if (GUIAbout.unlocked)
		{
			if (!GUISettingss.relaxMode)
			{
				SceneManager.LoadScene("Scores");
			}
		}
		else
		{
			SceneManager.LoadScene("About");
		}
	}
}
