/*
 * Provides translated UI text from "key = translation" files kept in a per-platform folder. Start
 * picks that folder and then runs StartSequence. It copies the bundled files that are missing,
 * loads the chosen language, and waits while GetNewLangs downloads newer files listed in a remote
 * version list. Then it reloads the language and sets allDone. LoadLanguage fills the static
 * langPack, which GetText reads from any script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityScript.Lang;
using ArabicSupport;

[Serializable]
public class LanguageManager : MonoBehaviour
{
	public TextAsset[] langFiles;

	/// <summary>
	/// Index order matches the flag buttons in GUISettingss and the file names in langspath.
	/// </summary>
	[NonSerialized]
	public static string[] langNames = new string[]
	{
		"English",
		"French",
		"German",
		"Italian",
		"Portuguese",
		"Spanish",
		"Russian",
		"Japanese",
		"Chinese",
		"Korean",
		"Arabic",
		"Hindi"
	};

	[NonSerialized]
	public static string langspath;

	[NonSerialized]
	public static Hashtable langPack = new Hashtable();

	/// <summary>
	/// Joined between langspath and each file name. It is "/" except on Windows, where it is "\".
	/// </summary>
	[NonSerialized]
	public static string separator;

	private string langsURL;

	[NonSerialized]
	public static string gameName = "MahJong";

	[NonSerialized]
	public static string gameURLName = "MacJong";

	[NonSerialized]
	public static bool allDone;

	private bool getDone;

	[NonSerialized]
	public static int loadedLang;

	/// <summary>
	/// Platforms without a branch here leave langspath unset.
	/// </summary>
	public virtual void Start()
	{
		langsURL = RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://www.studiogames.example/", LanguageManager.gameURLName), "/Languages/");
		this.getDone = false;
		LanguageManager.allDone = false;
		LanguageManager.separator = "/";
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			LanguageManager.langspath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "/Library/Application Support/quabeTix Games/"), LanguageManager.gameName), "/Languages");
			if (Directory.Exists(LanguageManager.langspath) == false)
			{
				Directory.CreateDirectory(LanguageManager.langspath);
			}
		}
		if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			LanguageManager.langspath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "/Library/Application Support/quabeTix Games/"), LanguageManager.gameName), "/Languages");
			if (Directory.Exists(LanguageManager.langspath) == false)
			{
				Directory.CreateDirectory(LanguageManager.langspath);
			}
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			LanguageManager.langspath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches"), "/"), LanguageManager.gameName), "/Languages");
			if (Directory.Exists(LanguageManager.langspath) == false)
			{
				Directory.CreateDirectory(LanguageManager.langspath);
			}
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			LanguageManager.langspath = RuntimeServices.op_Addition(Application.persistentDataPath, "/Languages");
			if (Directory.Exists(LanguageManager.langspath) == false)
			{
				Directory.CreateDirectory(LanguageManager.langspath);
			}
		}
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			string dataPath = Application.dataPath;
			dataPath = dataPath.Replace("/", "\\");
			LanguageManager.langspath = RuntimeServices.op_Addition(dataPath, "\\Languages");
			LanguageManager.separator = "\\";
			// Directory.CreateDirectory does nothing if the folder already exists, so no existence
			// check is needed.
			Directory.CreateDirectory(LanguageManager.langspath);
		}
		if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			LanguageManager.langspath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "/Library/Application Support/quabeTix Games/"), LanguageManager.gameName), "/Languages");
			if (Directory.Exists(LanguageManager.langspath) == false)
			{
				Directory.CreateDirectory(LanguageManager.langspath);
			}
		}
		this.StartCoroutine(this.StartSequence());
	}

	public virtual IEnumerator StartSequence()
	{
		this.SaveLangs();
		this.StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));
		this.StartCoroutine(this.GetNewLangs());
		while (!this.getDone)
		{
			yield return null;
		}
		// Loads the language again, because GetNewLangs may have replaced its file.
		this.StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));
		LanguageManager.allDone = true;
	}

	public virtual void SaveLangs()
	{
		for (int i = 0; i < this.langFiles.Length; i++)
		{
			// Writes a bundled file only when none exists, so a newer downloaded file is never
			// overwritten by the bundled copy.
			if (!File.Exists(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LanguageManager.langspath, LanguageManager.separator), this.langFiles[i].name), ".txt")))
			{
				File.WriteAllBytes(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LanguageManager.langspath, LanguageManager.separator), this.langFiles[i].name), ".txt"), this.langFiles[i].bytes);
			}
		}
	}

	public virtual IEnumerator GetNewLangs()
	{
		WWW urllangs = new WWW(RuntimeServices.op_Addition(this.langsURL, "version.txt"));
		yield return urllangs;
		if (!string.IsNullOrEmpty(urllangs.error))
		{
			Debug.Log(urllangs.error);
		}
		else
		{
			string newLangVersions = urllangs.text;
			if (newLangVersions != GUISettingss.langsVersions)
			{
				// Each line is "Name,version". A language missing from the local list counts as
				// version 1. For example, an online "French,3" against a local "French,1"
				// downloads French.txt.
				string[] onlines = newLangVersions.Split("\n"[0]);
				string[] lines = GUISettingss.langsVersions.Split("\n"[0]);
				bool failed = false;
				for (int i = 0; i < onlines.Length; i++)
				{
					string[] newLangInfo = onlines[i].Split(","[0]);
					if (newLangInfo.Length < 2)
					{
						continue;
					}
					// Matches on the name followed by a comma, so one language name cannot match a
					// longer name that starts with it.
					string[] langInfo = System.Array.Find(lines, line => line.StartsWith(newLangInfo[0] + ","))?.Split(","[0]) ?? new string[0];
					int newVer = UnityBuiltins.parseInt(newLangInfo[1]);
					int oldVer;
					if (langInfo.Length > 0)
					{
						oldVer = UnityBuiltins.parseInt(langInfo[1]);
					}
					else
					{
						oldVer = 1;
					}
					// Only bare file names are written: not empty, not "." or "..", with no
					// directory part and no invalid characters.
					if (newVer > oldVer && LanguageManager.IsPlainFileName(newLangInfo[0]))
					{
						WWW www = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.langsURL, newLangInfo[0]), ".txt"));
						yield return www;
						if (!string.IsNullOrEmpty(www.error))
						{
							Debug.Log(www.error);
							failed = true;
						}
						else
						{
							byte[] theFile = www.bytes;
							File.WriteAllBytes(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LanguageManager.langspath, LanguageManager.separator), newLangInfo[0]), ".txt"), theFile);
						}
					}
				}
				// If any download fails, the old version string is kept, so the next run checks
				// those languages again. Files that did succeed are already written.
				if (!failed)
				{
					GUISettingss.langsVersions = newLangVersions;
				}
			}
		}
		// Reached on every path, including a failed version request, so StartSequence always stops
		// waiting.
		this.getDone = true;
	}

	private static bool IsPlainFileName(string name)
	{
		return !string.IsNullOrEmpty(name) && name != "." && name != ".." && name == Path.GetFileName(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
	}

	public static IEnumerator LoadLanguage(int lang)
	{
		// Fills a fresh table and swaps it in at the end, so GetText never reads a partly loaded
		// pack.
		Hashtable newLangPack = new Hashtable();
		string filePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(LanguageManager.langspath, LanguageManager.separator), LanguageManager.langNames[lang]), ".txt");
		WWW www = new WWW(RuntimeServices.op_Addition("file://", filePath));
		yield return www;
		string tex = www.text;
		string[] lines = tex.Split("\n"[0]);
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Contains(" = "))
			{
				// The key is the text before the first " = ", and the translation is the text up
				// to the next " = ", if any. "#n" becomes a line break. A repeated key makes
				// Hashtable.Add throw, which ends the coroutine before langPack is replaced.
				string key = lines[i].Split(new string[]
				{
					" = "
				}, StringSplitOptions.None)[0];
				string translation = lines[i].Split(new string[]
				{
					" = "
				}, StringSplitOptions.None)[1];
				translation = translation.Replace("#n", "\n");
				newLangPack.Add(key, translation);
			}
		}
		LanguageManager.langPack = newLangPack;
		LanguageManager.loadedLang = lang;
	}

	public static string GetText(string key)
	{
		// A missing key returns the key itself. Only translations found while the Arabic pack is
		// loaded are passed through ArabicFixer.
		string text = LanguageManager.langPack[key] as string;
		if (text == null)
		{
			text = key;
		}
		else if (LanguageManager.langNames[LanguageManager.loadedLang] == "Arabic")
		{
			text = ArabicFixer.Fix(text);
		}
		return text;
	}

	public static string HindiFixer(string originalText)
	{
		// Within each space-separated word, swaps the vowel sign ि with the character before it,
		// moving the sign one place earlier. A sign at index 0 is left in place. Words are joined
		// back with single spaces.
		string[] words = originalText.Split(" "[0]);
		char vowelSign = 'ि';
		string vowelSignText = RuntimeServices.op_Addition(vowelSign, string.Empty);
		for (int i = 0; i < words.Length; i++)
		{
			if (words[i].Contains(vowelSignText))
			{
				char[] letters = words[i].ToCharArray();
				for (int j = 1; j < letters.Length; j++)
				{
					if (letters[j] == vowelSign)
					{
						letters[j] = letters[j - 1];
						letters[j - 1] = vowelSign;
					}
				}
				words[i] = new string(letters);
			}
		}
		originalText = string.Join(" ", words);
		return originalText;
	}

	public virtual void Main()
	{
	}
}
