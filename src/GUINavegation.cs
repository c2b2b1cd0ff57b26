using System;
using UnityEngine;

[Serializable]
public class GUINavegation : MonoBehaviour
{
	// The game's time in seconds, shown by GUITimer and used for the score.
	[NonSerialized]
	public static float timer;
}
