using System;
using UnityEngine;

// The game's licence state. Nothing in the game sets unlocked or koins, so the trial limit stays.
[Serializable]
public class GUIAbout : MonoBehaviour
{
	[NonSerialized]
	public static bool unlocked = false;

	[NonSerialized]
	public static int koins = 0;

	[NonSerialized]
	public static bool coincharged;

	[NonSerialized]
	public static bool unibill = false;

	[NonSerialized]
	public static string thepaddress = "http://www.studio.example/MacJong/register/check.php";

	[NonSerialized]
	public static string theppaddress = "http://www.studio.example/MacJong/register/charge.php";
}
