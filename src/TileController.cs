/*
 * Each tile turns its world position into grid indices, accepts a click only when it is free, and
 * works with other tiles through the static state on CreateTiles. A first click colours the tile
 * gris and stores its coordinates. A second click on a tile whose NumsArray value equals the
 * stored one hides that tile and sets match, and the selected tile then hides itself in Update.
 * Both hidden tiles record the same undoMove number, so an undo with that number brings them back.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

public class TileController : MonoBehaviour
{
	private int myx;
	private int myy;
	private int myz;
	public AudioClip select;
	public AudioClip match;
	public Color gris;
	public Color blanco;
	/// <summary>
	/// Undo step at which this tile was hidden; the default -10 and the reset value 0 never equal a
	/// positive doUndo, so a visible tile is never restored.
	/// </summary>
	public int undoMoveDisappeared = -10;

	public virtual void Start ()
	{
		// Grid indices come from dividing by the layout spacing and rounding, e.g. x = 4.3 gives
		// 4.3 / 2.15 = 2.
		myx = (int)(Mathf.Round (transform.position.x / 2.15f));
		myy = (int)(Mathf.Round (transform.position.z / 3.08f));
		myz = (int)(Mathf.Round (transform.position.y / 1f));
		blanco = GetComponent<Renderer>().material.color;
		// The selected colour is opaque only for set 1 and otherwise gets alpha 0; selection is
		// later detected by comparing against gris.
		if (GUISettingss.selectionSet == 1)
			gris = new Vector4(gris.r, gris.g, gris.b, 1.0f);
		else
			gris = new Vector4(gris.r, gris.g, gris.b, 0);
	}

	public virtual IEnumerator OnMouseDown ()
	{
		if (!CreateTiles.match) {
			// In ActiveArray -1 marks a tile still present, so the tile is free only if its left
			// or right neighbour slot is empty.
			if (!RuntimeServices.EqualityOperator((CreateTiles.ActiveArray[myx - 1][myy] as UnityScript.Lang.Array)[myz], -1) || !RuntimeServices.EqualityOperator((CreateTiles.ActiveArray[myx + 1][myy] as UnityScript.Lang.Array)[myz], -1)){
				// It must also have no tile present directly above it.
				if (!RuntimeServices.EqualityOperator((CreateTiles.ActiveArray[myx][myy] as UnityScript.Lang.Array)[myz + 1], -1)) {
					GetComponent<AudioSource>().clip = select;
					GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
					GetComponent<AudioSource>().Play (); 
					// Clicking the tile that is already selected clears the selection.
					if (GetComponent<Renderer>().material.color == gris) {
						GetComponent<Renderer>().material.color = blanco;
						CreateTiles.selectedx = 0;
						CreateTiles.selectedy = 0;
						CreateTiles.selectedz = 0;
						CreateTiles.match = false;
						CreateTiles.checkgame = true;
					} else if (RuntimeServices.EqualityOperator((CreateTiles.NumsArray[CreateTiles.selectedx][CreateTiles.selectedy] as UnityScript.Lang.Array)[CreateTiles.selectedz], (CreateTiles.NumsArray[myx][myy] as UnityScript.Lang.Array)[myz])) {
						CreateTiles.match = true; 
						gameObject.GetComponent<BoxCollider>().enabled = false;
						GetComponent<AudioSource>().clip = match;
						GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
						GetComponent<AudioSource>().Play (); 
						CreateTiles.undoMove += 1;
						// Aos cubos bolteaselles as particulas
						foreach (Component particleSystem in gameObject.GetComponentsInChildren (typeof(ParticleEmitter))) {
							particleSystem.GetComponent<ParticleEmitter>().emit = true;
						}
						gameObject.GetComponent<Renderer>().enabled = false;
						// The counter is raised before it is recorded, so this tile and its
						// partner, hidden in Update during the same step, share one undo number,
						// which is also written into ActiveArray to free the slot.
						undoMoveDisappeared = CreateTiles.undoMove;
						(CreateTiles.ActiveArray[myx][myy] as UnityScript.Lang.Array)[myz] = CreateTiles.undoMove;
						CreateTiles.movescounter += 1;
						// Espera polo Disappear
						yield return new WaitForSeconds(0.3f);
						// checkgame is raised only after the 0.3 second wait while the tile
						// vanishes.
						CreateTiles.checkgame = true;				
					} else {
						GetComponent<Renderer>().material.color = gris;
						CreateTiles.selectedx = myx;
						CreateTiles.selectedy = myy;
						CreateTiles.selectedz = myz;
						CreateTiles.match = false;
						CreateTiles.checkgame = true;
					}
				}
			}
		}
	}

	public virtual void Update ()
	{
		// Any tile not at the stored selection falls back to its normal colour each frame.
		if (CreateTiles.selectedx != myx || CreateTiles.selectedy != myy) {
			GetComponent<Renderer>().material.color = blanco;
		}

		if (CreateTiles.match) {
			// While match is set, the one tile still coloured gris is the first half of the pair,
			// so it removes itself and clears the selection.
			if (GetComponent<Renderer>().material.color == gris) {
				CreateTiles.matchchange = true;
				Disappear ();
				(CreateTiles.ActiveArray[myx][myy] as UnityScript.Lang.Array)[myz] = CreateTiles.undoMove;
				CreateTiles.selectedx = 0;
				CreateTiles.selectedy = 0;
				CreateTiles.selectedz = 0;
			}
		}

		// A shuffle destroys every tile instance.
		if (CreateTiles.shuffle == true)
			Destroy (gameObject);
			
		// Se realizo un undo, el tile es visible
		if (CreateTiles.doUndo>0 && undoMoveDisappeared == CreateTiles.doUndo) {
			gameObject.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<BoxCollider>().enabled = true;
			(CreateTiles.ActiveArray[myx][myy] as UnityScript.Lang.Array)[myz] = - 1;
			undoMoveDisappeared = 0;
		}
			
	}

	/// <summary>
	/// Hides this tile with sound and particles and stores the current undo number, the same one
	/// OnMouseDown records for its partner.
	/// </summary>
	public virtual void Disappear ()
	{
		undoMoveDisappeared = CreateTiles.undoMove;
		gameObject.GetComponent<BoxCollider>().enabled = false;
		GetComponent<AudioSource>().clip = match;
		GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
		GetComponent<AudioSource>().Play (); 
		// Aos cubos bolteaselles as particulas
		foreach (Component particleSystem in gameObject.GetComponentsInChildren (typeof(ParticleEmitter))) {
			particleSystem.GetComponent<ParticleEmitter>().emit = true;
		}
		gameObject.GetComponent<Renderer>().enabled = false;
		undoMoveDisappeared = CreateTiles.undoMove;
		gameObject.GetComponent<Renderer>().enabled = false;
		undoMoveDisappeared = CreateTiles.undoMove;
	}
}
