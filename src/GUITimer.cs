/*
 * Shows elapsed time and the remaining tile count at the bottom corners of the screen while relax
 * mode is off. The elapsed time lives in the static GUINavegation.timer, which Start resets when a
 * new game begins and Update advances only while a game is running in timed mode.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GUITimer : MonoBehaviour
{
	public GUIStyle tilesStyle;

	public GUIStyle tilesStyleBkg;

	public GUIStyle timeStyle;

	public GUIStyle timeStyleBkg;

	public string theTime = string.Empty;

	public int offsety;

	public virtual void Start()
	{
		if (GUISettingss.startNewGame)
		{
			GUINavegation.timer = 0;
		}
		// On screens 800 pixels wide or less, when the unlocked flag is false, the labels are
		// drawn 50 pixels higher.
		if (GUIAbout.unlocked == false && Screen.width <= 800)
		{
			this.offsety = 50;
		}
	}

	public virtual void Update()
	{
		// The clock is paused in relax mode and while startNewGame is still set.
		if (GUISettingss.relaxMode == false && GUISettingss.startNewGame == false)
		{
			GUINavegation.timer += Time.deltaTime;
			// Formats the time as mm:ss. For example, 125.7 seconds gives 2 minutes and 5 seconds,
			// shown as "02:05". From 100 minutes on, the minutes take three digits.
			int minutes = (int)(GUINavegation.timer / 60f);
			int seconds = (int)(GUINavegation.timer % 60f);
			this.theTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		}
	}

	public virtual void OnGUI()
	{
		int width = Screen.width;
		float height = Screen.height;
		// Applies the same virtual-width scaling as the settings screen, so both screens share one
		// coordinate space.
		if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
			width = GUISettingss.widthLimit;
			height = GUISettingss.widthLimit * Screen.height / Screen.width;
		}
		else
		{
			width = Screen.width;
			height = Screen.height;
		}
		if (!GUISettingss.relaxMode)
		{
			// Each label is drawn four times in the background style, shifted one pixel
			// diagonally, then once centred in the main style, which gives the text an outline.
			GUI.Label(new Rect(49f, height - 34f - this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(49f, height - 36f - this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(51f, height - 36f - this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(51f, height - 34f - this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(50f, height - 35f - this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyle);
			GUI.Label(new Rect(width - 251, height - 34f - this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect(width - 251, height - 36f - this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect(width - 249, height - 36f - this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect(width - 249, height - 34f - this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect(width - 250, height - 35f - this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyle);
		}
	}

	public virtual void Main()
	{
	}
}
