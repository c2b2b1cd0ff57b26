/*
 * Spins the preview object and shows the card and table of the chosen tile set, switching them
 * only when the selection changes.
 */
using UnityEngine;

public class TileSetSelector : MonoBehaviour
{
	public int rotSpeed;
	public GameObject[] cards;
	public GameObject[] tables;
	private int prevSet = -1;
	 
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		transform.Rotate (0, Time.deltaTime * rotSpeed, 0);
		if (GUISettingss.selectionSet != prevSet) {
			for (var i=0; i < tables.Length; i++) {
				cards [i].SetActive (false);
				tables [i].SetActive (false);
			}
			cards [GUISettingss.selectionSet].SetActive (true);
			tables [GUISettingss.selectionSet].SetActive (true);
		}
		prevSet = GUISettingss.selectionSet;
		for (var i=0; i < tables.Length; i++) {
			tables [i].SetActive (false);
		}
		// Tables stay hidden unless showTable is set, and then only the chosen set's table is
		// shown.
		if (GUISettingss.showTable) {
			tables [GUISettingss.selectionSet].SetActive (true);
		}
	}
}
