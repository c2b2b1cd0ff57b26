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
		if (GUIAbout.unlocked == false && Screen.width <= 800)
		{
			this.offsety = 50;
		}
	}

	public virtual void Update()
	{
		if (GUISettingss.relaxMode == false && GUISettingss.startNewGame == false)
		{
			GUINavegation.timer += Time.deltaTime;
			int num = (int)(GUINavegation.timer / 60f);
			int num2 = (int)(GUINavegation.timer % 60f);
			this.theTime = string.Format("{0:00}:{1:00}", num, num2);
		}
	}

	public virtual void OnGUI()
	{
		int num = Screen.width;
		float num2 = (float)Screen.height;
		if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * (float)Screen.width / (float)GUISettingss.widthLimit, 1f * (float)Screen.width / (float)GUISettingss.widthLimit, 1f));
			num = GUISettingss.widthLimit;
			num2 = (float)(GUISettingss.widthLimit * Screen.height / Screen.width);
		}
		else
		{
			num = Screen.width;
			num2 = (float)Screen.height;
		}
		if (!GUISettingss.relaxMode)
		{
			GUI.Label(new Rect(49f, num2 - 34f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(49f, num2 - 36f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(51f, num2 - 36f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(51f, num2 - 34f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyleBkg);
			GUI.Label(new Rect(50f, num2 - 35f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Time") + " : " + this.theTime, this.timeStyle);
			GUI.Label(new Rect((float)(num - 251), num2 - 34f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect((float)(num - 251), num2 - 36f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect((float)(num - 249), num2 - 36f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect((float)(num - 249), num2 - 34f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyleBkg);
			GUI.Label(new Rect((float)(num - 250), num2 - 35f - (float)this.offsety, 200f, 40f), LanguageManager.GetText("Tiles") + " : " + CreateTiles.tilecount, this.tilesStyle);
		}
	}

	public virtual void Main()
	{
	}
}
