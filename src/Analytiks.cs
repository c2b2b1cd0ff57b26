/*
 * Picks a per-platform folder for log files when the component starts, creating it when needed,
 * and stores that path and the matching path separator in static fields. It then loads the saved
 * run count from PlayerPrefs and starts two coroutines, LogEvent with "Start Game" and
 * reportDevice. Every field is static, so all instances share one copy, and the paths hold values
 * only after Start has run.
 */
using System;


[Serializable]
public partial class Analytiks : UnityEngine.MonoBehaviour
{
[NonSerialized]
public static int session = 1;
[NonSerialized]
public static int totalsessions;
[NonSerialized]
public static int runs;
[NonSerialized]
public static string gameName = "MahJong";
[NonSerialized]
public static string logDate;
[NonSerialized]
public static string timeZone;
[NonSerialized]
public static string logspath;
[NonSerialized]
public static string separator;

public virtual void Start()
{
	// Forward slash is the default, and only the Windows player branch swaps in a backslash. A
	// platform matched by none of the branches, such as the Windows editor, leaves logspath as it
	// was and creates no folder.
	separator = "/";
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
	{
		logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
		if (!System.IO.Directory.Exists(logspath)) System.IO.Directory.CreateDirectory(logspath);
	}
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
	{
		logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
		if (!System.IO.Directory.Exists(logspath)) System.IO.Directory.CreateDirectory(logspath);
	}
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
	{
		logspath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Library/Caches") + "/" + gameName + "/Logs";
		if (!System.IO.Directory.Exists(logspath)) System.IO.Directory.CreateDirectory(logspath);
	}
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
	{
		logspath = UnityEngine.Application.persistentDataPath + "/Logs";
		if (!System.IO.Directory.Exists(logspath)) System.IO.Directory.CreateDirectory(logspath);
	}
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
	{
		// dataPath arrives with forward slashes. Converting them keeps the whole log path in
		// backslashes, which matches the separator set just below.
		string dataPath = UnityEngine.Application.dataPath;
		dataPath = dataPath.Replace("/", "\\");
		logspath = dataPath + "\\Logs";
		separator = "\\";
		System.IO.Directory.CreateDirectory(logspath);
	}
	if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.LinuxPlayer)
	{
		logspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/" + gameName + "/Logs";
		if (!System.IO.Directory.Exists(logspath)) System.IO.Directory.CreateDirectory(logspath);
	}

	// Falls back to 0 when the Runs key has never been saved.
	runs = UnityEngine.PlayerPrefs.GetInt("Runs", 0);
	this.StartCoroutine(LogEvent("Start Game"));
	this.StartCoroutine(reportDevice());
}

public virtual void Main()
{
}
}
