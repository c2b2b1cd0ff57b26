using System;
using System.Collections;
using System.IO;

public partial class Analytiks
{
	// Appends one line for the event to the log file in logspath.
	public virtual IEnumerator LogEvent(string eventName)
	{
		WriteLine(eventName);
		yield break;
	}

	// Logs the device once per start and stores the run count one higher.
	public virtual IEnumerator reportDevice()
	{
		WriteLine("Device " + UnityEngine.SystemInfo.operatingSystem + "; " + UnityEngine.SystemInfo.deviceModel + "; " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height);
		UnityEngine.PlayerPrefs.SetInt("Runs", runs + 1);
		UnityEngine.PlayerPrefs.Save();
		yield break;
	}

	private static void WriteLine(string text)
	{
		logDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		timeZone = TimeZoneInfo.Local.Id;
		if (logspath == null) return;
		File.AppendAllText(logspath + separator + gameName + ".log", logDate + " " + timeZone + " session " + session + " run " + runs + ": " + text + "\n");
	}
}
