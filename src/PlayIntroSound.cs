/*
 * Start sets the mobile flag for Android and iPhone, loads the saved key code and username, and
 * plays the attached music at the settings volume. It then begins GetPublishedVersion, which
 * replaces publmayorversion with the downloaded number only when the download succeeds and parses.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayIntroSound : MonoBehaviour
{
	[NonSerialized]
	public static bool mobile;

	// This build's major version, and the one published beside the game's downloads.
	[NonSerialized]
	public static int mayorversion = 1;

	[NonSerialized]
	public static int publmayorversion = 1;

	[NonSerialized]
	public static string thecode = string.Empty;

	public virtual void Start()
	{
		mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		thecode = PlayerPrefs.GetString("KeyCode", string.Empty);
		GUISettingss.username = PlayerPrefs.GetString("Username", "Username");
		// Set first, so a failed or unreadable download leaves it equal to mayorversion.
		publmayorversion = mayorversion;
		AudioSource music = GetComponent<AudioSource>();
		if (music != null)
		{
			music.volume = GUISettingss.volumeBG;
			music.Play();
		}
		StartCoroutine(GetPublishedVersion());
	}

	public virtual IEnumerator GetPublishedVersion()
	{
		WWW www = new WWW("http://www.studio.example/MacJong/downloads/mayorversion.txt");
		yield return www;
		int published;
		if (string.IsNullOrEmpty(www.error) && int.TryParse(www.text.Trim(), out published))
		{
			publmayorversion = published;
		}
	}

	public virtual void Main()
	{
	}
}
